/*
 * Exercises the main menu in scene 0: starting and continuing a game, cycling the language, muting
 * sound, deleting saves, the menu raft, quitting and the resource check at load. Each test loads
 * scene 0 directly or comes to it from a game, then checks Engine.scene, PlayerPrefs and UI text.
 * LoadText reads the load button label, which shows NewGame on a fresh start and LoadGame once a
 * game has been played.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
    static string LoadText { get { return Get<Text>("Canvas/LoadButton/Text").text; } }

    [Fact]
    public void LoadStartsANewGameWithAProgressBarThenContinuesIt()
    {
        Load(0);
        Assert.Equal(Localization.GetText("NewGame"), LoadText);
        // Load shows the progress panel at once. After one frame the value reads "90%", and within
        // 0.2 s scene 1 is active.
        Click("MainMenu", "Load");
        Assert.True(Find("Canvas/ProgressBg").activeSelf);
        Engine.Frame(1f / 30f);
        Assert.Equal("90%", Get<Text>("Canvas/ProgressBg/Value").text);
        Wait(0.2f);
        Assert.Equal(1, Engine.scene);

        Click("UI", "MainMenuGo");
        Wait(0.1f);
        Assert.Equal(0, Engine.scene);
        Assert.Equal(Localization.GetText("LoadGame"), LoadText);
    }

    [Fact]
    public void LanguageCyclesTheNineLanguagesAndIsSaved()
    {
        Load(0);
        Assert.Equal("CN", Localization.GetLanguage());
        var seen = new System.Collections.Generic.List<string>();
        // Nine ChangeLanguage clicks must give nine distinct labels, none of them showing the
        // missing-text marker, and must end back on CN.
        for (int i = 0; i < 9; i++)
        {
            seen.Add(LoadText);
            Assert.DoesNotContain("No text defined", LoadText);
            Click("MainMenu", "ChangeLanguage");
        }
        Assert.Equal(9, seen.Distinct().Count());
        Assert.Equal("CN", Localization.GetLanguage());
        // One more click gives PT, which is stored as Language 3 once the game has loaded. Six
        // clicks from PT reach TR, and after the quit command the pref holds 8.
        Click("MainMenu", "ChangeLanguage");
        Assert.Equal("PT", Localization.GetLanguage());
        Click("MainMenu", "Load");
        Wait(0.2f);
        Assert.Equal(3, Pref("Language"));

        Load(0);
        for (int i = 0; i < 6; i++) Click("MainMenu", "ChangeLanguage");
        Assert.Equal("TR", Localization.GetLanguage());
        Commands.Run("quit");
        Assert.Equal(8, Pref("Language"));
    }

    [Fact]
    public void SoundButtonsMuteAndUnmute()
    {
        Load(0);
        // GoCommunity sets the volume to 0 and SetSound to 0, and the mute survives a reload of
        // the menu. RateGame sets both back to 1.
        Click("MainMenu", "GoCommunity");
        Assert.Equal(0f, AudioListener.volume);
        Assert.Equal(0, Pref("SetSound"));
        Load(0);
        Assert.Equal(0f, AudioListener.volume);
        Assert.True(Find("Canvas/RateButton").activeSelf);
        Click("MainMenu", "RateGame");
        Assert.Equal(1f, AudioListener.volume);
        Assert.Equal(1, Pref("SetSound"));
    }

    [Fact]
    public void DeletingSavesStartsAFreshGame()
    {
        StartGame();
        // After wood is raised to 99, DeletePrefs starts scene 1 with wood back at the new-game
        // count of 20 and id 0 in bar slot 0.
        PlayerPrefs.SetInt("Wood", 99);
        Click("UI", "MainMenuGo");
        Wait(0.1f);
        Assert.True(Find("Canvas/DeleteButton").activeSelf);
        Click("MainMenu", "DeletePrefs");
        Wait(0.2f);
        Assert.Equal(1, Engine.scene);
        Assert.Equal(20, Pref("Wood"));
        Assert.Equal(0, Bar[0]);
    }

    [Fact]
    public void MenuRaftShowsTheSavedPiecesOrFourFloors()
    {
        Load(0);
        // A fresh menu shows four menuFloor objects and no delete button. After a Cooking piece is
        // saved, the menu shows the same four floors plus a single menuCooking, and the delete
        // button appears.
        Assert.Equal(4, Engine.Objects().Count(o => o.name == "menuFloor(Clone)"));
        Assert.False(Find("Canvas/DeleteButton").activeSelf);
        Load(1);
        Get<SaveManager>("GameController").CreateNew("Cooking", new Vector3(2, 0.1f, 0), Vector3.zero);
        Load(0);
        Assert.Equal(4, Engine.Objects().Count(o => o.name == "menuFloor(Clone)"));
        Assert.Single(Engine.Objects(), o => o.name == "menuCooking(Clone)");
        Assert.True(Find("Canvas/DeleteButton").activeSelf);
    }

    [Fact]
    public void EscapeQuitsThroughTheJavaBridge()
    {
        Load(0);
        // Escape in the menu sets Engine.quit, and the prefs file still exists on disk afterwards.
        Input.PressKey(KeyCode.Escape);
        Engine.Frame(1f / 30f);
        Assert.True(Engine.quit);
        Assert.True(System.IO.File.Exists(PlayerPrefs.path));
    }

    [Fact]
    public void TooManyResourcesAreClearedAndBanned()
    {
        // Leaves at 5000 together with wood at 30 makes the menu load delete both keys and show
        // the localized Ban text.
        PlayerPrefs.SetInt("Leaves", 5000);
        PlayerPrefs.SetInt("Wood", 30);
        Load(0);
        Assert.False(PlayerPrefs.HasKey("Leaves") || PlayerPrefs.HasKey("Wood"));
        Assert.Equal(Localization.GetText("Ban"), Get<Text>("Canvas/ErrorText").text);
    }
}
