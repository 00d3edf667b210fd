/*
 * Drives the inventory UI through GameController commands and simulated drags, then checks which
 * panels are visible, which item ids sit in the bar and backpack, and what the count labels read.
 * Each test begins with StartGame, so both panels hold the new game's items. Bar and Backpack read
 * the slots back as id arrays, with -1 for an empty slot. Drag replays the event system's begin,
 * drop and end calls, then runs one frame so the slots redraw before an assert reads them. Item
 * counts are PlayerPrefs keys named after the item, and each key is set before the item that uses
 * it is added.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Xunit;

public class InventoryTests : GameTest
{
    [Fact]
    public void PanelsOpenAndCloseAndSlotsComeBackAfterAPause()
    {
        StartGame();
        // Opening the backpack hides the button row, and opening crafts hides the bar. Closing
        // crafts must bring both back.
        Click("GameController", "OpenInventory");
        Assert.True(Find("UI/InventoryPanel").activeSelf);
        Assert.False(Find("UI/Buttons").activeSelf);
        Click("GameController", "CloseInventory");
        Assert.False(Find("UI/InventoryPanel").activeSelf);
        Click("GameController", "OpenCrafts");
        Assert.True(Find("UI/CraftsPanel").activeSelf);
        Assert.False(Find("UI/ItemPanel").activeSelf);
        Click("GameController", "CloseCrafts");
        Assert.False(Find("UI/CraftsPanel").activeSelf);
        Assert.True(Find("UI/ItemPanel").activeSelf && Find("UI/Buttons").activeSelf);

        // The axe (id 2) goes into the bar with a stored count of 1. Engine.Pause(true) followed
        // by a reload of scene 1 then checks that the layout comes back: the bar starts 0, 2 and
        // the backpack starts 3, 4, 5, 7, 9.
        PlayerPrefs.SetInt("Axe", 1);
        Inventory.AddNewToItemsPanel(2, 1);
        Engine.Pause(true);
        Load(1);
        Assert.Equal(new[] { 0, 2 }, Bar.Take(2).ToArray());
        Assert.Equal(new[] { 3, 4, 5, 7, 9 }, Backpack.Take(5).ToArray());
    }

    /// <summary>A drag as the event system runs it: begin on the item, drop on the slot, end on the item.</summary>
    internal static void Drag(string item, string slot)
    {
        // The handler is looked up before the drop, while the item still sits under the path it
        // was given; the end call goes to that same handler.
        var handler = Get<DragHandler>(item);
        handler.OnBeginDrag(new PointerEventData());
        Get<Slot>(slot).OnDrop(new PointerEventData());
        handler.OnEndDrag(new PointerEventData());
        Engine.Frame(1f / 30f);
    }

    [Fact]
    public void DragAndDropMovesSwapsAndFollowsTheStationRules()
    {
        StartGame();
        Click("GameController", "OpenInventory");
        // Wood (id 3) moves from backpack Slot0 to the empty bar Slot3, leaving -1 behind.
        // Dropping it on bar Slot0 then swaps it with id 0, so the bar reads 3, -1, -1, 0.
        Drag("UI/InventoryPanel/Slots/Slot0/Wood(Clone)", "UI/ItemPanel/Slot3");
        Assert.Equal(3, Bar[3]);
        Assert.Equal(-1, Backpack[0]);
        Drag("UI/ItemPanel/Slot3/Wood(Clone)", "UI/ItemPanel/Slot0");
        Assert.Equal(new[] { 3, -1, -1, 0 }, Bar.Take(4).ToArray());

        // A cooking station is spawned and its panel switched on so that cookSlot can take drops.
        // Wood is refused there, so cookSlot stays -1 and the wood stays in bar Slot0.
        UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Cooking"), new Vector3(2, 0.1f, 0), Quaternion.identity);
        Click("Cooking(Clone)/Panel", "SetActive", "true");
        Engine.Frame(1f / 30f);
        Drag("UI/ItemPanel/Slot0/Wood(Clone)", "Cooking(Clone)/Panel/cookSlot");
        Assert.Equal(-1, Get<Slot>("Cooking(Clone)/Panel/cookSlot").ID);
        Assert.Equal(3, Bar[0]);

        // Potato (id 8) is added with a count of 2 and lands in backpack Slot0, which the wood
        // left empty. Unlike wood, it is accepted into cookSlot.
        PlayerPrefs.SetInt("Potato", 2);
        Inventory.AddNewItemInInventory(8, 2);
        Engine.Frame(1f / 30f);
        Drag("UI/InventoryPanel/Slots/Slot0/Potato(Clone)", "Cooking(Clone)/Panel/cookSlot");
        Engine.Frame(1f / 30f);
        Assert.Equal(8, Get<Slot>("Cooking(Clone)/Panel/cookSlot").ID);

        // A swap that the station refuses moves nothing and reports no placement.
        var placed = Find("Cooking(Clone)/Panel").AddComponent<PlaceListener>();
        // The listener is attached just before this drag, so it counts only the refused
        // wood-for-potato swap, which must leave cookSlot at 8, bar Slot0 at 3 and the count at 0.
        Drag("UI/ItemPanel/Slot0/Wood(Clone)", "Cooking(Clone)/Panel/cookSlot");
        Engine.Frame(1f / 30f);
        Assert.Equal(8, Get<Slot>("Cooking(Clone)/Panel/cookSlot").ID);
        Assert.Equal(3, Bar[0]);
        Assert.Equal(0, placed.count);
    }

    /// <summary>Counts the placements that slots report upwards.</summary>
    class PlaceListener : MonoBehaviour
    {
        /// <summary>
        /// Number of OnItemPlace messages the panel has received since the listener was added.
        /// </summary>
        public int count;
        /// <summary>
        /// Unity invokes this by its name, so it needs no caller in the test code.
        /// </summary>
        void OnItemPlace(Slot.DropDescriptor desc) { count++; }
    }

    [Fact]
    public void CountsRefreshAndASpentItemLeavesItsSlot()
    {
        StartGame();
        Click("GameController", "OpenInventory");
        Engine.Frame(1f / 30f);
        // A new game starts with 20 wood. Setting the pref to 7 changes the label only after
        // dHandlerUpdate refreshes the handlers.
        Assert.Equal("20", Get<Text>("UI/InventoryPanel/Slots/Slot0/Wood(Clone)/Count").text);
        PlayerPrefs.SetInt("Wood", 7);
        Inventory.dHandlerUpdate();
        Assert.Equal("7", Get<Text>("UI/InventoryPanel/Slots/Slot0/Wood(Clone)/Count").text);
        // An item that finds the backpack full is not added, and the next one takes a freed slot.
        PlayerPrefs.SetInt("Coconut", 1);
        while (Backpack.Contains(-1)) Inventory.AddNewItemInInventory(24, 1);
        // The loop stops once no slot reads -1, so this coconut is the one that finds the backpack
        // full.
        Inventory.AddNewItemInInventory(24, 1);
        // A wood count of 0 removes wood from Slot0 at the refresh, and the slot image returns to
        // the slot's empty colour. The next coconut (id 24) then fills that freed slot.
        PlayerPrefs.SetInt("Wood", 0);
        Inventory.dHandlerUpdate();
        Engine.Frame(1f / 30f);
        Assert.Equal(-1, Backpack[0]);
        Assert.Equal(Get<Slot>("UI/InventoryPanel/Slots/Slot0").empty, Get<Image>("UI/InventoryPanel/Slots/Slot0").color);
        Inventory.AddNewItemInInventory(24, 1);
        Assert.Equal(24, Backpack[0]);
    }
}
