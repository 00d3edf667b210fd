/*
 * Tests the crafting panels by invoking each craft button's EventTrigger directly. It covers
 * unlocking with the first hammer and spending resources. It also checks that a second one-off
 * tool is refused and that crafts costing more than is held are refused. Finally, it checks the
 * held/needed cost badges and a craft granted for free through the rewarded video.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

public class CraftingTests : GameTest
{
    /// <summary>A tap on a craft panel's button: its EventTrigger's PointerClick entries run.</summary>
    static void Craft(string panel, int index, string button = "CraftButton")
    {
        Get<EventTrigger>("UI/CraftsPanel/" + panel + "/" + index + "/" + button).OnPointerClick(new PointerEventData());
    }

    [Fact]
    public void TheFirstHammerUnlocksCrafting()
    {
        StartGame();
        Assert.True(Find("UI/CraftsPanel/LockPanel").activeSelf);
        Click("GameController", "UnlockHammer");
        Assert.False(Find("UI/CraftsPanel/LockPanel").activeSelf);
        Assert.Equal(1, Pref("Hammer"));
        Assert.Equal(5, Pref("Quest"));
        Assert.Equal(8, Pref("NeedQuest"));
        // The hammer costs 2 of the 20 wood a new game starts with.
        Assert.Equal(18, Pref("Wood"));
        Wait(0.1f);
        Assert.Contains(1, Backpack);
    }

    [Fact]
    public void CraftingSpendsResourcesRefusesOwnedOneOffsAndNeedsEnough()
    {
        StartGame();
        Craft("Tools", 0);
        Assert.Equal(1, Pref("Axe"));
        // The axe costs 3 wood, as its cost badge in the next test shows.
        Assert.Equal(17, Pref("Wood"));
        Assert.Equal(2, Pref("Ropes"));
        Assert.Equal(4, Pref("Metal"));
        Wait(0.1f);
        Assert.Contains(2, Backpack);

        MessageArray.message.Clear();
        Craft("Tools", 0);
        Assert.Equal(1, Pref("Axe"));
        Assert.Equal(17, Pref("Wood"));
        Assert.Contains(Localization.GetText("HaveOne"), MessageArray.message);

        // The rifle costs more than is held, so nothing is granted or spent.
        Craft("Tools", 9);
        Assert.Equal(0, Pref("Rifle"));
        Assert.Equal(17, Pref("Wood"));

        Craft("Components", 2);
        Craft("Components", 2);
        Assert.Equal(8, Pref("Bullets"));
    }

    [Fact]
    public void CostBadgesShowWhatIsHeldAgainstWhatIsNeeded()
    {
        StartGame();
        Click("GameController", "OpenCrafts");
        Text wood = Find("UI/CraftsPanel/Tools/0/Costs").GetComponentsInChildren<Text>().Last();
        Assert.Equal("20 / 3", wood.text);
        Craft("Tools", 0);
        Assert.Equal("17 / 3", wood.text);
    }

    [Fact]
    public void TheCraftVideoGrantsTheCraftThroughTheRewardedAd()
    {
        StartGame();
        Craft("Tools", 2, "VideoBtn");
        Assert.Equal(0, Pref("Spear"));
        // The video reward arrives one frame later, and wood stays at 20, so the craft cost
        // nothing.
        Engine.Frame(1f / 30f);
        Assert.Equal(1, Pref("Spear"));
        Assert.Equal(20, Pref("Wood"));
    }
}
