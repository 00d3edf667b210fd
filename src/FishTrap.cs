/*
 * Runs a timed fish trap whose fill progress rises in Update until it nears full, then shows a
 * fish and a pick button. PickFish grants one or two fish and restarts the timer. While no fish is
 * shown, PickFish can instead play a rewarded video, and HandleShowResult grants two fish. It also
 * sets isCompleted, which makes Update restart progress and hide the button. Progress is stored
 * under "TrapFish" plus the trap's position on quit, on pause and on destroy.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;

public class FishTrap : MonoBehaviour
{
	private float progressValue;
	private Inventory inventoryManager;
	public GameObject fish;
	public GameObject buttonObject;
	public Image progressUi;
	public Text getButton;
	public Text nameTrap;
	bool isCompleted;
	public FoundationHP foundationHealth;

	public FishTrap ()
	{
	}

	void Awake ()
	{
		Debug.Log ("wq debug FishTrap::Awake method executed...");
		inventoryManager = (Inventory)GameObject.Find ("GameController").GetComponent (typeof(Inventory));
		this.nameTrap.text = Localization.GetText ("FISHTRAP");
	}

	void Start ()
	{
		Debug.Log ("wq debug FishTrap::Start method executed...");
		// Because the key includes the position text, traps at different positions keep separate
		// progress, and a saved value of zero leaves progress at its default.
		if (ProtectedPrefs.GetFloat ("TrapFish" + this.transform.position) > 0.0f) {
			this.progressValue = ProtectedPrefs.GetFloat ("TrapFish" + this.transform.position);
			this.progressUi.fillAmount = this.progressValue;
		}
		isCompleted = false;// ad video complete?
		this.fish.SetActive (false);
		this.getButton.text = Localization.GetText ("FishTrap");
	}

	void OnApplicationQuit() //game quit
	{
		ProtectedPrefs.SetFloat ("TrapFish" + this.transform.position, this.progressValue);
	}

	void OnApplicationPause(bool pauseStatus)
	{
		ProtectedPrefs.SetFloat ("TrapFish" + this.transform.position, this.progressValue);
	}

	void OnDestroy() //tower destruction
	{
		// A trap with no HP left has its saved progress removed; in any other case its progress is
		// saved.
		if (this.foundationHealth.HP <= 0)
			ProtectedPrefs.DeleteKey ("TrapFish" + this.transform.position);
		else
			ProtectedPrefs.SetFloat ("TrapFish" + this.transform.position, this.progressValue);
	}

	void Update ()
	{
		//specify the time that can catch up fish
		if (this.progressValue < 0.98f) {
			if (isCompleted == true && this.buttonObject.activeSelf == true) {
				this.progressValue = 0;
				this.progressUi.fillAmount = this.progressValue;
				this.buttonObject.SetActive (false);
			}
			// At this rate, filling from 0 to 0.98 takes about 0.98 × 225 ≈ 220 seconds of scaled
			// time, so progress almost stops while an ad sets timeScale near zero.
			this.progressValue += Time.deltaTime / 225.0f;
			this.progressUi.fillAmount = this.progressValue;
		} else {
			// The fish check makes this block run once per full cycle; it also clears isCompleted,
			// so a new ad can be offered after the next catch.
			if (!this.fish.activeSelf) {
				this.buttonObject.SetActive (true);
				this.progressValue = 1.0f;
				this.progressUi.fillAmount = 1.0f;
				this.fish.SetActive (true);
				this.getButton.text = Localization.GetText ("Pick");
				isCompleted = false;// ad video not complete
			}
		}
	}

	public void PickFish ()
	{
		Debug.Log ("wq debug FishTrap::PickFish method executed..., this.fish.activeSelf=" + this.fish.activeSelf);
		if (!this.fish.activeSelf) {
			if (Advertisement.IsReady ("rewardedVideo") && isCompleted == false) {
				ShowOptions options = new ShowOptions ();
				options.resultCallback = HandleShowResult;
				// A near-zero timeScale holds the game still during the ad, and every branch of
				// HandleShowResult sets it back to 1.
				Time.timeScale = 0.0001f;
				Advertisement.Show ("rewardedVideo", options);
			}
		} else {
			// The upper bound of the integer Random.Range is exclusive, so the result is 1 or 2.
			int fishRandom = Random.Range (1, 3);
			// A new inventory entry is made only when the saved fish count was zero, and
			// AddNewItemInInventory is used only when AddNewToItemsPanel returns false.
			if (ProtectedPrefs.GetInt ("FishCatched") > 0) {
				ProtectedPrefs.SetInt ("FishCatched", ProtectedPrefs.GetInt ("FishCatched") + fishRandom);
			} else {
				ProtectedPrefs.SetInt ("FishCatched", fishRandom);
				if (!inventoryManager.AddNewToItemsPanel (27, fishRandom)) {
					inventoryManager.AddNewItemInInventory (27, fishRandom);
				}
			}
			MessageArray.message.Add ("+" + fishRandom + " " + Localization.GetText ("Fish"));
			this.progressValue = 0.0f;//reset time before next fish
			this.progressUi.fillAmount = this.progressValue;
			this.getButton.text = Localization.GetText ("FishTrap");
			this.fish.SetActive (false);
			inventoryManager.dHandlerUpdate ();
		}
	}

	void HandleShowResult (ShowResult result)// 視頻廣告回調
	{
		switch (result) {
		case ShowResult.Finished:
			Time.timeScale = 1;
			if (ProtectedPrefs.GetInt ("FishCatched") > 0) {
				ProtectedPrefs.SetInt ("FishCatched", ProtectedPrefs.GetInt ("FishCatched") + 2);
			} else {
				ProtectedPrefs.SetInt ("FishCatched", 2);
				if (!inventoryManager.AddNewToItemsPanel (27, 2)) {
					inventoryManager.AddNewItemInInventory (27, 2);
				}
			}
			MessageArray.message.Add ("+2 " + Localization.GetText ("Fish"));

			inventoryManager.dHandlerUpdate ();
			// While this is true, PickFish offers no further ad, and the next Update resets
			// progress and hides the button.
			isCompleted = true;// ad video complete
			break;
		case ShowResult.Skipped:
			Time.timeScale = 1;
			Debug.Log ("The ad was skipped before reaching the end.");
			break;
		case ShowResult.Failed:
			Time.timeScale = 1;
			Debug.LogError ("The ad failed to be shown.");
			break; 
		}
	}
}
