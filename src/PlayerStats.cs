/*
 * Tracks four survival meters (health, hunger, thirst, brain), drains them on per-meter timers
 * each frame, and mirrors them into UI fill images. Start restores the meters from ProtectedPrefs
 * or fills them to 100. OnDestroy, OnApplicationQuit and OnApplicationPause write them back while
 * the run is still going. The shared gameOver flag is set once by LateUpdate when health hits
 * zero; that stops every save path and starts the GameOver coroutine. GameOver wipes prefs except
 * map builds, score, sensitivity, auto-hook and language, then reloads scene 0. The sensitivity
 * slider drives MouseLook and is saved alongside the meters.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.SceneManagement;

public class PlayerStats : SaveManager {

	/// <summary>
	/// Restored in Start and clamped to 0..100 at the top of every LateUpdate, so writes from
	/// elsewhere are corrected a frame later.
	/// </summary>
	[HideInInspector] public float
		currentHealth, currentHungry, currentThirst, currentBrain;
	/// <summary>
	/// Amount removed per tick; powerHealth is used only by the hunger/thirst damage path, not by a
	/// regular drain.
	/// </summary>
	public float
		powerHealth = 3.5f,	powerHungry = 1.5f,	powerThirst = 1.8f,	powerBrain = 0.1f;
	/// <summary>
	/// Tick interval in seconds for the hunger, thirst and brain drains; starvation damage ticks at
	/// half this interval.
	/// </summary>
	[Range(1, 180)] public float time = 1.0f;

	public Image healthImage, hungryImage, thirstImage, brainImage;

	public Text liveOnCraft;
	/// <summary>
	/// Each timer accumulates Time.deltaTime for one meter and is reset to 0 when that meter ticks.
	/// </summary>
	private float
		minutes, hours, days,
		minValue = 0.0f, maxValue = 100.0f,
		timerH, timerT, timerL, timerB;
	[HideInInspector] public bool gameOver = false;

	public GameObject goPanel;
	private Animator animator;

	private SkyManager skm;
	private int hookState;

	public Slider sensetiveSlider;

	private Camera mCamera;

	private Transform bloodSplatGo;
	private Image[] bloodSplat = new Image[2];

	/// <summary>
	/// Static, so every instance shares it; Start reloads it from the GodMod pref each time a scene
	/// starts.
	/// </summary>
	public static bool godmod = false;

	void Awake () {
		Debug.Log("wq debug PlayerStats::Awake method executed..., ProtectedPrefs.GetFloat(SensetivityValue)=" + ProtectedPrefs.GetFloat("SensetivityValue"));

		animator = goPanel.GetComponent<Animator>();
		skm = GameObject.FindGameObjectWithTag("SkyManager").GetComponent<SkyManager>();
		mCamera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera> ();

		// A stored value of 0 or less counts as unset; the 0.27 default is also written back so
		// later reads in Start find it.
		if (ProtectedPrefs.GetFloat("SensetivityValue") > 0.0f) {
			sensetiveSlider.value = ProtectedPrefs.GetFloat("SensetivityValue");
		} else {
			sensetiveSlider.value = 0.27f;
			ProtectedPrefs.SetFloat("SensetivityValue", 0.27f);
		}

		// Uses children 0 and 3 of the BloodSplat object, so that hierarchy order must stay fixed.
		bloodSplatGo = GameObject.FindGameObjectWithTag("BloodSplat").transform;
		bloodSplat[0] = bloodSplatGo.GetChild (0).GetComponent<Image>();
		bloodSplat[1] = bloodSplatGo.GetChild (3).GetComponent<Image>();

		// Lifts a player found below y = -3 to y = 2, keeping x and z.
		if(transform.position.y < -3.0f){
			transform.position = new Vector3(transform.position.x, 2.0f, transform.position.z);
		}
	}

	void Start () {
		Debug.Log ("wq debug PlayerStats::Start method executed..., ProtectedPrefs.GetFloat(Health)=" + ProtectedPrefs.GetFloat("Health"));
		gameOver = false;
		goPanel.SetActive(false);
		timerH = timerT = timerL = timerB = 0.0f;
		liveOnCraft.text = string.Empty;

		if (ProtectedPrefs.GetInt("GodMod") > 0) {
			godmod = true;
		} else {
			godmod = false;
		}
		
		// A positive Health value marks an existing save; after GameOver wipes prefs this reads as
		// unset, so the next run starts with all meters at 100.
		if(ProtectedPrefs.GetFloat("Health") > 0){
			currentHealth = ProtectedPrefs.GetFloat ("Health");
			currentHungry = ProtectedPrefs.GetFloat ("Hungry");
			currentThirst = ProtectedPrefs.GetFloat ("Thirst");
			currentBrain = ProtectedPrefs.GetFloat ("Brain");
		}else{
			currentHealth = currentHungry = currentThirst = currentBrain = maxValue;
		}

		// Fill is the meter as a fraction of 100, e.g. hunger 45 gives 0.45.
		hungryImage.fillAmount = currentHungry / maxValue;
		thirstImage.fillAmount = currentThirst / maxValue;
		healthImage.fillAmount = currentHealth / maxValue;
		brainImage.fillAmount = currentBrain / maxValue;
		MouseLook.Sensitivity = ProtectedPrefs.GetFloat ("SensetivityValue");
	}

	/// <summary>
	/// Writes the meters without calling ProtectedPrefs.Save, unlike the quit and pause handlers.
	/// </summary>
	void OnDestroy () {
		if (!gameOver) {
			ProtectedPrefs.SetFloat ("Health", currentHealth);
			ProtectedPrefs.SetFloat ("Hungry", currentHungry);
			ProtectedPrefs.SetFloat ("Thirst", currentThirst);
			ProtectedPrefs.SetFloat ("Brain", currentBrain);
		}

		// Saved even after game over, so the slider setting outlives the prefs wipe together with
		// the value GameOver rewrites.
		ProtectedPrefs.SetFloat ("SensetivityValue", sensetiveSlider.value);
	}

	void OnApplicationQuit () {
		if (!gameOver) {
			ProtectedPrefs.SetFloat("Health", currentHealth);
			ProtectedPrefs.SetFloat("Hungry", currentHungry);
			ProtectedPrefs.SetFloat("Thirst", currentThirst);
			ProtectedPrefs.SetFloat("Brain", currentBrain);
			ProtectedPrefs.Save();
		}
		
		ProtectedPrefs.SetFloat ("SensetivityValue", sensetiveSlider.value);
	}

	void OnApplicationPause(bool pauseStatus) {
		Debug.Log("wq debug PlayerStats::OnApplicationPause method executed..., pauseStatus=" + pauseStatus + ", this.gameOver=" + gameOver);

		// Only saves when the app is going into pause, not when it resumes.
		if (pauseStatus && !gameOver) {
			ProtectedPrefs.SetFloat("Health", currentHealth);
			ProtectedPrefs.SetFloat("Hungry", currentHungry);
			ProtectedPrefs.SetFloat("Thirst", currentThirst);
			ProtectedPrefs.SetFloat("Brain", currentBrain);
			ProtectedPrefs.SetFloat ("SensetivityValue", sensetiveSlider.value);
			ProtectedPrefs.Save();
		}
	}

	void LateUpdate () {
		// Clamping runs first so every check below sees values in 0..100.
		if (currentHealth < minValue){
			currentHealth = minValue;
		}else if (currentHealth > maxValue){
			currentHealth = maxValue;
		}

		if (currentHungry < minValue){
			currentHungry = minValue;
		}else if (currentHungry > maxValue){
			currentHungry = maxValue;
		}

		if (currentThirst < minValue){
			currentThirst = minValue;
		}else if (currentThirst > maxValue){
			currentThirst = maxValue;
		}

		if (currentBrain < minValue){
			currentBrain = minValue;
		}else if (currentBrain > maxValue){
			currentBrain = maxValue;
		}
			
		// Regeneration adds 1 health per second while both hunger and thirst are at least 90 and
		// health is strictly between 0 and 100.
		if (currentHealth < maxValue && currentHealth > minValue
			&& currentHungry >= 90.0f && currentThirst >= 90.0f) {
			currentHealth += Time.deltaTime;
		}
		
		// The gameOver guard makes the panel, animation and coroutine start only once.
		if (currentHealth <= 0.0f && !gameOver) {
			gameOver = true;
			goPanel.SetActive(true);
			animator.Play ("gameOver");			
			StartCoroutine (GameOver ());
		}

		// With time = 1 and powerHungry = 1.5, hunger loses 1.5 every second, so a full bar
		// empties in about 67 ticks; the last tick can dip below 0 until next frame's clamp.
		if (currentHungry > minValue) {
			timerH += Time.deltaTime;
			if (timerH >= time){
				timerH = 0;
				currentHungry -= powerHungry;
			}
			hungryImage.fillAmount = currentHungry / maxValue;
		}
		
		if (currentThirst > minValue) {
			timerT += Time.deltaTime;
			if (timerT >= time){
				timerT = 0;
				currentThirst -= powerThirst;
			}
			thirstImage.fillAmount = currentThirst / maxValue;
		}

		if (currentBrain > minValue) {
			timerB += Time.deltaTime;
			if (timerB >= time){
				timerB = 0;
				currentBrain -= powerBrain;
			}

			// Brain at or below 10 widens the view toward 120 degrees; above 10 it eases back to
			// 65, each frame closing about deltaTime of the remaining gap.
			if (currentBrain <= 10.0f && mCamera.fieldOfView < 120.0f) {
				mCamera.fieldOfView = Mathf.Lerp (mCamera.fieldOfView, 120.0f, Time.deltaTime * 1.0f);
			} else if(currentBrain > 10.0f && mCamera.fieldOfView > 65.0f){
				mCamera.fieldOfView = Mathf.Lerp (mCamera.fieldOfView, 65.0f, Time.deltaTime * 1.0f);
			}

			brainImage.fillAmount = currentBrain / maxValue;
		}

		// While thirst or hunger is at most 5, health loses powerHealth every time/2 seconds; the
		// defaults give 3.5 per 0.5 s, i.e. 7 per second. timerL keeps its partial count when the
		// condition ends.
		if (currentHealth > minValue) {
			if (currentThirst <= 5.0f || currentHungry <= 5.0f) {
				timerL += Time.deltaTime;
				if (timerL >= time / 2.0f) {
					timerL = 0;
					currentHealth -= powerHealth;
					StartCoroutine (Attacked ());
				}
			}
		}
		healthImage.fillAmount = currentHealth / maxValue;

		// Once health drops below 90 in god mode, it is refilled to 100.
		if (godmod && currentHealth < 90.0f) {
			healthImage.fillAmount = maxValue;
			currentHealth = maxValue;
		}
	}

	IEnumerator GameOver(){
		Debug.Log ("wq debug PlayerStats::GameOver method executed...");
		// Derives the day, hour and minute fields for the summary text from the sky manager's
		// playtime.
		days = (int)skm.playtime / 24 % 365;
		hours = (int)skm.playtime % 24;
		minutes = skm.playtime / 0.0167f % 60;
		liveOnCraft.text = string.Format("{0} {1} {2:0} {3:0} {4:00}", Localization.GetText("Lived"), Mathf.FloorToInt(skm.playtime / 8776.0f) + "-天", days + "-时", hours + "-分", (int)minutes + "-秒");

		string lang = Localization.GetLanguage();
		// The auto-hook and language settings are read here because DeleteAll below would erase
		// them.
		if (ProtectedPrefs.GetInt ("AutoHook") > 0) {
			hookState = 1;
		}else{
			hookState = 0;
		}
		
		// Map builds are loaded before the wipe and saved again after it, so placed buildings
		// survive death.
		Save save = LoadData <Save> ("MapBuilds");
		ProtectedPrefs.DeleteAll ();
		SaveData ("MapBuilds", save);
		ProtectedPrefs.SetInt ("Score", (int)(skm.playtime / 0.0167f));
		ProtectedPrefs.SetFloat ("SensetivityValue", sensetiveSlider.value);
		ProtectedPrefs.SetInt ("AutoHook", hookState);
		Localization.SetLanguage (lang);
		Localization.SaveLanguage ();
		
		// Leaves the game-over panel on screen for seven seconds before loading scene 0.
		yield return new WaitForSeconds (7.0f);
		SceneManager.LoadScene (0);
	}

	/// <summary>
	/// Applies the slider value to MouseLook immediately; the value reaches prefs only through the
	/// save handlers.
	/// </summary>
	public void SensetiveChange(){
		MouseLook.Sensitivity = sensetiveSlider.value;
	}

	/// <summary>
	/// Only logs and ends at once; it is started on each starvation damage tick.
	/// </summary>
	IEnumerator Attacked(){
		Debug.Log ("wq debug PlayerStats::Attacked method executed...");
		yield break;
	}

}
