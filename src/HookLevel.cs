/*
 * Tracks a hook level, saved under HookLevel, that starts at 1 and rises by one for each rewarded
 * video watched to the end. GetDistance maps the level to the shared static lvl and updates the
 * texts. VideoPreload shows the video button only when an ad is ready, VideoUp plays it, and
 * Update keeps the button hidden from level 3 upward.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class HookLevel : MonoBehaviour 
{
	public GameObject videoButton;
	public Text levelText;
	public Text infoText;
	/// <summary>
	/// As a static field, lvl is shared by every instance and can be read as HookLevel.lvl.
	/// </summary>
	public static int lvl;
	int currentLevel;

	void Start()
	{
		Debug.Log ("wq debug HookLevel::Start method executed..., this.currentLevel=" + this.currentLevel + ", ProtectedPrefs.GetInt(HookLevel)=" + ProtectedPrefs.GetInt("HookLevel"));
		// A zero, negative or missing saved level becomes 1 and is written back.
		if (ProtectedPrefs.GetInt ("HookLevel") <= 0) {
			this.currentLevel = 1;
			ProtectedPrefs.SetInt ("HookLevel", 1);
		} else {
			this.currentLevel = ProtectedPrefs.GetInt ("HookLevel");
		}
		GetDistance();
		this.videoButton.SetActive (false);
		if (this.currentLevel < 3)
			this.infoText.text = Localization.GetText ("HookDes");
		else
			this.infoText.text = Localization.GetText ("HookDesFinish");
	}
	void Update()
	{
		if (this.currentLevel >= 3 && this.videoButton.activeSelf == true)
			this.videoButton.SetActive (false);
	}

	public void VideoUp ()
	{
		ShowOptions options = new ShowOptions ();
		options.resultCallback = HandleShowResult;
		Time.timeScale = 0.0001f;
		// Ad readiness is checked only in VideoPreload, which is the only shown code that makes
		// this button visible.
		Advertisement.Show ("rewardedVideo", options);
	}

	void HandleShowResult (ShowResult result)// 視頻廣告回調
	{
		Debug.Log ("wq debug HookLevel::HandleShowResult method executed..., result=" + result);
		switch (result) {
		case ShowResult.Finished:
			Time.timeScale = 1;
			// The saved value and the field are each increased by one. For example, level 2
			// becomes 3, which sets lvl to 10 and the finish text, and Update then keeps the
			// button hidden.
			ProtectedPrefs.SetInt ("HookLevel", ProtectedPrefs.GetInt ("HookLevel") + 1);
			this.currentLevel++;
			GetDistance();
			this.videoButton.SetActive (false);
			break;
		case ShowResult.Skipped:
			Time.timeScale = 1;
			Debug.Log ("The ad was skipped before reaching the end.");
			this.videoButton.SetActive (false);
			break;
		case ShowResult.Failed:
			Time.timeScale = 1;
			Debug.LogError ("The ad failed to be shown.");
			this.videoButton.SetActive (false);
			break; 
		}
	}

	void GetDistance()
	{
		switch (this.currentLevel)
		{
		case 1:
			lvl = 8;
			break;
		case 2:
			lvl = 9;
			break;
		case 3:
			lvl = 10;
			break;
		// Any level outside 1 to 3, such as 4 or more, falls back to 8.
		default:
			lvl = 8;
			break;
		}
		this.levelText.text = this.currentLevel.ToString();
		if (this.currentLevel < 3)
			this.infoText.text = Localization.GetText ("HookDes");
		else
			this.infoText.text = Localization.GetText ("HookDesFinish");
	}

	public void VideoPreload ()
	{
		if(Advertisement.IsReady("rewardedVideo"))
		{
			this.videoButton.SetActive (true);
		}
	}
}
