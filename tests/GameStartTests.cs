/*
 * Tests the start of a game and what survives a restart. It covers the starting kit and raft,
 * saving on quit and continuing after Engine.Reset, and walking and looking driven by input axes.
 * It also checks that every language's texts are defined.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class GameStartTests : GameTest
{
    [Fact]
    public void FirstStartGivesTheKitAndAFourFloorRaft()
    {
        StartGame();
        Assert.Equal(1, Engine.scene);
        Assert.Equal(0, Bar[0]);
        Assert.Equal(new[] { 3, 4, 5, 7, 9 }, Backpack.Take(5).ToArray());
        Assert.Equal(20, Pref("Wood"));
        Assert.Equal(4, Engine.Objects().Count(o => o.name == "Floor(Clone)"));
        Assert.Equal(0, Engine.exceptions);
    }

    [Fact]
    public void QuitSavesAndASecondStartContinuesTheGame()
    {
        // Drives the game with Commands.Run text commands, starting from main menu scene 0.
        Load(0);
        Commands.Run("click MainMenu Load");
        Commands.Run("wait 1");
        Commands.Run("click GameController UnlockHammer");
        Commands.Run("quit");
        Assert.True(Engine.quit);

        // The engine is reset and the scenes are registered again, so what carries over must come
        // from the save: 18 wood after the 2-wood hammer, the hammer in the backpack, and crafting
        // unlocked.
        Engine.Reset();
        Scenes.Register();
        Load(0);
        Assert.Equal(Localization.GetText("LoadGame"), Commands.Find("Canvas/LoadButton/Text").GetComponent<UnityEngine.UI.Text>().text);
        Assert.Equal("Wood: 18", Commands.Run("pref Wood"));
        Commands.Run("click MainMenu Load");
        Commands.Run("wait 1");
        Assert.Contains(1, Backpack);
        Assert.False(Find("UI/CraftsPanel/LockPanel").activeSelf);
    }

    [Fact]
    public void ThePlayerWalksAndLooksByTheInputAxesOnlyWhileTheControllerIsOn()
    {
        StartGame();
        Transform player = Find("Player").transform;
        Commands.Run("axis Vertical 1");
        Wait(1f);
        // Full forward input for one second moves the player about 3 units along z.
        Assert.InRange(player.position.z, 2.9f, 3.1f);
        Commands.Run("axis Vertical 0");
        Commands.Run("axis Mouse X 10");
        Engine.Frame(1f / 30f);
        Assert.Equal(MouseLook.Sensitivity * 10, player.eulerAngles.y, 3);
        Commands.Run("axis Mouse X 0");
        Commands.Run("axis Mouse Y -10");
        Engine.Frame(1f / 30f);
        // A Mouse Y of -10 gives a positive local x angle of the same size, Sensitivity times 10.
        Assert.Equal(MouseLook.Sensitivity * 10, Find("Player/Pivot/MainCamera").transform.localEulerAngles.x, 3);

        Get<FirstPersonController>("Player").enabled = false;
        Commands.Run("axis Vertical 1");
        Vector3 at = player.position;
        Wait(1f);
        // With the controller disabled, the same input leaves the player in place.
        Assert.Equal(at, player.position);
    }

    [Fact]
    public void EveryTextIsDefinedInEachLanguage()
    {
        foreach (string language in new[] { "EN", "DE", "CN", "PT", "FR", "UA", "RU", "SP", "TR" })
        {
            Localization.SetLanguage(language);
            Load(1);
            Click("GameController", "OpenCrafts");
            Wait(0.1f);
            foreach (GameObject o in Engine.Objects())
                foreach (UnityEngine.UI.Text t in o.GetComponents<UnityEngine.UI.Text>())
                    Assert.DoesNotContain("No text", t.text);
            // Quest texts are checked by key, Quest0 to Quest23, not only those on screen.
            for (int i = 0; i < 24; i++) Assert.DoesNotContain("No text", Localization.GetText("Quest" + i));
        }
    }
}
