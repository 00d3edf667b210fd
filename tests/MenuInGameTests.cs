/*
 * Covers the in-game pause menu, the quest dialogue and the tutorial panel, driving each one by
 * clicks on UI objects and reading back text, prefs and time scale. Open reads the dialogue
 * animator's IsOpen flag and Said reads the sentence on screen. The three-second waits give the
 * dialogue time to settle before Said is compared.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuInGameTests : GameTest
{
    [Fact]
    public void PauseMenuPausesCyclesQualityTogglesAutoHookAndLeaves()
    {
        StartGame();
        Click("UI", "PauseGame");
        // Pausing drops timeScale almost to zero. QASetting cycles the quality level from 3 to 1,
        // and the new level is stored in the QA pref and shown as the localized QA label followed
        // by the number.
        Assert.True(Find("UI/PausePanel").activeSelf && Get<GameMenu>("UI").pause);
        Assert.True(Time.timeScale < 0.01f);
        Click("UI", "QASetting");
        Assert.Equal(3, QualitySettings.GetQualityLevel());
        Click("UI", "QASetting");
        Assert.Equal(1, QualitySettings.GetQualityLevel());
        Assert.Equal(Localization.GetText("QA") + 1, Get<Text>("UI/PausePanel/QualityButton/Text").text);
        Assert.Equal(1, Pref("QA"));
        // The auto-hook toggle writes 1 to the AutoHook pref. Continuing restores a timeScale of
        // 1, and MainMenuGo reaches scene 0 within 0.1 s.
        Click("UI/PausePanel/HookAutoToggle", "OnPointerClick");
        Assert.Equal(1, Pref("AutoHook"));
        Click("UI", "ContinueGame");
        Assert.Equal(1f, Time.timeScale);
        Assert.False(Find("UI/PausePanel").activeSelf);
        Click("UI", "MainMenuGo");
        Wait(0.1f);
        Assert.Equal(0, Engine.scene);
    }

    static bool Open { get { return Get<Animator>("UI/DialogueManager").GetBool("IsOpen"); } }
    static string Said { get { return Get<Text>("UI/DialogueManager/DialogueText").text; } }

    [Fact]
    public void TheQuestDialogueOpensAfterTheVideoAndWalksTheCurrentQuest()
    {
        StartGame();
        // TriggerDialogue does not open the box within the same call. IsOpen is true one frame
        // later, with the localized Quests text as the name.
        Click("UI/Buttons/QuestButton", "TriggerDialogue");
        Assert.False(Open);
        Engine.Frame(1f / 30f);
        Assert.True(Open);
        Assert.Equal(Localization.GetText("Quests"), Get<Text>("UI/DialogueManager/NameText").text);
        Wait(3f);
        Assert.Equal(Localization.GetText("Quest0"), Said);
        // Four DisplayNextSentence calls walk the text from Quest0 to Quest4, and a fifth closes
        // the dialogue. After UnlockHammer the dialogue starts at Quest5 instead.
        for (int i = 1; i < 5; i++) Click("UI/DialogueManager", "DisplayNextSentence");
        Wait(3f);
        Assert.Equal(Localization.GetText("Quest4"), Said);
        Click("UI/DialogueManager", "DisplayNextSentence");
        Assert.False(Open);

        Click("GameController", "UnlockHammer");
        Click("UI/Buttons/QuestButton", "TriggerDialogue");
        Wait(3f);
        Assert.Equal(Localization.GetText("Quest5"), Said);
    }

    [Fact]
    public void TheTutorialShowsOnFirstLaunchStepsThroughAndReplays()
    {
        StartGame();
        Assert.True(Find("UI/TutorialPanel").activeSelf);
        Text text = Get<Text>("UI/TutorialPanel/Description");
        Assert.Equal(Localization.GetText("BellTut"), text.text);
        // The button label is the CN text, the default language shown in the menu tests.
        Assert.Equal("好", Get<Text>("UI/TutorialPanel/NextButton/Text").text);
        Click("UI/Tutorial", "NextTask");
        Assert.Equal(Localization.GetText("InvTut"), text.text);
        // Seven more steps after InvTut reach CamTut, and by then the Tutorial pref is 1. Two
        // further steps close the panel, and TutGo reopens it at BellTut. With the pref set,
        // reloading scene 1 leaves the panel hidden.
        for (int i = 0; i < 7; i++) Click("UI/Tutorial", "NextTask");
        Assert.Equal(Localization.GetText("CamTut"), text.text);
        Assert.Equal(1, Pref("Tutorial"));
        Click("UI/Tutorial", "NextTask");
        Click("UI/Tutorial", "NextTask");
        Assert.False(Find("UI/TutorialPanel").activeSelf);
        Click("UI/Tutorial", "TutGo");
        Assert.True(Find("UI/TutorialPanel").activeSelf);
        Assert.Equal(Localization.GetText("BellTut"), text.text);
        Load(1);
        Assert.False(Find("UI/TutorialPanel").activeSelf);
    }
}
