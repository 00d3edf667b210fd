/*
 * Runs the title screen: it restores the sound on/off choice, picks a UI language, labels the
 * start button as a new or continued game, and loads the game scene asynchronously behind a
 * progress bar. Awake sets button visibility and audio from the SetSound PlayerPrefs key. Start
 * reads the save marker and language from ProtectedPrefs and then calls UpdateLanguage, which
 * relabels every text and may clear the stored player position through FixPos. Load hands control
 * to the lGame coroutine, which drives the bar until the scene switch finishes, while GoCommunity
 * and RateGame flip the shared sound state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MainMenu : MonoBehaviour
{
    /// <summary>
    /// rateButton and the Facebook object are shown one at a time, and which one is visible mirrors
    /// SetSound: rate visible means sound off.
    /// </summary>
    public GameObject loadButton, langButton, rateButton;
    public Text buttonText, deleteText, deleteTextAsk, yesText, noText, errorText;

    /// <summary>
    /// Handle of the scene load started in lGame; its progress feeds the bar and the percentage
    /// text.
    /// </summary>
    private AsyncOperation async;
    public GameObject progressImageBg;
    public Image progressImage;
    public Text progressValue;

    private int saveScore;

    private float sens;

    public Sprite[] flags;
    /// <summary>
    /// Index 0–8 into flags and into the language codes in UpdateLanguage.
    /// </summary>
    int languageIndex;

    /// <summary>
    /// Read from ProtectedPrefs in Start; a value above 0 is treated as an existing save, which
    /// switches the start button to the load label and keeps the stored player position.
    /// </summary>
    private int _Hook;
    private int _HookState;

    /// <summary>
    /// Looked up by name in Awake; GameObject.Find only returns active objects, so the Facebook
    /// object must be active in the scene when the menu wakes.
    /// </summary>
    private GameObject facebookButton;

    void Awake()
    {
        Debug.Log("wq debug MainMenu::Awake method executed..., ProtectedPrefs.GetFloat(Playtime)=" + ProtectedPrefs.GetFloat("Playtime"));
        // Hide and reset the progress UI so nothing shows until lGame starts.
        progressImageBg.SetActive(false);
        progressImage.fillAmount = 0f;
        progressValue.text = string.Empty;
        loadButton.SetActive(true);
        langButton.SetActive(false);

        facebookButton = GameObject.Find("Facebook");
        // A missing key counts as sound on, and any stored value other than 1 is normalised to 0,
        // so after this SetSound holds only 0 or 1.
        if (PlayerPrefs.HasKey("SetSound") && PlayerPrefs.GetInt("SetSound") != 1)
        {
            facebookButton.SetActive(false);
            rateButton.SetActive(true);
            AudioListener.volume = 0f;
            PlayerPrefs.SetInt("SetSound", 0);
        }
        else
        {
            facebookButton.SetActive(true);
            rateButton.SetActive(false);
            AudioListener.volume = 1f;
            PlayerPrefs.SetInt("SetSound", 1);
        }

        GameObject.Find("DataPrivacyButton").SetActive(false);
    }

    void Start()
    {
        Debug.Log("wq debug MainMenu::Start method executed..., ProtectedPrefs.HasKey(Language)=" + ProtectedPrefs.HasKey("Language"));
        Time.timeScale = 1f;
        // _Hook is read only here; FixPos and UpdateLanguage both branch on this value.
        _Hook = ProtectedPrefs.GetInt("Hook");
        if (ProtectedPrefs.HasKey("Language"))
        {
            languageIndex = ProtectedPrefs.GetInt("Language");
        }
        else
        {
            // Maps the device language to an index: Belarusian and Bulgarian share Russian's 6,
            // every Chinese variant maps to 2, and unlisted languages get 0.
            switch (Application.systemLanguage)
            {
                case SystemLanguage.Turkish: languageIndex = 8; break;
                case SystemLanguage.Spanish: languageIndex = 7; break;
                case SystemLanguage.Chinese:
                case SystemLanguage.ChineseSimplified:
                case SystemLanguage.ChineseTraditional: languageIndex = 2; break;
                case SystemLanguage.Portuguese: languageIndex = 3; break;
                case SystemLanguage.Ukrainian: languageIndex = 5; break;
                case SystemLanguage.Russian: languageIndex = 6; break;
                case SystemLanguage.Belarusian:
                case SystemLanguage.Bulgarian: languageIndex = 6; break;
                case SystemLanguage.French: languageIndex = 4; break;
                case SystemLanguage.German: languageIndex = 1; break;
                case SystemLanguage.English: languageIndex = 0; break;
                default: languageIndex = 0; break;
            }
            
        }
        languageIndex = 2;

        langButton.GetComponent<Image>().sprite = flags[languageIndex];
        UpdateLanguage();
    }

    public void Load()
    {
        Debug.Log("wq debug MainMenu::Load method executed...");
        // Loading runs as a coroutine so the progress bar can update between frames.
        StartCoroutine(lGame());
    }

    public void FixPos()
    {
        // Clears the saved position only when there is no save marker (_Hook <= 0); presence is
        // checked on X alone, and all three axes are removed together.
        if (ProtectedPrefs.HasKey("PlayerPosX") && _Hook <= 0)
        {
            ProtectedPrefs.DeleteKey("PlayerPosX");
            ProtectedPrefs.DeleteKey("PlayerPosY");
            ProtectedPrefs.DeleteKey("PlayerPosZ");
        }
    }

    private IEnumerator lGame()
    {
        Debug.Log("wq debug MainMenu::lGame method executed...");
        Debug.Log("Loading... ");
        // Hide the buttons before the load starts so it cannot be triggered a second time from
        // them.
        buttonText.text = string.Empty;
        loadButton.SetActive(false);
        langButton.SetActive(false);
        progressImageBg.SetActive(true);
        // Build index 1 replaces the menu scene (Single mode) once loading finishes.
        async = SceneManager.LoadSceneAsync(1, LoadSceneMode.Single);
        while (!async.isDone)
        {
            // {0:0} rounds to a whole number; for example, progress 0.456 shows "46%".
            progressValue.text = string.Format("{0:0}%", async.progress * 100);
            progressImage.fillAmount = async.progress;
            yield return null;
        }
            Debug.Log("Loading complete");
            yield return async;
    }


    void Update()
    {
        // Escape is the Android back key; it calls a static exit method on a Java bridge class and
        // passes Unity's current activity.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            new AndroidJavaClass("org.roid.sharp.ILBridge").CallStatic("exit", new AndroidJavaClass("com.unity3d.player.UnityPlayer").GetStatic<AndroidJavaObject>("currentActivity"));
        }
    }

    public void ChangeLanguage()
    {
        Debug.Log("wq debug MainMenu::ChangeLanguage method executed...");
        languageIndex++;
        // Wraps past the last language; for example, at 8 the increment gives 9, which resets to 0
        // (English), so flags needs nine entries.
        if (languageIndex < 0 || languageIndex > 8)
            languageIndex = 0;

        langButton.GetComponent<Image>().sprite = flags[languageIndex];

        UpdateLanguage();
    }

    void UpdateLanguage()
    {
        Debug.Log("wq debug MainMenu::UpdateLanguage method executed..., this.languageIndex=" + languageIndex);
        // Each index maps to a language code passed to Localization, and anything outside 0–8
        // falls back to English.
        switch (languageIndex)
        {
            case 0:
                Localization.SetLanguage("EN");
                break;
            case 1:
                Localization.SetLanguage("DE");
                break;
            case 2:
                Localization.SetLanguage("CN");
                break;
            case 3:
                Localization.SetLanguage("PT");
                break;
            case 4:
                Localization.SetLanguage("FR");
                break;
            case 5:
                Localization.SetLanguage("UA");
                break;
            case 6:
                Localization.SetLanguage("RU");
                break;
            case 7:
                Localization.SetLanguage("SP");
                break;
            case 8:
                Localization.SetLanguage("TR");
                break;
            default:
                Localization.SetLanguage("EN");
                break;
        }

        // With a save marker the button offers to continue; without one it offers a new game, and
        // FixPos clears any leftover stored player position.
        if (_Hook > 0)
        {
            buttonText.text = Localization.GetText("LoadGame");
        }
        else
        {
            buttonText.text = Localization.GetText("NewGame");
            FixPos();
        }
        deleteText.text = Localization.GetText("DELSAVE");
        // The confirmation prompt reuses the DELSAVE text with " ??" appended.
        deleteTextAsk.text = Localization.GetText("DELSAVE") + " ??";
        noText.text = Localization.GetText("No");
        yesText.text = Localization.GetText("Yes");

        // Runs on every language update. If either Leaves or Metal is 5000 or more, all five
        // resource counts are deleted and the Ban text is shown; for example, Leaves 120 with
        // Metal 5000 still triggers the wipe.
        if (ProtectedPrefs.GetInt("Leaves") >= 5000 || ProtectedPrefs.GetInt("Metal") >= 5000)
        {
            ProtectedPrefs.DeleteKey("Leaves");
            ProtectedPrefs.DeleteKey("Wood");
            ProtectedPrefs.DeleteKey("BigWood");
            ProtectedPrefs.DeleteKey("Metal");
            ProtectedPrefs.DeleteKey("Ropes");
            errorText.text = Localization.GetText("Ban");
        }
    }

    public void GoCommunity()
    {
        Debug.Log("wq debug MainMenu::GoCommunity method executed...");
        // Sound off: swap Facebook for the rate button and persist SetSound 0, so Awake restores
        // the same state on the next menu load.
        AudioListener.volume = 0f;
        facebookButton.SetActive(false);
        rateButton.SetActive(true);
        PlayerPrefs.SetInt("SetSound", 0);
    }

    public void VkCommunity()
    {
        Debug.Log("wq debug MainMenu::VkCommunity method executed...");
    }

    public void MoreGames()
    {
        Debug.Log("wq debug MainMenu::MoreGames method executed...");
    }

    public void RateGame()
    {
        Debug.Log("wq debug MainMenu::RateGame method executed...");
        // The reverse of GoCommunity: sound on, the Facebook button shown and SetSound persisted
        // as 1.
        facebookButton.SetActive(true);
        AudioListener.volume = 1f;
        rateButton.SetActive(false);
        PlayerPrefs.SetInt("SetSound", 1);
    }

    public void DeletePrefs()
    {
        // Wipes every ProtectedPrefs key, then loads scene 1 synchronously, so the game scene
        // starts without save data.
        ProtectedPrefs.DeleteAll();
        FixPos();
        SceneManager.LoadScene(1);
    }
}
