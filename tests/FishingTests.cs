/*
 * Tests fishing with the rod and with the trap over simulated time. Cast starts a game, looks at
 * the water ahead and taps the rod, and a second later a bobber exists. The timings in the rod
 * cases count from that point, one second after the tap.
 */
using UnityEngine;
using UnityEngine.Advertisements;
using Xunit;

public class FishingTests : GameTest
{
    static void Cast()
    {
        StartGame();
        LookAt(new Vector3(1, 0, -2));
        Tap(InBar(12, "FishRog", 1));
        Wait(1f);
        Assert.NotNull(Commands.Find("Bobber(Clone)", typeof(Rigidbody)));
    }

    [Fact]
    public void AFishBitesAfterTwentySecondsAndIsCaught()
    {
        Cast();
        // At 19 seconds after the tap there is no bite yet; by 20.5 seconds the catch button is
        // up.
        Wait(18f);
        Assert.False(Find("UI/Buttons/FishButton").activeSelf);
        Wait(1.5f);
        Assert.True(Find("UI/Buttons/FishButton").activeSelf);
        Click("Player/Pivot/MainCamera/Hand/FishingRod", "CatchFish");
        Assert.Equal(1, Pref("FishCatched"));
        Assert.Contains(27, Bar);
        Wait(0.1f);
        Assert.Null(Commands.Find("Bobber(Clone)", typeof(Rigidbody)));
    }

    [Fact]
    public void AnUncaughtBiteIsMissedAfterTwentyThreeSeconds()
    {
        Cast();
        // By 24 seconds after the tap, the bite window has closed without a catch.
        Wait(23f);
        Assert.False(Find("UI/Buttons/FishButton").activeSelf);
        Assert.True(Shown(Localization.GetText("FishButton")));
        Assert.Null(Commands.Find("Bobber(Clone)", typeof(Rigidbody)));
        Assert.Equal(0, Pref("FishCatched"));
    }

    [Fact]
    public void AFloatThatDriftsAwayEndsTheBite()
    {
        Cast();
        Wait(19.5f);
        Assert.True(Find("UI/Buttons/FishButton").activeSelf);
        // Moving the bobber 10 units along -z is enough to end the bite at once.
        Commands.Find("Bobber(Clone)", typeof(Rigidbody)).transform.position += new Vector3(0, 0, -10);
        Wait(0.1f);
        Assert.Null(Commands.Find("Bobber(Clone)", typeof(Rigidbody)));
        Assert.False(Find("UI/Buttons/FishButton").activeSelf);
    }

    [Fact]
    public void TheTrapFillsGivesOneOrTwoFishThenTwoMoreForAVideo()
    {
        StartGame();
        KeepFed();
        Place("FishTrap", new Vector3(2, 0.1f, 0));
        // The trap is not yet full at 200 seconds, but it is by 225.
        Wait(200f);
        Assert.False(Find("FishTrap(Clone)/Model/Fish").activeSelf);
        Wait(25f);
        Assert.True(Find("FishTrap(Clone)/Model/Fish").activeSelf);
        Assert.Equal(Localization.GetText("Pick"), Get<UnityEngine.UI.Text>("FishTrap(Clone)/Panel/PickButton/Text").text);
        Click("FishTrap(Clone)", "PickFish");
        int picked = Pref("FishCatched");
        Assert.InRange(picked, 1, 2);
        Assert.True(Shown("+" + picked + " " + Localization.GetText("Fish")));
        Assert.False(Find("FishTrap(Clone)/Model/Fish").activeSelf);
        // A second pick on the emptied trap plays the rewarded video, which pays two more fish and
        // hides the pick button.
        Click("FishTrap(Clone)", "PickFish");
        Assert.Equal("rewardedVideo", Advertisement.shown[Advertisement.shown.Count - 1]);
        Wait(0.1f);
        Assert.Equal(picked + 2, Pref("FishCatched"));
        Assert.False(Find("FishTrap(Clone)/Panel/PickButton").activeSelf);
    }
}
