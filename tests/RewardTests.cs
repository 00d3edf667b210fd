/*
 * Exercises the reward flows: a case opened after a video spins a roll strip and adds exactly one
 * prize to the saved counts. Shop videos grant fixed amounts of one resource each. Store purchases
 * grant nothing until a purchase is reported, and the non-consumable success handler cannot be
 * invoked by a click. Each test starts a fresh game and reads results through Pref.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class RewardTests : GameTest
{
    /// <summary>
    /// Keys compared before and after a case roll; a prize whose key is absent here would fail the
    /// single-increase check.
    /// </summary>
    static readonly string[] prizes = { "Wood", "Leaves", "Ropes", "Metal", "BigWood", "PalmBob", "Bandage", "Bullets", "Coconut", "Antenna", "Torch", "Rifle" };

    [Fact]
    public void ACaseRollsAfterTheVideoAndItsPrizeIsAdded()
    {
        StartGame();
        KeepFed();
        // Counts are snapshotted here because the prize is only known by which key rose.
        var before = prizes.ToDictionary(p => p, Pref);
        Click("GameController", "OpenCase");
        Assert.False(Find("UI/CasesPanel").activeSelf);
        // The panel stays hidden during the click itself and appears only after one 1/30 s frame,
        // so these two checks must stay in this order.
        Engine.Frame(1f / 30f);
        Assert.True(Find("UI/CasesPanel").activeSelf);
        Assert.Equal(50, Find("UI/CasesPanel/Roll").transform.childCount);
        Wait(20f);
        Assert.True(Find("UI/DropPanel").activeSelf || Find("UI/Buttons").activeSelf);
        Assert.False(Find("UI/CasesPanel").activeSelf);
        // Exactly one key must have risen, so the roll grants a single prize.
        Assert.Single(prizes, p => Pref(p) > before[p]);
        Wait(3f);
        Assert.False(Find("UI/DropPanel").activeSelf);
        // The roll strip's 50 entries are removed once the drop panel closes.
        Assert.Equal(0, Find("UI/CasesPanel/Roll").transform.childCount);
    }

    [Fact]
    public void ShopVideosRewardButTheStoreAnswersUnpaid()
    {
        StartGame();
        Click("GameController", "ShowRewardedAd", "0");
        Engine.Frame(1f / 30f);
        // Video 0 leaves Leaves at 55 and video 1 leaves Ropes at 15.
        Assert.Equal(55, Pref("Leaves"));
        Click("GameController", "ShowRewardedAd", "1");
        Engine.Frame(1f / 30f);
        Assert.Equal(15, Pref("Ropes"));

        Click("GameController", "BuyConsumable", "0");
        Click("GameController", "BuyNonConsumable", "0");
        Wait(0.5f);
        // Clicking the buy buttons alone leaves Wood at its starting 20.
        Assert.Equal(20, Pref("Wood"));
        Assert.Throws<System.ArgumentException>(() => Commands.Run("click GameController OnSuccessNC"));
        Assert.False(PlayerPrefs.HasKey("GodMod"));
        Assert.False(PlayerStats.godmod);
        // The godmode flag must also stay off after a reload, not only in the running scene.
        Load(1);
        Assert.False(PlayerStats.godmod);
    }

    [Fact]
    public void AReportedPurchaseIsGranted()
    {
        StartGame();
        Click("GameController", "BuyConsumable", "0");
        // Only the reported "resources" purchase raises Wood to 419 and Metal to 404.
        UnityEngine.Purchasing.UnityPurchasing.ReportPurchase("resources");
        Assert.Equal(419, Pref("Wood"));
        Assert.Equal(404, Pref("Metal"));
    }
}
