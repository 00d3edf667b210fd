/*
 * Charges and throws a hook while the shared hooking flag is set, and the charge is shown on
 * powerImage. On the frame after release, it throws a hook with the charged power if the camera
 * pitch allows. While a hook exists, the line renderer joins it to this object and Float's reeling
 * speed is set. cantHook blocks a new charge until the hook is gone and the button is released.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class Hook : MonoBehaviour
{
	[HideInInspector]
	public int hookType;

	public static bool hooking;
	public Transform hookPrefab;
	public Transform hookDevil;
		
	Transform hookInstance;
	float hookPower;
	LineRenderer linerenderer;
	AnimationManager animationManager;

	public Image powerImage;
	Transform cam;
	public Transform pass;

	bool cantHook;

	public GameObject hookButton;

	// Use this for initialization
	void Awake ()
	{
		Debug.Log("wq debug Hook::Awake method executed...");

		linerenderer = GetComponent<LineRenderer>();
		animationManager = GameObject.FindGameObjectWithTag ("Player").GetComponent<AnimationManager> ();
		cam = GameObject.FindGameObjectWithTag ("MainCamera").transform;
		cantHook = false;
	}

	// Update is called once per frame
	void Update ()
	{
		if (hooking && hookInstance == null && !cantHook) {
			if (hookType == 0) {
				// Type 0 caps the power at HookLevel.lvl and type 1 at 10; at 7 per second,
				// reaching 10 takes about 1.4 seconds.
				if (hookPower < HookLevel.lvl) {
					hookPower += Time.deltaTime * 7;
				}
				powerImage.fillAmount = hookPower / HookLevel.lvl;
			} else if (hookType == 1) {
				if (hookPower < 10) {
					hookPower += Time.deltaTime * 7;
				}
				powerImage.fillAmount = hookPower / 10;
			}
		} else {
			if (hookPower > 0 && hookInstance == null) {
				// A minimum of 2 means even a quick tap throws.
				if (hookPower < 2)
					hookPower = 2;
				// Pitch from 25 up to 65 degrees refuses the throw with a message.
				// localEulerAngles wrap to 0–360, so looking upward reads near 360 and passes.
				if (cam.localEulerAngles.x < 25 || cam.localEulerAngles.x >= 65) {
					if (hookType == 0) {
						hookInstance = Object.Instantiate(hookPrefab, transform.position, transform.rotation);
					}
					else if (hookType == 1) {
						hookInstance = Object.Instantiate(hookDevil, transform.position, transform.rotation);
					}
					hookInstance.GetComponent<Rigidbody> ().AddForce ((cam.forward + transform.up) * hookPower, ForceMode.Impulse);
					animationManager.animationState = new AnimationManager.AnimationHandle (animationManager.HookDrop);
					cantHook = true;
				} else {
					MessageArray.message.Add (Localization.GetText ("HookInfo"));
				}
			}
			// Power clears on every frame that is not charging, including after a refused throw.
			powerImage.fillAmount = 0;
			hookPower = 0;
		}

		if (hookInstance != null) {
			if (Hook.hooking) {
				Float.hookSpeed = 7;
			}
			linerenderer.enabled = true;
			linerenderer.SetPosition (0, transform.position);
			linerenderer.SetPosition (1, hookInstance.position);

			// Hiding the hook button destroys the live hook.
			if(hookButton.activeSelf == false)
			{
				Object.Destroy (hookInstance.gameObject);
			}

		} else if (cantHook && !hooking) {
			linerenderer.enabled = false;
			cantHook = false;
		} 

	}
}
