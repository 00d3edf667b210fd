/*
 * Steps a tutorial panel through a series of images, each paired with a localized description. It
 * opens by itself only until the Tutorial key is saved, which happens when step 8 is shown. TutGo
 * reopens it from the first step.
 */
using UnityEngine;
using UnityEngine.UI;

public class Tutorial : MonoBehaviour
{
    public GameObject tutPanel;
    public Text descriptionText;
    public GameObject[] images;
    int id;
    void Awake()
    {
        Debug.Log("elrorel debug Tutorial::Awake method executed..., ProtectedPrefs.HasKey(Tutorial)=" + ProtectedPrefs.HasKey("Tutorial"));
        // The panel is shown only when no Tutorial key exists. It also calls showBannerAds with
        // false and relabels every child Text that reads OK.
        if (!ProtectedPrefs.HasKey("Tutorial"))
        {
            Debug.Log("lordetec--打开Tutorial");
            MyAdvertisementManager.showBannerAds(false);
            tutPanel.SetActive(true);
            Text[] texts = tutPanel.GetComponentsInChildren<Text>();
            for (int i = 0; i < texts.Length; i++)
            {
                if (texts[i].text == "OK")
                {
                    texts[i].text = "好";
                }
            }
            id = 0;
            View();
        }
    }
    void View()
    {
        Debug.Log("elrorel debug Tutorial::View method executed..., this.id="+ this.id + ", this.images.Length="+ images.Length);
        // The range check lets id step one past the last image without indexing out of range.
        if (id < images.Length)
        {
            images[id].SetActive(true);

        }
        switch (id)
        {
            case 0:
                descriptionText.text = Localization.GetText("BellTut");
                break;
            case 1:
                descriptionText.text = Localization.GetText("InvTut");
                break;
            case 2:
                descriptionText.text = Localization.GetText("CraftsTut");
                break;
            case 3:
                descriptionText.text = Localization.GetText("HookTut");
                break;
            case 4:
                descriptionText.text = Localization.GetText("HammerTut");
                break;
            case 5:
                descriptionText.text = Localization.GetText("AxeTut");
                break;
            case 6:
                descriptionText.text = Localization.GetText("FilterTut");
                break;
            case 7:
                descriptionText.text = Localization.GetText("CookTut");
                break;
            case 8:
                descriptionText.text = Localization.GetText("CamTut");
                // Saving the key here means reaching this step counts as finishing, so Awake will
                // not open the panel again.
                ProtectedPrefs.SetInt("Tutorial", 1);
                break;
            default:
                break;
        }
    }
    public void NextTask()
    {
        Debug.Log("elrorel debug Tutorial::NextTask method executed..., this.id=" + this.id + ", this.images.Length=" + images.Length);
        // With nine images, pressing on step 8 hides it and moves id to 9. The next press finds id
        // out of range and closes the panel.
        if (id < images.Length)
        {
            images[id].SetActive(false);
            id++;
        }
        else
        {
            tutPanel.SetActive(false);
        }

        View();
    }

    public void TutGo()
    {
        Debug.Log("elrorel debug Tutorial::TutGo method executed...");
        tutPanel.SetActive(true);
        id = 0;
        View();
    }
}
