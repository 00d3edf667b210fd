/*
 * Grants the resource amounts set on this object once, when it is created, and then removes the
 * object. Start adds each positive amount to its saved count, creates a new inventory entry only
 * when that count was zero, and queues a "+N name" message. It then refreshes the inventory and
 * destroys the object, so the grant cannot repeat.
 */
using UnityEngine;

public class DestroyCraft : MonoBehaviour 
{
	/// <summary>
	/// The five amounts are set per instance; a value of zero or less skips that resource entirely.
	/// </summary>
	public int leaves;
	public int scrap;
	public int log;
	public int ropes;
	public int wood;
	Inventory inventoryManager;

	void Awake()
	{
		Debug.Log ("wq debug DestroyCraft::Awake method executed...");
		// Awake runs before Start, so inventoryManager is ready when Start uses it; this needs a
		// scene object named GameController that carries an Inventory component.
		inventoryManager = (Inventory)GameObject.Find ("GameController").GetComponent (typeof(Inventory));
	}

	void Start()
	{
		Debug.Log ("wq debug DestroyCraft::Start method executed..., this.leaves=" + this.leaves + ", ProtectedPrefs.GetInt(Leaves)=" + ProtectedPrefs.GetInt ("Leaves")
			+ ", this.scrap=" + this.scrap + ", ProtectedPrefs.GetInt(Metal)=" + ProtectedPrefs.GetInt ("Metal")
			+ ", this.log=" + this.log + ", ProtectedPrefs.GetInt(BigWood)=" + ProtectedPrefs.GetInt ("BigWood")
			+ ", this.ropes=" + this.ropes + ", ProtectedPrefs.GetInt(Ropes)=" + ProtectedPrefs.GetInt ("Ropes")
			+ ", this.wood=" + this.wood + ", ProtectedPrefs.GetInt(Wood)=" + ProtectedPrefs.GetInt ("Wood"));
		if (leaves > 0) {
			// A positive saved count only grows, while a zero or missing count is set and also
			// creates an inventory entry. For example, saved Leaves 3 and leaves 2 gives 5 with no
			// new entry, but saved 0 gives 2 and AddNewItemInInventory(5, 2).
			if (ProtectedPrefs.GetInt ("Leaves") > 0) {
				ProtectedPrefs.SetInt ("Leaves", ProtectedPrefs.GetInt ("Leaves") + leaves);
			} else {
				ProtectedPrefs.SetInt ("Leaves", leaves);
				inventoryManager.AddNewItemInInventory (5, leaves);
			}
			MessageArray.message.Add ("+" + leaves + " " + Localization.GetText ("Leaves"));
		}

		if (scrap > 0) {
			// The same grant pattern repeats for each resource below, each with its own pref key,
			// item id and message text.
			if (ProtectedPrefs.GetInt ("Metal") > 0) {
				ProtectedPrefs.SetInt ("Metal", ProtectedPrefs.GetInt ("Metal") + scrap);
			} else {
				ProtectedPrefs.SetInt ("Metal", scrap);
				inventoryManager.AddNewItemInInventory (7, scrap);
			}
			MessageArray.message.Add ("+" + scrap + " " + Localization.GetText ("Scrap"));
		}

		if (log > 0) {
			if (ProtectedPrefs.GetInt ("BigWood") > 0) {
				ProtectedPrefs.SetInt ("BigWood", ProtectedPrefs.GetInt ("BigWood") + log);
			} else {
				ProtectedPrefs.SetInt ("BigWood", log);
				inventoryManager.AddNewItemInInventory (4, log);
			}
			MessageArray.message.Add ("+" + log + " " + Localization.GetText ("Log"));
		}

		if (ropes > 0) {
			if (ProtectedPrefs.GetInt ("Ropes") > 0) {
				ProtectedPrefs.SetInt ("Ropes", ProtectedPrefs.GetInt ("Ropes") + ropes);
			} else {
				ProtectedPrefs.SetInt ("Ropes", ropes);
				inventoryManager.AddNewItemInInventory (9, ropes);
			}
			MessageArray.message.Add ("+" + ropes + " " + Localization.GetText ("ROPE"));
		}

		if (wood > 0) {
			if (ProtectedPrefs.GetInt ("Wood") > 0) {
				ProtectedPrefs.SetInt ("Wood", ProtectedPrefs.GetInt ("Wood") + wood);
			} else {
				ProtectedPrefs.SetInt ("Wood", wood);
				inventoryManager.AddNewItemInInventory (3, wood);
			}
			MessageArray.message.Add ("+" + wood + " " + Localization.GetText ("Wood"));
		}

		// The inventory is refreshed once after all five grants, and then the object is destroyed
		// so the grant happens only once.
		inventoryManager.dHandlerUpdate ();
		Object.Destroy (gameObject);
	}

}
