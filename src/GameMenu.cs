/*
 * Drives the in-game menu. Awake localizes labels, restores the auto-hook toggle and loads the
 * saved quality level, or 2 if none is saved. Start fades the screen in and applies the frame cap
 * and quality level. Buttons call PauseGame, ContinueGame and MainMenuGo to swap panels and set
 * timeScale. QASetting cycles the quality level and saves it, and OnValueChanged saves the toggle.
 * The remaining helpers log names and texts from the hierarchy.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GameMenu : MonoBehaviour 
{
	public GameObject imageEffect;
	public GameObject pausePanel;
	public GameObject buttonsPanel;
	public Toggle hookAutoToggle;
	private Animator animator;
	public bool pause;
	public Text inventoryHeader;
	public Text continueButton;
	public Text mainmenuButton;
	public Text scoresButton;
	public Text sensetivity;
	public Text craftsHeader;
	public Text detailsButton;
	public Text toolsButton;
	public Text raftupButton;
	public Text hookHeader;
	public Text autoHookText;
	int qualityLevel;

	void Awake() 
	{
		//适配处理
		transform.GetComponent<UnityEngine.UI.CanvasScaler>().matchWidthOrHeight = 1;


		Debug.Log ("wq debug GameMenu::Awake method executed..., ProtectedPrefs.GetInt(AutoHook)=" + ProtectedPrefs.GetInt("AutoHook"));
		this.pausePanel.SetActive(false);
		this.buttonsPanel.SetActive (true);
		this.imageEffect.GetComponent<Image>().enabled = true;
		this.animator = imageEffect.GetComponent<Animator> ();
		this.inventoryHeader.text = Localization.GetText ("Inventory");
		this.continueButton.text = Localization.GetText ("Continue");
		this.mainmenuButton.text = Localization.GetText ("MainMenu");
		this.sensetivity.text = Localization.GetText ("SensCamera");
		this.craftsHeader.text = Localization.GetText ("Crafts");
		this.detailsButton.text = Localization.GetText ("Details");
		this.toolsButton.text = Localization.GetText ("Tools");
		this.raftupButton.text = Localization.GetText ("RaftUp");
		this.hookHeader.text = Localization.GetText ("Hook");
		this.autoHookText.text = Localization.GetText ("AutoHook");
		if (ProtectedPrefs.GetInt ("AutoHook") > 0)
			this.hookAutoToggle.isOn = true;
		else
			this.hookAutoToggle.isOn = false;
		// HasKey keeps a saved level of 0 as it is, while a missing key falls back to 2.
		if (ProtectedPrefs.HasKey ("QA"))
			this.qualityLevel = ProtectedPrefs.GetInt ("QA");
		else
			qualityLevel = 2;
	}

	void Start() 
	{
		Debug.Log("sasa--GameMenu--Start");
		MyAdvertisementManager.showInnterAds(3);

		Debug.Log ("wq debug GameMenu::Start method executed...");
		// The same screenFade state is played with Direction 1 here and -1 in MainMenuGo.
		this.animator.SetFloat("Direction", 1.0f);
		this.animator.Play("screenFade");
		this.pause = false;

		//限制帧数
		Application.targetFrameRate = 30;       //eg:如果工程设置为 60 帧 - 效果不佳 在android10.0 不发热的情况下 也可设置为 30/45  此处示例 30 帧
		QualitySettings.vSyncCount = 0;         //	1 不设置为 1
		QualitySettings.antiAliasing = 0;       //这个 和质量有关系
		QualitySettings.SetQualityLevel(qualityLevel);//使用质量分级
		// The label is the localized "QA" text followed by the level number, for example that text
		// plus "2".
		this.scoresButton.text = Localization.GetText ("QA") + qualityLevel;
	}

	//设置无极质量
	public void QASetting()
	{
		Debug.Log ("wq debug GameMenu::QASetting method executed...");
		// The current level cycles 1 → 2 → 3 → 1; at any other current level, qualityLevel keeps
		// its value.
		if (QualitySettings.GetQualityLevel () == 1) {
			qualityLevel++;
		} else if (QualitySettings.GetQualityLevel () == 2) {
			qualityLevel++;
		} else if (QualitySettings.GetQualityLevel () == 3) {
			qualityLevel = 1;
		}
		QualitySettings.SetQualityLevel(qualityLevel);

		//限制帧数
		Application.targetFrameRate = 30;       //eg:如果工程设置为 60 帧 - 效果不佳 在android10.0 不发热的情况下 也可设置为 30/45  此处示例 30 帧
		QualitySettings.vSyncCount = 0;         //	1 不设置为 1
		QualitySettings.antiAliasing = 0;       //这个 和质量有关系

		this.scoresButton.text = Localization.GetText ("QA") + qualityLevel;
		ProtectedPrefs.SetInt ("QA", qualityLevel);
	}

	public void ContinueGame() 
	{
		Debug.Log("sasa--ContinueGame:");
		MyAdvertisementManager.showInnterAds(3);

		Debug.Log ("wq debug GameMenu::ContinueGame method executed...");
		Time.timeScale = 1.0f;
		this.pausePanel.SetActive(false);
		this.buttonsPanel.SetActive (true);
		this.pause = false;
	}

	public void PauseGame() 
	{
		Debug.Log("sasa--PauseGame");
		MyAdvertisementManager.showInnterAds(5);

		Debug.Log ("wq debug GameMenu::PauseGame method executed...");
		this.pausePanel.SetActive(true);
		this.pause = true;
		this.buttonsPanel.SetActive (false);
		// A tiny timeScale rather than zero keeps the game nearly still; ContinueGame and
		// MainMenuGo set it back to 1.
		Time.timeScale = 0.001f;
	}

	public void MainMenuGo() 
	{
		Debug.Log("sasa--MainMenuGo");

		MyAdvertisementManager.showInnterAds(3);
		
		Debug.Log ("wq debug GameMenu::MainMenuGo method executed...");
		// timeScale is static and persists across scene loads, so it is reset before leaving the
		// scene.
		Time.timeScale = 1.0f;
		this.pausePanel.SetActive(false);

		this.animator.SetFloat("Direction", -1.0f);
		this.animator.Play("screenFade");
		this.pause = false;


		// This loads the scene with build index 0.
		SceneManager.LoadScene (0);//MainMenu
	}

	public void OnValueChanged()
	{
		Debug.Log ("wq debug GameMenu::MainMenuGo method executed..., this.hookAutoToggle.isOn=" + this.hookAutoToggle.isOn);
		if (this.hookAutoToggle.isOn) {
			// Storing 1 or 0 lets Awake restore the toggle on the next load.
			ProtectedPrefs.SetInt ("AutoHook", 1);
		} else {
			ProtectedPrefs.SetInt ("AutoHook", 0);
		}
	}

	//递归输出自己和子物体自己
	void OnShowChild(Transform parent)
	{
		// This walks the children depth first and logs each parent–child pair at every level.
		for (int i=0; i<parent.childCount;i++)
		{
			Debug.Log("父对象的名字是"+parent.name+"子对象的名字是"+parent.GetChild(i).name);
			OnShowChild(parent.GetChild(i));//调用自己这个方法
		}
	}

	//输出当前所挂物体和子物体的名字和字体内容
	void OnShowText(Transform parent)
	{
		//查找当前物体及子物体的Text组件
		Text[] m_text=parent.transform.GetComponentsInChildren<Text>();
		// GetComponentsInChildren includes the object itself, but by default it skips inactive
		// children.
		for (int i=0;i<m_text.Length ;i++)
		{
			Debug.Log("字体父对象的名字是："+m_text[i].transform.parent.name+"字体的名字是："+m_text[i].transform.name+"字体是"+m_text[i].text);
		}
	}

	//找到自己父的组件
	void OnFindParent(Transform child)
	{
		// This climbs to the root and logs each ancestor that has a CanvasScaler.
		if(child.transform.parent!=null)//没有父对象的时候，就返回主方法中去寻找
		{
			//判断它的一级父对象中是否有CanvasScaler组件
			if(child.parent.GetComponent<CanvasScaler>()==true)
			{
				Debug.Log("find父对象是："+child.transform.parent.name);
			}

			//调用自己，向父级方法查找
			OnFindParent(child.transform.parent);
		}
	}

	//调整菜单按钮和背包按钮位置
	void OnSetButtonsPos()
	{
		// The offsets are subtracted from the current positions, so each call moves the buttons a
		// further 50 and 20 units down.
		this.transform.Find ("Buttons/CraftButton").localPosition -=new Vector3 (0,50,0);
		this.transform.Find ("Buttons/InventoryButton").localPosition -=new Vector3 (0,20,0);
	}
}
