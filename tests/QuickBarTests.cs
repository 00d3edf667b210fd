/*
 * Uses quick-bar items through Tap and checks stat changes, count prefs, which tool objects and
 * buttons are active, and the hands animation that Hands reports by method name. InBar sets an
 * item's count pref, adds the item and returns its slot index. Aim uses LookAt on a point beside
 * the raft, either at sea level or 3.4 above it, because the glass and the rod act only when the
 * view is on the sea.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

public class QuickBarTests : GameTest
{
    static string Hands { get { return Get<AnimationManager>("Player").animationState.Method.Name; } }

    /// <summary>Aims the camera from the raft's edge at the sea (down) or at the sky (up).</summary>
    static void Aim(bool atSea) { LookAt(new Vector3(1, atSea ? 0 : 3.4f, -2)); }

    [Fact]
    public void EatingAndDrinkingRaiseTheStatsAndSpendTheFood()
    {
        StartGame();
        // Eating a coconut at 50 hunger and 50 thirst spends one of the two and gives +5 hunger
        // and +15 thirst, playing the Drink clip.
        int slot = InBar(24, "Coconut", 2);
        Stats.currentHungry = 50;
        Stats.currentThirst = 50;
        Tap(slot);
        Assert.Equal(1, Pref("Coconut"));
        Assert.Equal(55f, Stats.currentHungry);
        Assert.Equal(65f, Stats.currentThirst);
        Assert.Equal("Drink", Get<AudioSource>("GameController").played.Last().name);

        // At 95 and 95 the tap spends nothing and shows the Hungry message.
        Stats.currentHungry = 95;
        Stats.currentThirst = 95;
        Tap(slot);
        Assert.Equal(1, Pref("Coconut"));
        Assert.Contains(Localization.GetText("Hungry"), MessageArray.message);

        // Clear water takes thirst from 50 to 90 (+40). WaterBob becomes 1, and within 0.1 s the
        // bar swaps id 26 for id 10.
        int water = InBar(26, "WaterClear", 1);
        Stats.currentThirst = 50;
        Tap(water);
        Assert.Equal(90f, Stats.currentThirst);
        Assert.Equal(1, Pref("WaterBob"));
        Wait(0.1f);
        Assert.DoesNotContain(26, Bar);
        Assert.Contains(10, Bar);
    }

    [Fact]
    public void ToolsAreEquippedAndBuildingPiecesGoToTheHammer()
    {
        StartGame();
        // Slot 0 shows the hook button. The axe hides it and shows the axe button and object, and
        // the rifle then replaces the axe and plays PistolTake.
        Tap(0);
        Assert.True(Find("UI/Buttons/HookButton").activeSelf);
        int axe = InBar(2, "Axe", 1);
        Tap(axe);
        Assert.False(Find("UI/Buttons/HookButton").activeSelf);
        Assert.True(Find("UI/Buttons/AxeButton").activeSelf && Inventory.axeObject.activeSelf);
        int rifle = InBar(63, "Rifle", 1);
        Tap(rifle);
        Assert.True(Inventory.rifleObject.activeSelf && !Inventory.axeObject.activeSelf);
        Assert.Equal("PistolTake", Hands);

        // A floor piece (id 13) starts building mode, shows the hammer object and button, and
        // hides the rifle.
        int floor = InBar(13, "Floor", 2);
        Tap(floor);
        Wait(0.1f);
        Assert.True(Building.isBuilding);
        Assert.True(Inventory.hammerObject.activeSelf && Inventory.hammerButton.activeSelf);
        Assert.False(Inventory.rifleObject.activeSelf);
    }

    [Fact]
    public void SecondTapPutsTheSpearAwayAndTheTorchOut()
    {
        StartGame();
        int spear = InBar(11, "Spear", 1);
        Tap(spear);
        Assert.True(Inventory.spearButton.activeSelf);
        // A second tap puts the spear away: its button and both spear objects are hidden and the
        // hands return to Idle. SpearBoo and the torch toggle the same way.
        Tap(spear);
        Assert.False(Inventory.spearButton.activeSelf);
        Assert.False(Inventory.spearObject.activeSelf || Inventory.spearBooObject.activeSelf);
        Assert.Equal("Idle", Hands);

        int boo = InBar(42, "SpearBoo", 1);
        Tap(boo);
        Assert.True(Inventory.spearButton.activeSelf);
        Tap(boo);
        Assert.False(Inventory.spearButton.activeSelf);

        int torch = InBar(32, "Torch", 1);
        Tap(torch);
        Assert.True(Inventory.torchObject.activeSelf);
        Tap(torch);
        Assert.False(Inventory.torchObject.activeSelf);
    }

    [Fact]
    public void GlassAndRodWorkOnlyWhenAimedAtTheSea()
    {
        StartGame();
        Wait(0.1f);
        // With the glass aimed at the sky, the tap shows WaterLook and leaves WaterSea at 0. Aimed
        // at the sea, it moves the count from WaterBob to WaterSea and adds id 25 to the bar.
        int glass = InBar(10, "WaterBob", 1);
        Aim(false);
        Tap(glass);
        Assert.Contains(Localization.GetText("WaterLook"), MessageArray.message);
        Assert.Equal(0, Pref("WaterSea"));
        Aim(true);
        Tap(glass);
        Assert.Equal(1, Pref("WaterSea"));
        Assert.Equal(0, Pref("WaterBob"));
        Assert.Contains(25, Bar);

        // The rod stays hidden when aimed at the sky. Aimed at the sea it is shown and the hands
        // play Fishing.
        int rod = InBar(12, "FishRog", 1);
        Aim(false);
        Tap(rod);
        Assert.False(Inventory.fishRodObject.activeSelf);
        Aim(true);
        Tap(rod);
        Assert.True(Inventory.fishRodObject.activeSelf);
        Assert.Equal("Fishing", Hands);
    }
}
