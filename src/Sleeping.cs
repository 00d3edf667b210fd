/*
 * Lets the player sleep only at night, meaning Timeline below 6 or above 18. Sleep switches to the
 * sleep camera, hides UI children 1 to 3 and starts a coroutine that speeds the day up until
 * morning. In daytime it shows a message instead.
 */
using UnityEngine;
using System.Collections;

public class Sleeping : MonoBehaviour {
	
	public GameObject sleepCamera;
	private Transform uInterface;
	private SkyManager skm;

	void Awake () {
		Debug.Log ("wq debug Sleeping::Awake method executed...");
		uInterface = GameObject.FindGameObjectWithTag ("UI").transform;
		skm = GameObject.FindGameObjectWithTag ("SkyManager").GetComponent<SkyManager> ();
	}
	
	public void Sleep () {
		if (skm.Timeline < 6 || skm.Timeline > 18) {
			sleepCamera.SetActive (true);
			uInterface.GetChild (1).gameObject.SetActive (false);
			uInterface.GetChild (2).gameObject.SetActive (false);
			uInterface.GetChild (3).gameObject.SetActive (false);
			StartCoroutine (SleepTime());
		} else {
			MessageArray.message.Add(Localization.GetText("Sleep"));
		}
	}
	
	IEnumerator SleepTime () {
		// Checks every 5 seconds while keeping daySpeed at 0.4, so morning can be overshot by up
		// to one wait.
		while (skm.Timeline < 6 || skm.Timeline > 18) {
			skm.daySpeed = 0.4f;
			yield return new WaitForSeconds(5);
		}
		// Resets to 0.01 and restores the camera and UI children 1 to 3.
		skm.daySpeed = 0.01f;
		sleepCamera.SetActive(false);
		uInterface.GetChild (1).gameObject.SetActive (true);
		uInterface.GetChild (2).gameObject.SetActive (true);
		uInterface.GetChild (3).gameObject.SetActive (true);
	}
	
}
