/*
 * Exercises world behaviour: floating debris appearing over time and after the player moves far
 * away, a Float settling when sampling a concave mesh, a palm growing on a placed stand, portals
 * moving the player both ways, messages fading out, and camera shake returning to rest.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class WorldTests : GameTest
{
    /// <summary>
    /// Re-counted on every read: objects with a Float component on layer 13.
    /// </summary>
    static int Floating { get { return Engine.Objects().Count(o => o.GetComponent<Float>() != null && o.layer == 13); } }

    [Fact]
    public void DebrisSpawnsAroundThePlayerAwayFromTheIslandOnly()
    {
        StartGame();
        KeepFed();
        Wait(26f);
        Assert.Equal(1, Floating);
        GameObject item = Engine.Objects().First(o => o.GetComponent<Float>() != null && o.layer == 13);
        // The first item lies within this x band near the player's starting area.
        Assert.InRange(item.transform.position.x, -14.5f, 16.5f);
        Find("Player").transform.position = new Vector3(150, 1, 150);
        Wait(30f);
        // After moving far from the island and waiting, the count is still exactly one.
        Assert.Equal(1, Floating);

        // Set to sample a concave mesh while its collider is a box, a float samples its bounds.
        var boxed = (GameObject)Object.Instantiate(Resources.Load("FloatItems/Wood"), new Vector3(150, 0, 155), Quaternion.identity);
        boxed.GetComponent<Float>().isConcave = true;
        Wait(2f);
        // After two seconds the boxed item stays within half a unit of y = 0.
        Assert.InRange(boxed.transform.position.y, -0.5f, 0.5f);
    }

    [Fact]
    public void APalmGrowsOnANewStandAndPortalsMoveThePlayer()
    {
        StartGame();
        GameObject stand = Place("PalmStand", new Vector3(2, 0.1f, 2));
        Wait(0.1f);
        // Vector3's == compares approximately, tolerating float error in the palm offset of 0.55
        // above the stand.
        Assert.True(new Vector3(2, 0.65f, 2) == stand.transform.Find("PalmTreeNew(Clone)").position);

        Place("Portal", new Vector3(0, 0.1f, 2));
        Assert.True(Find("Island/IslandPortal").activeSelf);
        // The portal pair moves the player to the island portal and back to the placed portal's
        // position.
        Touch("Player", "Portal(Clone)");
        Assert.Equal(Find("Island/IslandPortal").transform.position, Find("Player").transform.position);
        Touch("Player", "IslandPortal");
        Assert.Equal(new Vector3(0, 0.1f, 2), Find("Player").transform.position);
    }

    [Fact]
    public void MessagesAppearAndFade()
    {
        StartGame();
        MessageArray.message.Add("hello");
        Wait(0.1f);
        // Single requires exactly one message text.
        Text text = Find("UI/Messages").GetComponentsInChildren<Text>().Single();
        Assert.Equal("hello", text.text);
        float alpha = text.color.a;
        Wait(1.5f);
        // Alpha is lower after 1.5 s, and by 3.6 s the text object is gone.
        Assert.True(text.color.a < alpha);
        Wait(2f);
        Assert.Empty(Find("UI/Messages").GetComponentsInChildren<Text>());
    }

    [Fact]
    public void TheCameraShakesAndSettles()
    {
        StartGame();
        Transform cam = Find("Player/Pivot/MainCamera").transform;
        Vector3 rest = cam.localPosition;
        CameraShake.Shake(1f, 0.5f);
        Wait(0.2f);
        Assert.NotEqual(rest, cam.localPosition);
        Wait(1f);
        // Assert.Equal uses exact Vector3 equality, so the camera must return precisely to its
        // rest position within 1.2 s.
        Assert.Equal(rest, cam.localPosition);
    }
}
