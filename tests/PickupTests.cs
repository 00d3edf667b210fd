/*
 * Checks what the player gains from floating debris and from the hook. Debris spawns a FloatItems
 * prefab, and PickUp reports its contact with the player's ItemAbserb trigger. Throw charges and
 * releases the hook button, then waits until the hook sinks. Gains are read back from the prefs
 * named after each item, together with the on-screen messages and the backpack.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class PickupTests : GameTest
{
    static GameObject Debris(string name, Vector3 at)
    {
        return (GameObject)Object.Instantiate(Resources.Load("FloatItems/" + name), at, Quaternion.identity);
    }

    static void PickUp(GameObject item) { Touch("Player/ItemAbserb", item.name); }

    /// <summary>Charges and throws the hook; returns it once it is down on the sea.</summary>
    static GameObject Throw()
    {
        // A half-second hold must fill the power bar past 0.3. After release the hook is found by
        // its Rigidbody, must be moving faster than 1, and the player's hands must play HookDrop.
        Click("UI/Buttons/HookButton", "OnPointerDown");
        Wait(0.5f);
        Assert.True(Get<UnityEngine.UI.Image>("UI/Buttons/HookButton/Power").fillAmount > 0.3f);
        Click("UI/Buttons/HookButton", "OnPointerUp");
        Wait(0.1f);
        GameObject hook = Commands.Find("Hook(Clone)", typeof(Rigidbody));
        Assert.True(hook.GetComponent<Rigidbody>().velocity.magnitude > 1);
        Assert.Equal("HookDrop", Get<AnimationManager>("Player").animationState.Method.Name);
        Wait(1f);
        // The loop ends as soon as the hook drops below 0.3 in y; 150 frames of 1/30 s caps the
        // wait at 5 s.
        for (int i = 0; i < 150 && hook.transform.position.y >= 0.3f; i++) Engine.Frame(1f / 30f);
        return hook;
    }

    [Fact]
    public void FloatingDebrisIsPickedUpIntoTheCounts()
    {
        StartGame();
        Wait(0.5f);
        // Wood rises from 20 to 21, with a "+1" message naming the localized wood text. BigWood
        // then reads 6, Leaves 16 and Coconut 2. The picked wood object is gone within 0.1 s, and
        // the coconut (id 24) appears in the backpack.
        GameObject wood = Debris("Wood", new Vector3(1, -0.1f, 2));
        PickUp(wood);
        Assert.Equal(21, Pref("Wood"));
        Assert.Contains("+1 " + Localization.GetText("Wood"), MessageArray.message);
        PickUp(Debris("BigWood", new Vector3(1, -0.1f, 2)));
        PickUp(Debris("Leaves", new Vector3(1, -0.1f, 2)));
        Assert.Equal(6, Pref("BigWood"));
        Assert.Equal(16, Pref("Leaves"));
        PickUp(Debris("Coconut", new Vector3(1, -0.1f, 2)));
        Assert.Equal(2, Pref("Coconut"));
        Wait(0.1f);
        Assert.False(wood);
        Click("GameController", "OpenInventory");
        Wait(0.1f);
        Assert.Contains(24, Backpack);
    }

    [Fact]
    public void TheSixthBarrelPlaysAVideoThatDoublesItsLoot()
    {
        StartGame();
        Wait(0.5f);
        // Each of the first five barrels must raise Metal.
        for (int i = 0; i < 5; i++)
        {
            int before = Pref("Metal");
            PickUp(Debris("Barrel", new Vector3(1, -0.1f, 2)));
            Assert.True(Pref("Metal") > before);
        }
        int metal = Pref("Metal");
        // The sixth barrel leaves Metal unchanged, shows rewardedVideo and pauses time. One frame
        // later time runs again and Metal has gone up by an even amount of at least 2.
        PickUp(Debris("Barrel", new Vector3(1, -0.1f, 2)));
        Assert.Equal(metal, Pref("Metal"));
        Assert.Equal("rewardedVideo", Advertisement.shown.Last());
        Assert.True(Time.timeScale < 0.01f);
        Engine.Frame(1f / 30f);
        Assert.Equal(1f, Time.timeScale);
        Assert.True(Pref("Metal") >= metal + 2 && (Pref("Metal") - metal) % 2 == 0);
    }

    [Fact]
    public void TheHookIsChargedThrownAndPullsHookedDebrisIn()
    {
        StartGame();
        // Selecting bar slot 0 brings up the hook button before the throw.
        Tap(0);
        GameObject hook = Throw();
        // Touching the sea surface tags the hook "Hook". Holding the button for 3 s then reels it
        // in until the object is destroyed.
        Touch("Hook(Clone)", "SeaSurface");
        Assert.Equal("Hook", hook.tag);
        Click("UI/Buttons/HookButton", "OnPointerDown");
        Wait(3f);
        Assert.False(hook);
        Click("UI/Buttons/HookButton", "OnPointerUp");
        Wait(0.1f);

        // Wood moved onto the hook becomes its child. Holding the button for 0.2 s brings the hook
        // more than 1 unit closer to the player, releasing it sets Float.hookSpeed to 0, and
        // picking up the wood gives 21.
        GameObject wood = Debris("Wood", new Vector3(1, -0.1f, 8));
        hook = Throw();
        wood.transform.position = hook.transform.position;
        Touch("Hook(Clone)", "Wood(Clone)");
        Assert.Equal("Hook", hook.tag);
        Assert.Equal(hook.transform, wood.transform.parent);
        Click("UI/Buttons/HookButton", "OnPointerDown");
        float far = Vector3.Distance(hook.transform.position, Find("Player").transform.position);
        Wait(0.2f);
        Assert.True(Vector3.Distance(hook.transform.position, Find("Player").transform.position) < far - 1);
        Click("UI/Buttons/HookButton", "OnPointerUp");
        Assert.Equal(0, Float.hookSpeed);
        PickUp(wood);
        Assert.Equal(21, Pref("Wood"));
    }

    [Fact]
    public void AVideoRaisesTheHookLevel()
    {
        StartGame();
        // The level starts at 8. After VideoUp and one frame, the HookLevel pref reads 2, lvl
        // reads 9 and the pause panel label shows "2".
        Assert.Equal(8, HookLevel.lvl);
        Click("GameController", "VideoUp");
        Engine.Frame(1f / 30f);
        Assert.Equal(2, Pref("HookLevel"));
        Assert.Equal(9, HookLevel.lvl);
        Assert.Equal("2", Get<UnityEngine.UI.Text>("UI/PausePanel/HookLevel/Level").text);
    }
}
