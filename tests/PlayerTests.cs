/*
 * Follows the player's stats over simulated time, the totem, game over, and saving on pause. Stats
 * is the PlayerStats on the Player object. KeepFed stops the drains so that only the effect under
 * test changes a stat.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class PlayerTests : GameTest
{
    [Fact]
    public void StatsDrainRegenerateAndStarvationHurts()
    {
        StartGame();
        Wait(2f);
        // Two seconds of play leave hunger between 96 and 98, and the UI bar shows it as a
        // fraction of 100.
        Assert.InRange(Stats.currentHungry, 96f, 98f);
        Assert.Equal(Stats.currentHungry / 100f, Get<Image>("UI/Stats/Hungry").fillAmount, 3);

        // With hunger and thirst full, health climbs from 50 by about one in a second. At hunger 3
        // it falls to between 43 and 45 in the next second.
        Stats.currentHealth = 50;
        Stats.currentHungry = Stats.currentThirst = 100;
        Wait(1f);
        Assert.InRange(Stats.currentHealth, 50.5f, 51.5f);

        Stats.currentHungry = 3;
        Wait(1f);
        Assert.InRange(Stats.currentHealth, 43f, 45f);
    }

    [Fact]
    public void TheTotemRestoresSanity()
    {
        StartGame();
        KeepFed();
        Stats.currentBrain = 80;
        Touch("Player", "Totem");
        Wait(2.1f);
        // After 2.1 s touching the totem, sanity has risen from 80 to exactly 88.
        Assert.Equal(88f, Stats.currentBrain);
    }

    [Fact]
    public void GameOverWipesTheSaveButTheRaftAndGoesBackToTheMenu()
    {
        StartGame();
        Place("Cooking", new Vector3(2, 0.1f, 0));
        PlayerPrefs.SetInt("AutoHook", 1);
        // At zero health the game-over panel shows within 1 s. Wood and Hook are deleted,
        // MapBuilds still holds 5 saved objects, the placed cooker among them, and AutoHook stays
        // 1. Within 7 more seconds the menu loads and Health is gone.
        Stats.currentHealth = 0;
        Wait(1f);
        Assert.True(Find("UI/GameOver").activeSelf);
        Assert.False(PlayerPrefs.HasKey("Wood") || PlayerPrefs.HasKey("Hook"));
        Assert.Equal(5, Get<SaveManager>("GameController").LoadData<Save>("MapBuilds").savedObjects.Count);
        Assert.Equal(1, Pref("AutoHook"));
        Wait(7f);
        Assert.Equal(0, Engine.scene);
        Assert.False(PlayerPrefs.HasKey("Health"));
    }

    [Fact]
    public void StatsAreSavedOnPauseAndComeBack()
    {
        StartGame();
        Stats.currentHealth = 60;
        Find("Player").transform.position = new Vector3(2, 1, 2);
        // Pausing writes Health 60. Reloading brings back roughly 60 health and the exact
        // position.
        Engine.Pause(true);
        Assert.Equal(60f, PlayerPrefs.GetFloat("Health"));
        Load(1);
        Assert.InRange(Stats.currentHealth, 59f, 61f);
        Assert.Equal(new Vector3(2, 1, 2), Find("Player").transform.position);
    }
}
