/*
 * Places raft devices with Place, which spawns the prefab and also registers it with SaveManager,
 * so the pieces come back when scene 1 reloads. Each test drives a device by clicking its methods
 * or by touching it from the player's ItemAbserb trigger, then checks positions, which buttons are
 * active, camera values and prefs. Engine.Pause(true) is called before Load(1) wherever state must
 * survive the reload. Commands.Find with a component type picks the object named "Boat(Clone)" or
 * "Lamp(Clone)" that has that component.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

public class RaftDeviceTests : GameTest
{
    [Fact]
    public void TheBoatIsBoardedSteeredMovedLeftSavedAndPlacedAtThePier()
    {
        StartGame();
        GameObject boat = Place("Boat", new Vector3(0, 0, -4));
        // Touching the boat shows its button. BoatGo seats the player on the boat's Seat, turns
        // off FirstPersonController and hides the UI buttons.
        Touch("Player/ItemAbserb", "Boat(Clone)");
        Assert.True(Find("Boat(Clone)/Canvas/Button").activeSelf);
        Click("Boat(Clone)", "BoatGo");
        Assert.Equal(boat.transform.Find("Seat"), Find("Player").transform.parent);
        Assert.False(Get<FirstPersonController>("Player").enabled || Find("UI/Buttons").activeSelf);
        // In 1 s the boat moves from z -4 to between -1.5 and -1.0. Holding RightBoatDown for 1 s
        // turns it by 19 to 23 degrees, and a second BoatGo unseats the player and restores
        // control.
        Wait(1f);
        Assert.InRange(boat.transform.position.z, -1.5f, -1.0f);
        Click("Boat(Clone)", "RightBoatDown");
        Wait(1f);
        Assert.InRange(boat.transform.eulerAngles.y, 19f, 23f);
        Click("Boat(Clone)", "RightBoatUp");
        Click("Boat(Clone)", "BoatGo");
        Assert.Null(Find("Player").transform.parent);
        Assert.True(Get<FirstPersonController>("Player").enabled && Find("UI/Buttons").activeSelf);

        // After the pause and reload the boat is at the same position. BoatFind on a pier at z -2
        // moves it to (0, 0.1, 1), and the show command prints that position to two decimals.
        Vector3 at = boat.transform.position;
        Engine.Pause(true);
        Load(1);
        Assert.Equal(at, Commands.Find("Boat(Clone)", typeof(Boat)).transform.position);
        Place("Pier", new Vector3(0, 0.1f, -2));
        Click("Pier(Clone)", "BoatFind");
        Assert.Equal(new Vector3(0, 0.1f, 1), Commands.Find("Boat(Clone)", typeof(Boat)).transform.position);
        Assert.StartsWith("Boat(Clone): active at (0.00, 0.10, 1.00)", Commands.Run("show Boat(Clone)"));
    }

    [Fact]
    public void TheHoistGoesUpDownAndComesWhenCalled()
    {
        StartGame();
        InBar(36, "Hoist", 1);
        GameObject hoist = Place("Hoist", new Vector3(2, 0, 0));
        Transform platform = hoist.transform.Find("Platform");
        // Up is shown and Down is hidden while the platform is at the bottom.
        GameObject up = hoist.transform.Find("Canvas/Button/Up").gameObject, down = hoist.transform.Find("Canvas/Button/Down").gameObject;
        Wait(0.1f);
        Assert.True(up.activeSelf);
        Assert.False(down.activeSelf);
        // Each move takes under 3 s: Up lifts the platform to 2.7 and swaps the visible arrow, and
        // Down returns it to 0. A second Down leaves it at 0.
        Click("Hoist(Clone)", "arrowUp");
        Wait(3f);
        Assert.Equal(2.7f, platform.position.y, 3);
        Assert.True(down.activeSelf && !up.activeSelf);
        Click("Hoist(Clone)", "arrowDown");
        Wait(3f);
        Assert.Equal(0f, platform.position.y, 3);
        Assert.True(up.activeSelf && !down.activeSelf);
        Click("Hoist(Clone)", "arrowDown");
        Wait(3f);
        Assert.Equal(0f, platform.position.y, 3);

        // Touching HoistCall shows the call button, and CallElevator brings the platform up to
        // 2.7.
        Touch("Player/ItemAbserb", "HoistCall");
        Assert.True(hoist.transform.Find("HoistCall/CallButton").gameObject.activeSelf);
        Click("Hoist(Clone)/HoistCall", "CallElevator");
        Wait(3f);
        Assert.Equal(2.7f, platform.position.y, 3);
    }

    [Fact]
    public void TheGeneratorSwitchesTheLampsAndKeepsTheirState()
    {
        StartGame();
        Place("Generator", new Vector3(2, 0.1f, 2));
        GameObject lamp = Place("Lamp", new Vector3(0, 0.1f, 0));
        Wait(0.1f);
        // The lamp's first child starts inactive. One click on the generator button turns it on
        // and stores iLight 1, and the lamp is still lit after the reload.
        Assert.False(lamp.transform.GetChild(0).gameObject.activeSelf);
        Get<EventTrigger>("UI/Switch/GeneratorButton").OnPointerClick(new PointerEventData());
        Assert.True(lamp.transform.GetChild(0).gameObject.activeSelf);
        Assert.Equal(1, Pref("iLight"));
        Load(1);
        Wait(0.1f);
        Assert.True(Commands.Find("Lamp(Clone)", typeof(Collider)).transform.GetChild(0).gameObject.activeSelf);
        // A second click turns the lamp off and stores iLight 0.
        Get<EventTrigger>("UI/Switch/GeneratorButton").OnPointerClick(new PointerEventData());
        Assert.False(Commands.Find("Lamp(Clone)", typeof(Collider)).transform.GetChild(0).gameObject.activeSelf);
        Assert.Equal(0, Pref("iLight"));
    }

    [Fact]
    public void TheTorchBurnsAHundredSecondsAndTheBinocularZooms()
    {
        StartGame();
        KeepFed();
        // With a count of 2, the torch is still lit after 99 s and out by 100.5 s, leaving a count
        // of 1.
        Tap(InBar(32, "Torch", 2));
        Wait(99f);
        Assert.True(Inventory.torchObject.activeSelf);
        Wait(1.5f);
        Assert.False(Inventory.torchObject.activeSelf);
        Assert.Equal(1, Pref("Torch"));

        Tap(InBar(81, "Binocular", 1));
        Assert.True(Find("UI/Buttons/BinocularButton").activeSelf);
        Camera cam = Get<Camera>("Player/Pivot/MainCamera");
        // BinocularOn narrows the field of view to 20, shows the mask and hides the inventory
        // button and the bar. ZoomMax goes to 17, and after ZoomMin and BinocularOff the view is
        // back at 65 with the UI restored.
        Click("GameController", "BinocularOn");
        Assert.Equal(20f, cam.fieldOfView);
        Assert.True(Find("UI/BinocularMask").activeSelf);
        Assert.False(Find("UI/Buttons/InventoryButton").activeSelf || Find("UI/ItemPanel").activeSelf);
        Click("GameController", "BinocularZoomMax");
        Assert.Equal(17f, cam.fieldOfView);
        Click("GameController", "BinocularZoomMin");
        Click("GameController", "BinocularOff");
        Assert.Equal(65f, cam.fieldOfView);
        Assert.True(Find("UI/Buttons/InventoryButton").activeSelf && Find("UI/ItemPanel").activeSelf);
    }

    [Fact]
    public void SleepingIsOnlyAtNightAndRunsTheClockToMorning()
    {
        StartGame();
        KeepFed();
        Place("Bed", new Vector3(2, 0.1f, 2));
        SkyManager sky = Get<SkyManager>("SkyManager");
        // At the starting time, Sleep only shows the Sleep message and the sleep camera stays off.
        Click("Bed(Clone)", "Sleep");
        Assert.True(Shown(Localization.GetText("Sleep")));
        Assert.False(Find("Bed(Clone)/SleepCamera").activeSelf);

        // At timeline 22, sleep turns on the sleep camera, hides the buttons and sets daySpeed to
        // 0.4. Within 26 s the clock crosses midnight to between 6 and 8.5, daySpeed drops back to
        // 0.01 and the normal view returns.
        sky.Timeline = 22;
        Click("Bed(Clone)", "Sleep");
        Assert.True(Find("Bed(Clone)/SleepCamera").activeSelf);
        Assert.False(Find("UI/Buttons").activeSelf);
        Assert.Equal(0.4f, sky.daySpeed);
        Wait(26f);
        Assert.InRange(sky.Timeline, 6f, 8.5f);
        Assert.Equal(0.01f, sky.daySpeed);
        Assert.True(Find("UI/Buttons").activeSelf);
        Assert.False(Find("Bed(Clone)/SleepCamera").activeSelf);
        // Pausing saves Playtime, which must be between 8 and 11.
        Engine.Pause(true);
        Assert.InRange(PlayerPrefs.GetFloat("Playtime"), 8f, 11f);
    }
}
