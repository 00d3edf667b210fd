/*
 * Toggles a zoomed binocular view by hiding UI, showing a mask and narrowing the main camera's
 * field of view, then restoring all three. Awake caches the UI root and camera by tag, so it must
 * run before any public method.
 */
using UnityEngine;

public class Binocular : MonoBehaviour {

	public GameObject binocularMask;

	private Transform uInterface;
	private Camera camera;

	void Awake(){
		Debug.Log("wq debug Binocular::Awake method executed...");

		uInterface = GameObject.FindGameObjectWithTag("UI").transform;
		camera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
	}

	public void BinocularOn(){
		Debug.Log("wq debug Binocular::BinocularOn method executed...");

		for(int i = 0; i < uInterface.GetChild(1).childCount; i++){
			if(i != 0){
				uInterface.GetChild(1).GetChild(i).gameObject.SetActive(false);
			}
		}
		uInterface.GetChild(2).gameObject.SetActive(false);
		uInterface.GetChild(3).gameObject.SetActive(false);
		binocularMask.SetActive(true);
		camera.fieldOfView = 20;
	}

	public void BinocularOff(){
		Debug.Log("wq debug Binocular::BinocularOff method executed...");

		for(int i = 0; i < uInterface.GetChild(1).childCount; i++){
			// Only indices below 10 are re-enabled, so any children at index 10 or above stay
			// hidden after BinocularOn.
			if(i < 10){
				uInterface.GetChild(1).GetChild(i).gameObject.SetActive(true);
			}
		}
		uInterface.GetChild(2).gameObject.SetActive(true);
		uInterface.GetChild(3).gameObject.SetActive(true);
		binocularMask.SetActive(false);
		camera.fieldOfView = 65;
	}

	public void BinocularZoomMax(){
		Debug.Log("wq debug Binocular::BinocularZoomMax method executed...");

		// From 20 the steps go 17, 14, 11, 8, then stop because 8 is not above 10.
		if(camera.fieldOfView > 10){
			camera.fieldOfView -= 3;
		}
	}
	
	public void BinocularZoomMin(){
		Debug.Log("wq debug Binocular::BinocularZoomMin method executed...");

		// From 20 the steps reach 47, then 50, where they stop.
		if(camera.fieldOfView < 50){
			camera.fieldOfView += 3;
		}
	}
}
