/*
 * Casts a float from the player's rod and runs one fishing cycle with it. The first Update after
 * Start spawns the float and throws it forward. Later frames count time, show the catch button
 * from 20 seconds on, tug the float, and end the cast at 23 seconds or when the float drifts too
 * far. While the float exists, the line renderer runs from the rod point to it. CatchFish ends the
 * cast as a catch, adds to the stored catch count and advances a quest stage.
 */
using UnityEngine;

public class FishingRod : MonoBehaviour
{
	Transform fl;
	float timer;

	/// <summary>
	/// Static and public, so setting it true from anywhere makes the next Update throw a new float,
	/// and Update clears it again right after the throw.
	/// </summary>
	public static bool fishing;
	public Transform floatPrefab;
	public Transform rodPoint;
	public GameObject fishButton;

	LineRenderer linerenderer;
	Transform tPlayer;
	AnimationManager animationManager;
	Inventory inventoryManager;

	// Use this for initialization
	void Awake()
	{
		Debug.Log("wq debug FishingRod::Awake method executed...");

		animationManager = GameObject.FindGameObjectWithTag ("Player").GetComponent<AnimationManager> ();
		inventoryManager = (Inventory)GameObject.Find ("GameController").GetComponent(typeof(Inventory));
		linerenderer = GetComponent<LineRenderer>();
		tPlayer = GameObject.FindGameObjectWithTag("Player").transform;
	}

	// Use this for initialization
	void Start ()
	{
		Debug.Log("wq debug FishingRod::Start method executed...");

		fishing = true;
		timer = 0;
		fishButton.SetActive (false);
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (fishing) {
			fl = Object.Instantiate(floatPrefab, transform.position, tPlayer.rotation);
			fl.GetComponent<Rigidbody> ().AddForce (tPlayer.forward * 7, ForceMode.Impulse);
			fishing = false;
		} else {
			timer += Time.deltaTime;
			// Between 20 and 21 seconds the impulse is the float's negated world position scaled
			// by 0.005; for example, a float at (3, 0, 4) gets (-0.015, 0, -0.02), which pushes it
			// toward the world origin. After 21 seconds it is pulled along its own negative up
			// axis instead.
			if (timer >= 20 && fl != null) {
				fishButton.SetActive (true);
				if (timer < 21) {
					fl.GetComponent<Rigidbody> ().AddForce (-fl.position * 0.005f, ForceMode.Impulse);
				} else {
					fl.GetComponent<Rigidbody> ().AddForce (-fl.up * 0.06f, ForceMode.Impulse);
				}

				// At 23 seconds the chance is lost: the timer restarts, a message is queued and
				// the float is destroyed. Because Destroy takes effect at the end of the frame,
				// the line renderer switches off from the next frame.
				if (timer >= 23) {
					timer = 0;
					fishButton.SetActive (false);
					animationManager.animationState = new AnimationManager.AnimationHandle (animationManager.FishGet);
					MessageArray.message.Add (Localization.GetText ("FishButton"));
					Destroy (fl.gameObject);
				}
			}
		}

		if (fl != null) {
			linerenderer.enabled = true;
			linerenderer.SetPosition (0, rodPoint.position);
			linerenderer.SetPosition (1, fl.position);
		} else {
			linerenderer.enabled = false;
		}

		if (fl != null) {
			// A float that drifts 8 units or more from the player is dropped, which ends the cast
			// and hides the fish button.
			if (Vector3.Distance (tPlayer.position, fl.position) >= 8) {
				fishButton.SetActive (false);
				Destroy (fl.gameObject);
				animationManager.animationState = new AnimationManager.AnimationHandle (animationManager.FishGet);
			}
		}
	}

	/// <summary>
	/// If the rod is disabled during a live cast, this removes the float and hides the button;
	/// OnDestroy repeats the same cleanup.
	/// </summary>
	void OnDisable()
	{
		if (fl != null) {
			if (fishButton.activeSelf == true) {
				fishButton.SetActive (false);
			}
			Destroy (fl.gameObject);
		}
	}

	void OnDestroy()
	{
		if (fl != null) {
			if (fishButton.activeSelf == true) {
				fishButton.SetActive (false);
			}
			Destroy (fl.gameObject);
		}
	}

	public void CatchFish()
	{
		Debug.Log("wq debug FishingRod::CatchFish method executed...");

		fishButton.SetActive (false);
		// When the stored count is not positive (the first catch), the count is set to 1 and item
		// 27 is granted once, going to the items panel first and to the inventory when that call
		// returns false. Later catches only increment the count.
		if (ProtectedPrefs.GetInt ("FishCatched") > 0) {
			ProtectedPrefs.SetInt ("FishCatched", ProtectedPrefs.GetInt ("FishCatched") + 1);
		} else {
			ProtectedPrefs.SetInt ("FishCatched", 1);
			if (!inventoryManager.AddNewToItemsPanel (27, 1))
				inventoryManager.AddNewItemInInventory (27, 1);
		}
		timer = 0;
		animationManager.animationState = new AnimationManager.AnimationHandle (animationManager.FishGet);
		MessageArray.message.Add ("+1 "+Localization.GetText ("Fish"));
		// A catch made at quest stage 12 moves the quest to 13 and sets NeedQuest to 14.
		if (ProtectedPrefs.GetInt ("Quest") == 12) {
			ProtectedPrefs.SetInt ("Quest", 13);
			ProtectedPrefs.SetInt ("NeedQuest", 14);
		}
		// Requires a live float: fl is dereferenced here without a null check.
		Destroy (fl.gameObject);
	}
}
