/*
 * Exercises crafting stations. Each station is placed at (2, 0.1, 0) and its panel opened. A raw
 * item is then dragged from the hot bar into the station slot, and the product is added to the
 * prefs after the processing time. The slot is disabled while it works. Cooking progress is saved
 * under a key built from the station position and comes back after a reload.
 */
using UnityEngine;
using Xunit;

public class StationTests : GameTest
{
    /// <summary>
    /// Stations spawn under a "(Clone)" name, so the panel is found through the clone and shown by
    /// invoking SetActive with "true".
    /// </summary>
    static void Open(string station) { Click(station + "(Clone)/Panel", "SetActive", "true"); }

    /// <summary>
    /// Columns are station, slot name, raw item id, raw pref key, product key and the expected
    /// product count.
    /// </summary>
    [Theory]
    [InlineData("Cooking", "cookSlot", 27, "FishCatched", "Fish", 1)]
    [InlineData("Cooking", "cookSlot", 8, "Potato", "PotatoCooked", 1)]
    [InlineData("Cooking", "cookSlot", 30, "SharkMeat", "SharkCooked", 1)]
    [InlineData("Cooking", "cookSlot", 72, "AnimalMeat", "AnimalMeatCooked", 1)]
    [InlineData("WaterFilter", "WaterSlot", 25, "WaterSea", "WaterClear", 1)]
    [InlineData("Mill", "millSlot", 6, "PalmBob", "Meal", 1)]
    [InlineData("Stove", "StoveSlot", 53, "Meal", "Bread", 1)]
    [InlineData("Sawmill", "LogSlot", 4, "BigWood", "Wood", 28)]
    public void AStationTurnsTheDroppedRawItemIntoItsProduct(string station, string slot, int raw, string rawKey, string product, int made)
    {
        StartGame();
        Place(station, new Vector3(2, 0.1f, 0));
        Open(station);
        // at is the bar slot index holding the raw item and builds the drag source path.
        int at = InBar(raw, rawKey, 2);
        Wait(0.1f);
        InventoryTests.Drag("UI/ItemPanel/Slot" + at + "/" + rawKey + "(Clone)", station + "(Clone)/Panel/" + slot);
        Wait(0.1f);
        Assert.Equal(1, Pref(rawKey));
        // The slot's Slot component is disabled while processing and enabled again once the
        // product is made.
        Assert.False(Get<Slot>(station + "(Clone)/Panel/" + slot).enabled);
        Wait(10f);
        // Only Wood already starts at 20, so the Sawmill row expects 20 before completion and 28
        // after; other products start at 0.
        Assert.Equal(made == 1 ? 0 : 20, Pref(product));
        Wait(11f);
        Assert.Equal(made, Pref(product));
        Assert.True(Get<Slot>(station + "(Clone)/Panel/" + slot).enabled);
    }

    [Fact]
    public void CookingProgressSurvivesAPauseAndAReload()
    {
        StartGame();
        Place("Cooking", new Vector3(2, 0.1f, 0));
        Open("Cooking");
        InBar(27, "FishCatched", 1);
        Wait(0.1f);
        InventoryTests.Drag("UI/ItemPanel/Slot1/FishCatched(Clone)", "Cooking(Clone)/Panel/cookSlot");
        Wait(10f);
        Engine.Pause(true);
        // The key embeds the station's placement position in Vector3 text form.
        string pref = Commands.Run("pref CookState(2.0, 0.1, 0.0)");
        // The number after the last space is parsed with the invariant culture so a decimal point
        // reads the same in every locale.
        float saved = float.Parse(pref.Substring(pref.LastIndexOf(' ') + 1), System.Globalization.CultureInfo.InvariantCulture);
        // After 10 s the saved progress is near one half.
        Assert.InRange(saved, 0.45f, 0.55f);
        Assert.DoesNotContain(27, Bar);

        Load(1);
        // The restored fill may have advanced by up to 0.01 past the saved value.
        Assert.InRange(Get<UnityEngine.UI.Image>("Cooking(Clone)/Panel/Progress").fillAmount, saved, saved + 0.01f);
        Open("Cooking");
        Wait(11f);
        Assert.Equal(1, Pref("Fish"));
        // The slot now holds id 28, the cooked Fish, which can be dragged back into the bar.
        Assert.Equal(28, Get<Slot>("Cooking(Clone)/Panel/cookSlot").ID);
        InventoryTests.Drag("Cooking(Clone)/Panel/cookSlot/Fish(Clone)", "UI/ItemPanel/Slot2");
        Assert.Equal(28, Bar[2]);
    }
}
