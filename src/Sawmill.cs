/*
 * Turns one big-wood log placed in the slot into eight wood over about twenty seconds. Progress
 * runs from 0 to 1 and is stored under "Sawmill" plus the position, so each sawmill keeps its own
 * value. It is saved on app quit, on app pause, once per game-menu pause, and on completion.
 * Update runs the cycle: a "SawOb" item in the slot uses up one BigWood, is swapped for a locked
 * placeholder, and progress grows. At 1 the desks appear, and once the slot's UI is shown and the
 * slot is empty or holds a BigWood clone, eight Wood are granted and progress resets. Start
 * rebuilds the visuals from the stored value.
 */
using UnityEngine;

public class Sawmill : MonoBehaviour {

	public GameObject log, desks;
	public Transform logSlot;
	public UnityEngine.UI.Image progressUi;
	/// <summary>
	/// 0..1; exactly 1 means boards are ready and waiting to be collected.
	/// </summary>
	private float progressValue;
	private bool isCompleted;
	public GameObject logSlotUI, deskUI;
	private GameObject item, newitem;

	private Inventory inventoryManager;
	private GameMenu gm;
	/// <summary>
	/// Makes the game-menu pause write progress only once per pause; it is cleared when the menu
	/// unpauses.
	/// </summary>
	private bool isSaved;

	private Animation anim;

	void Awake () {
		Debug.Log ("wq debug Sawmill::Awake method executed...");
		inventoryManager = (Inventory)GameObject.Find ("GameController").GetComponent (typeof (Inventory));
		gm = GameObject.FindGameObjectWithTag ("UI").GetComponent<GameMenu> ();

		anim = transform.GetChild (0).GetComponent<Animation> ();
	}

	void Start () {
		Debug.Log ("wq debug Sawmill::Start method executed...");
		isSaved = false;
		// A stored 1 restores the finished state, a value between 0 and 1 restores a half-cut log,
		// and 0 or a missing key starts idle.
		if (ProtectedPrefs.GetFloat ("Sawmill" + transform.position) > 0.0f) {
			Debug.Log ("wq debug Sawmill::Start method executed...111111");
			if (ProtectedPrefs.GetFloat ("Sawmill" + transform.position) == 1.0f) {
				Debug.Log ("wq debug Sawmill::Start method executed...222222");
				logSlot.GetComponent<Slot> ().enabled = true;
				progressUi.fillAmount = 1.0f;
				progressValue = 1.0f;
				desks.SetActive (true);
				isCompleted = true;
			} else {
				Debug.Log ("wq debug Sawmill::Start method executed...333333");
				progressValue = ProtectedPrefs.GetFloat ("Sawmill" + transform.position);
				progressUi.fillAmount = progressValue;
				isCompleted = false;
				// Recreates the placeholder and disables the slot so the half-cut log can't be
				// dragged out.
				if (progressValue > 0.0f && progressValue < 1.0f) {
					item = Instantiate (logSlotUI, Vector2.zero, Quaternion.identity);
					item.transform.parent = logSlot;
					item.transform.localPosition = Vector3.zero;
					item.transform.localScale = Vector3.one;
					logSlot.GetComponent<Slot> ().enabled = false;
					desks.SetActive (false);
				}
			}
			logSlot.GetComponent<Slot> ().SetBackgroundState(true);
		} else {
			Debug.Log ("wq debug Sawmill::Start method executed...444444");
			desks.SetActive (false);
			progressValue = 0.0f;
		}
	}

	/// <summary>
	/// While a SawOb item is in the slot, deletes the Wood and BigWood keys whose counts are zero
	/// or below.
	/// </summary>
	public void CleanSlot () {
		if (logSlot.childCount > 0 && logSlot.GetChild (0).transform.tag == "SawOb") {
			if (ProtectedPrefs.GetInt ("Wood") <= 0)
			ProtectedPrefs.DeleteKey ("Wood");
			if (ProtectedPrefs.GetInt ("BigWood") <= 0)
			ProtectedPrefs.DeleteKey ("BigWood");
		}
	}

	void OnApplicationQuit () {
		ProtectedPrefs.SetFloat ("Sawmill" + transform.position, progressValue);
	}

	void OnApplicationPause(bool pauseStatus) {
		ProtectedPrefs.SetFloat ("Sawmill" + transform.position, progressValue);
	}

	void Update () {
		if (!gm.pause && isSaved) {
			isSaved = false;
		}
		if (gm.pause && !isSaved) {
			ProtectedPrefs.SetFloat ("Sawmill" + transform.position, progressValue);
			isSaved = true;
		}
				
		if (logSlot.childCount > 0 && logSlot.GetChild (0).transform.tag == "SawOb" && !isCompleted) {
			// Values at or above 0.99 snap to exactly 1 and are written at once, so a restart
			// restores the finished state.
			if (progressValue >= 0.99f) {
				progressValue = 1.0f;
				Destroy (item);
				ProtectedPrefs.SetFloat ("Sawmill" + transform.position, 1.0f);
				isCompleted = true;
			} else {
				// A null item means this cycle's log hasn't been used up yet, which is true on the
				// first frame after placement.
				if (item == null) {
					// The last big wood deletes its key and removes inventory item 4; otherwise
					// the count drops by one and the item-4 entry is refreshed, falling back to a
					// new inventory entry when the items panel doesn't take it.
					if (ProtectedPrefs.GetInt ("BigWood") == 1) {
						ProtectedPrefs.DeleteKey ("BigWood");
						inventoryManager.RemoveItem (4);
					} else {
						ProtectedPrefs.SetInt ("BigWood", ProtectedPrefs.GetInt ("BigWood") - 1);
						if (!inventoryManager.AddNewToItemsPanel (4, ProtectedPrefs.GetInt ("BigWood")))
						inventoryManager.AddNewItemInInventory (4, ProtectedPrefs.GetInt ("BigWood"));
					}
					Destroy (logSlot.GetChild (0).gameObject);
					item = Instantiate (logSlotUI, Vector2.zero, Quaternion.identity);
					item.transform.parent = logSlot;
					item.transform.localPosition = Vector3.zero;
					item.transform.localScale = Vector3.one;
					logSlot.GetComponent<Slot> ().enabled = false;
					inventoryManager.dHandlerUpdate ();
				}
				// Adding deltaTime / 20 takes about 20 seconds to go from 0 to 0.99, e.g. about
				// 0.00083 per frame at 60 fps.
				progressValue += Time.deltaTime / 20.0f;
				progressUi.fillAmount = progressValue;
			}
						
			// Switches from desks to the sawing log and starts the animation once per cycle.
			if (!log.activeSelf) {
				desks.SetActive (false);
				log.SetActive (true);
				anim.Play();
			}
		}
				
		// Collection runs only while the slot's parent UI is active.
		if (isCompleted && logSlot.transform.parent.gameObject.activeSelf) {
			if (isCompleted && log.activeSelf) {
				log.SetActive (false);
				desks.SetActive (true);
				anim.Stop();
				logSlot.GetComponent<Slot> ().enabled = true;
				logSlot.GetComponent<Slot> ().SetBackgroundState(true);
			}
						
			// With no wood in stock, a desk UI with its first child hidden is placed in the slot
			// to become the new inventory entry.
			if (newitem == null && ProtectedPrefs.GetInt ("Wood") <= 0) {
				newitem = Instantiate (deskUI, Vector3.zero, Quaternion.identity);
				newitem.transform.GetChild (0).gameObject.SetActive (false);
				newitem.transform.parent = logSlot;
				newitem.transform.localPosition = Vector3.zero;
				newitem.transform.localScale = Vector3.one;
			}
			// When the first wood is granted, the desk icon is revealed and registered as drag
			// handler 3; later grants just add 8 to the count.
			if (logSlot.childCount == 0 || logSlot.GetChild (0).gameObject.name == "BigWood(Clone)") {
				if (ProtectedPrefs.GetInt ("Wood") <= 0) {
					ProtectedPrefs.SetInt ("Wood", 8);
					newitem.transform.GetChild (0).gameObject.SetActive (true);
					inventoryManager.dHandler [3] = newitem.gameObject.GetComponent<DragHandler> ();
					newitem = null;
				} else {
					ProtectedPrefs.SetInt ("Wood", ProtectedPrefs.GetInt ("Wood") + 8);
				}
				MessageArray.message.Add ("+8 " + Localization.GetText("Wood"));
				desks.SetActive (false);
				progressValue = 0.0f;
				ProtectedPrefs.SetFloat ("Sawmill" + transform.position, 0.0f);
				isCompleted = false;

				inventoryManager.dHandlerUpdate();
			}
		}
				
		// Repeats the switch from log to desks even while the slot UI is hidden, so the visuals
		// update without the menu open.
		if (isCompleted && log.activeSelf) {
			log.SetActive (false);
			desks.SetActive (true);
			anim.Stop();
			logSlot.GetComponent<Slot> ().enabled = true;
			logSlot.GetComponent<Slot> ().SetBackgroundState(true);
		}
	}

}
