/*
 * Counts how long an active torch has burned and keeps the total in ProtectedPrefs across pauses
 * and disabling. After 100 seconds it uses up one stored torch, hides itself and refreshes the
 * inventory.
 */
using UnityEngine;

public class Torch : MonoBehaviour {

	private float lifetime;
	private AnimationManager animationManager;
	private GameMenu gm;
	private bool isSaved;
	private Inventory inventoryManager;

	void Awake () {
		Debug.Log("wq debug Torch::Awake method executed...");

		animationManager = GameObject.FindGameObjectWithTag("Player").GetComponent<AnimationManager>();
		gm = GameObject.FindGameObjectWithTag("UI").GetComponent<GameMenu>();
		inventoryManager = (Inventory) GameObject.Find("GameController").GetComponent(typeof(Inventory));
	}

	void OnEnable () {
		isSaved = false;
		// A missing or non-positive saved value starts the count at 0.
		if(ProtectedPrefs.GetFloat("TorchLifeTime") > 0.0f){
			lifetime = ProtectedPrefs.GetFloat("TorchLifeTime");
		}else{
			lifetime = 0;
		}
	}

	void Update () {
		// Clearing the flag on unpause lets the next pause save again, so each pause writes the
		// value once.
		if(!gm.pause && isSaved){
			isSaved = false;
		}

		if(gm.pause && !isSaved){
			ProtectedPrefs.SetFloat("TorchLifeTime", lifetime);
			isSaved = true;
		}
	}

	void LateUpdate () {
		lifetime += Time.deltaTime;
		if(lifetime >= 100){
			lifetime = 0;
			ProtectedPrefs.SetInt("Torch", ProtectedPrefs.GetInt("Torch") - 1);
			animationManager.animationState = animationManager.TorchHide;
			// Deactivating runs OnDisable at once, which stores the reset lifetime of 0.
			this.gameObject.SetActive(false);
			inventoryManager.dHandlerUpdate();
		}
	}

	void OnDisable () {
		ProtectedPrefs.SetFloat("TorchLifeTime", lifetime);
		animationManager.animationState = animationManager.Idle;
	}
}
