/*
 * Tests building end to end. A piece taken from the bar is previewed snapped to the grid and
 * rotated, then built, saved under MapBuilds and found again after a reload. A taken spot builds
 * nothing, and a deleted piece is refunded and leaves the save. A piece over a destroyed
 * foundation sinks and leaves the save at the sea floor. Count counts only named objects on layer
 * 9, and Saved is the number of objects in the save.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BuildingTests : GameTest
{
    static int Count(string name) { return Engine.Objects().Count(o => o.name == name && o.layer == 9); }
    static int Saved { get { return Get<SaveManager>("GameController").LoadData<Save>("MapBuilds").savedObjects.Count; } }

    [Fact]
    public void APieceIsPreviewedOnTheGridBuiltSavedAndLoadedAgain()
    {
        StartGame();
        Tap(InBar(13, "Floor", 1));
        LookAt(new Vector3(3.5f, 0, 0.5f));
        Wait(0.1f);
        Transform preview = Engine.Objects().First(o => o.name == "FloorPreview(Clone)").transform;
        Assert.Equal(new Vector3(4, 0, 0), preview.position);
        Click("Player", "ChangeRotation");
        Wait(0.1f);
        Assert.Equal(90f, preview.eulerAngles.y, 3);

        Click("Player", "Build");
        Assert.Equal(0, Pref("Floor"));
        Assert.False(Building.isBuilding);
        // Four starting floors plus the one just built.
        Assert.Equal(5, Count("Floor(Clone)"));
        Assert.Equal(5, Saved);
        Load(1);
        Wait(0.1f);
        Assert.Contains(Engine.Objects(), o => o.name == "Floor(Clone)" && o.transform.position == new Vector3(4, 0, 0));
    }

    [Fact]
    public void APieceOnAnotherDoesNotFitAndADeletedPieceIsRefunded()
    {
        StartGame();
        Tap(InBar(13, "Floor", 2));
        LookAt(new Vector3(2.5f, 0.1f, 0.5f));
        Wait(0.1f);
        Click("Player", "Build");
        // Both floors are still held, so nothing was built on the occupied spot.
        Assert.Equal(2, Pref("Floor"));

        Place("Cooking", new Vector3(2, 0.1f, 0));
        LookAt(new Vector3(2, 0.5f, 0));
        Click("GameController", "DeleteBlockButton");
        Wait(0.1f);
        Assert.Equal(0, Count("Cooking(Clone)"));
        Assert.Equal(24, Pref("Wood"));
        Assert.Equal(7, Pref("Metal"));
        Assert.Equal(4, Saved);
    }

    [Fact]
    public void ADestroyedFoundationDropsThePieceAboveIntoTheSea()
    {
        StartGame();
        GameObject cooking = Place("Cooking", new Vector3(0, 0.1f, 0));
        Engine.Objects().First(o => o.name == "Floor(Clone)" && o.transform.position == Vector3.zero).GetComponent<FoundationHP>().HP = 0;
        Wait(0.5f);
        // The four starting floors less the destroyed one.
        Assert.Equal(3, Count("Floor(Clone)"));
        Assert.StartsWith("Cooking|0|", cooking.name);
        Assert.True(cooking.transform.position.y < 0);
        Touch(cooking.name, "SeaFloor");
        Wait(0.1f);
        Assert.False(cooking);
        Assert.Equal(3, Saved);
    }
}
