/*
 * Runs a timed cooking station: a raw fish, potato, shark or meat item placed in cookSlot is taken
 * from the player's stock, swapped for a display object and cooked while progressUi fills. Update
 * drives the whole cycle each frame, choosing the food by the tag of cookSlot's first child, then,
 * once isCompleted is set, spawning or crediting the cooked result and resetting progress.
 * Progress and the chosen food are kept in ProtectedPrefs under keys ending in the station's world
 * position, so each station at a distinct position has its own saved state. These are written on
 * pause, quit, completion and collection, and Start reads them back to rebuild the display.
 */
using UnityEngine;
using UnityEngine.UI;

public class Cooking: MonoBehaviour
{

    //Variables Cooking
    public GameObject fish;
    public GameObject shark;
    public GameObject meat;
    public GameObject potato;
    public GameObject fireFx;
    public Transform cookSlot; 
    public Image progressUi;
    /// <summary>
    /// Cooking progress from 0 to 1, where 1 means done; it is saved under the CookState key.
    /// </summary>
    float progressValue;
    bool isCompleted;
    public GameObject fishSlot;
    public GameObject cookedFish;
	public GameObject potatoSlot;
	public GameObject cookedPotato;
	public GameObject sharkSlot;
	public GameObject cookedShark;
	public GameObject meatSlot;
	public GameObject cookedMeat;
    /// <summary>
    /// Display object spawned from one of the *Slot prefabs during a cook. Null while a raw item
    /// sits in the slot tells Update that stock for this cook has not yet been deducted.
    /// </summary>
    GameObject item; 
    /// <summary>
    /// Cooked object spawned into cookSlot, waiting for the player to collect it.
    /// </summary>
    GameObject newitem;
    Inventory inventoryManager;
    /// <summary>
    /// Food being cooked: 1 fish, 2 potato, 3 shark, 4 meat. 0 matches none of the branches.
    /// </summary>
    int currentId;
    GameMenu gm;
    /// <summary>
    /// Ensures progress is written only once per pause, not on every paused frame.
    /// </summary>
    bool isSaved;




	void Awake(){
		Debug.Log ("wq debug Cooking::Awake method executed...");
		// Both lookups run in Awake, so the references exist before Start and Update use them. If
		// there is no GameController object or UI-tagged object, these calls throw.
		inventoryManager = GameObject.Find ("GameController").GetComponent (typeof(Inventory)) as Inventory;
		//find the game menu component;
		gm = GameObject.FindGameObjectWithTag ("UI").GetComponent<GameMenu> ();
	}
	//Warming up---->
	void Start () {
        Debug.Log("wq debug Cooking::Start method executed..., ProtectedPrefs.GetInt(CurrentItem + base.transform.position)=" 
		          + ProtectedPrefs.GetInt("CurrentItem" + base.transform.position) + ", ProtectedPrefs.GetFloat(CookState + base.transform.position)=" 
		          + ProtectedPrefs.GetFloat("CookState" + base.transform.position));
		isSaved = false;

        // A missing or non-positive stored id falls back to 0, which selects no food.
        if (ProtectedPrefs.GetInt("CurrentItem" + base.transform.position) > 0)
        {
            currentId = ProtectedPrefs.GetInt("CurrentItem" + base.transform.position);
        }
        else
        {
            currentId = 0;
        }
        if (ProtectedPrefs.GetFloat("CookState" + base.transform.position) > 0)
        {
            // A stored value of exactly 1 is a finished cook. Only the food visual is shown, and
            // Update then spawns the cooked result.
            if (ProtectedPrefs.GetFloat("CookState" + base.transform.position) == 1)
            {
                cookSlot.GetComponent<Slot>().enabled = true;
                progressUi.fillAmount = 1;
                progressValue = 1;
                if (currentId == 1)
                {
					fish.SetActive(true);
				}
				else if (currentId == 2)
				{
					potato.SetActive(true);
				}
				else if (currentId == 3)
				{
					shark.SetActive(true);
				}
				else if (currentId == 4)
				{
					meat.SetActive(true);
				}
				isCompleted = true;
			}
			else
			{
				// A partial cook resumes from the saved fraction. For example, 0.5 restarts half
				// full and needs about ten more seconds.
				progressValue = ProtectedPrefs.GetFloat("CookState" + base.transform.position);
				progressUi.fillAmount = progressValue;
				isCompleted = false;
				if (progressValue > 0 && progressValue < 1)
				{
					if (currentId == 1)
					{
						item = Instantiate (fishSlot, Vector2.zero, Quaternion.identity);
					}
					else if (currentId == 2)
					{
						item = Instantiate (potatoSlot, Vector2.zero, Quaternion.identity);
					}
					else if (currentId == 3)
					{
						item = Instantiate (sharkSlot, Vector2.zero, Quaternion.identity);
					}
					else if (currentId == 4)
					{
						item = Instantiate (meatSlot, Vector2.zero, Quaternion.identity);
					}
					// Parenting the display object into cookSlot at local zero and unit scale
					// centres it in the slot. The Slot stays disabled until the cook completes.
					item.transform.SetParent (cookSlot);
					item.transform.localPosition = Vector3.zero;
					item.transform.localScale = Vector3.one;
                    cookSlot.GetComponent<Slot>().enabled = false;
				}
			}
			cookSlot.GetComponent<Slot>().SetBackgroundState(true);
		}
		else
		{
			// Nothing was in progress, so all four food visuals are hidden and progress starts
			// from zero.
			fish.SetActive (false);
			potato.SetActive (false);
			shark.SetActive (false);
			meat.SetActive (false);
			progressValue = 0;
		}
	}

    public void CleanSlot()
    {
        Debug.Log("wq debug Cooking::CleanSlot method executed..., this.cookSlot.childCount=" + this.cookSlot.childCount + ", tag=" + (this.cookSlot.childCount > 0 ? this.cookSlot.GetChild(0).transform.tag : string.Empty));
        // Deletes the stock key of the item in the slot only when its count has dropped to zero or
        // below. Positive counts are left as they are.
        if (this.cookSlot.childCount > 0 && this.cookSlot.GetChild(0).transform.tag == "FishOb")
        {
			if (ProtectedPrefs.GetInt("FishCatched") <= 0)
			{
				ProtectedPrefs.DeleteKey("FishCatched"); 
			}
		}
		else if (this.cookSlot.childCount > 0 && this.cookSlot.GetChild(0).transform.tag == "PotatoOb")
		{
			if (ProtectedPrefs.GetInt("Potato") <= 0)
			{
                ProtectedPrefs.DeleteKey("Potato"); 
			}
		}
		else if (this.cookSlot.childCount > 0 && this.cookSlot.GetChild(0).transform.tag == "SharkOb")
		{
			if (ProtectedPrefs.GetInt("SharkMeat") <= 0)
			{
                ProtectedPrefs.DeleteKey("SharkMeat"); 
			}
		}
		else if (this.cookSlot.childCount > 0 && this.cookSlot.GetChild(0).transform.tag == "MeatOb")
		{
			if (ProtectedPrefs.GetInt("AnimalMeat") <= 0)
			{
                ProtectedPrefs.DeleteKey("AnimalMeat"); 
			}
		}
	}

	void OnApplicationQuit()
	{
        ProtectedPrefs.SetFloat("CookState" + base.transform.position, progressValue); 
	}

	void OnApplicationPause(bool pauseStatus)
	{
        // Runs on both pause and resume, because pauseStatus is not checked, so progress is saved
        // in either direction.
        ProtectedPrefs.SetFloat("CookState" + base.transform.position, progressValue);
	}

	//<----Warming up
    //<---Gameupdate
    void Update() {
        // Saves progress on the first paused frame, then sets isSaved so later paused frames skip
        // the write. Unpausing clears the flag so the next pause saves again.
        if (gm.pause == false)
        { 
            if (isSaved == true){ 
                isSaved = false;
            }
        }else if (gm.pause == true){
            if (isSaved == false){
                ProtectedPrefs.SetFloat("CookState" + base.transform.position, progressValue);
				isSaved = true;
			}
			}
		// Each food branch runs only while cookSlot's first child carries that food's tag. On
		// later frames this child is the spawned display object, so progress advances only if
		// fishSlot carries the same tag.
		if (this.cookSlot.childCount > 0 && this.cookSlot.GetChild(0).transform.tag == "FishOb")
		{
			if (isCompleted == false)
			{
				// The cook finishes at 0.99 rather than exactly 1, which avoids waiting for float
				// accumulation to land on 1. The value is then snapped to 1 and saved so a reload
				// restores a finished cook.
				if(progressValue >= 0.99f)
				{
					progressValue = 1;
					Destroy(item);
                    ProtectedPrefs.SetFloat("CookState" + base.transform.position, 1f);
                    isCompleted = true;
                }else{
                    // A null item means a raw fish was just dropped in. One is deducted from stock
                    // here, once per cook.
                    if (item == null)
                    {
                        // With exactly one fish left, the key is deleted and item 27 is removed
                        // from the inventory. Otherwise the count drops by one, for example from 3
                        // to 2, and the new count is pushed to the items panel, or added as a new
                        // entry if the panel call returns false.
                        if (ProtectedPrefs.GetInt("FishCatched") == 1)
                        {
                            ProtectedPrefs.DeleteKey("FishCatched"); 
                            inventoryManager.RemoveItem(27);
                        }else{
                            ProtectedPrefs.SetInt("FishCatched", (ProtectedPrefs.GetInt("FishCatched") - 1));
							if (!inventoryManager.AddNewToItemsPanel(27, ProtectedPrefs.GetInt("FishCatched")))
							{
								inventoryManager.AddNewItemInInventory(27, ProtectedPrefs.GetInt("FishCatched"));
							}
						}
						// Destroy is deferred to the end of the frame, so the dropped object still
						// counts as a child for the rest of this Update.
						Destroy(this.cookSlot.GetChild(0).gameObject);
						item = Instantiate(fishSlot, Vector2.zero, Quaternion.identity);
						item.transform.SetParent(cookSlot);
						item.transform.localPosition = Vector3.zero;
						item.transform.localScale = Vector3.one;
                        cookSlot.GetComponent<Slot>().enabled = false;
                        // The food id is stored so that a reload in mid-cook can rebuild the right
                        // display object.
                        ProtectedPrefs.SetInt("CurrentItem" + base.transform.position, 1); 
                        currentId = 1;
                        inventoryManager.dHandlerUpdate();
					}	progressValue += (Time.deltaTime / 20);
					progressUi.fillAmount = progressValue;
				}
				// The fire and food visuals are switched on once, on the first frame they are
				// found off.
				if (fireFx.activeSelf == false)
				{
					fireFx.SetActive (true);
					fish.SetActive (true);
				}
			}
		}
		else if (this.cookSlot.childCount > 0 && this.cookSlot.GetChild(0).transform.tag == "PotatoOb")
		{
			// Same sequence as the fish branch, using the Potato stock key, inventory id 8 and
			// currentId 2.
			if (isCompleted == false)
			{
				if(progressValue >= 0.99f)
				{
					progressValue = 1;
					Destroy(item);
                    ProtectedPrefs.SetFloat("CookState" + base.transform.position, 1);
                    isCompleted = true;
				}else{
                    if (item == null)
                    {
                        if (ProtectedPrefs.GetInt("Potato") == 1)
                        {
                            ProtectedPrefs.DeleteKey("Potato"); 
                            inventoryManager.RemoveItem(8);
                        }
                        else{
                            ProtectedPrefs.SetInt("Potato", (ProtectedPrefs.GetInt("Potato") - 1));
							if (!inventoryManager.AddNewToItemsPanel(8, ProtectedPrefs.GetInt("Potato")))
							{
								inventoryManager.AddNewItemInInventory(8, ProtectedPrefs.GetInt("Potato"));
							}
						}
						Destroy(this.cookSlot.GetChild(0).gameObject);
						item = Instantiate(potatoSlot, Vector2.zero, Quaternion.identity);
						item.transform.SetParent(cookSlot);
						item.transform.localPosition = Vector3.zero;
						item.transform.localScale = Vector3.one;
                        cookSlot.GetComponent<Slot>().enabled = false;
                        ProtectedPrefs.SetInt("CurrentItem" + base.transform.position, 2); 
                        currentId = 2;
                        inventoryManager.dHandlerUpdate();
					}	progressValue += Time.deltaTime / 20;
					progressUi.fillAmount = progressValue;
				}
				if (fireFx.activeSelf == false)
				{
					fireFx.SetActive (true);
					potato.SetActive (true);
				}
			}
		}
		else if (this.cookSlot.childCount > 0 && this.cookSlot.GetChild(0).transform.tag == "SharkOb")
		{
			// Same sequence as the fish branch, using the SharkMeat stock key, inventory id 30 and
			// currentId 3.
			if (isCompleted == false)
			{
				if(progressValue >= 0.99f)
				{
					progressValue = 1;
					Destroy(item);
                    ProtectedPrefs.SetFloat("CookState" + base.transform.position, 1);
                    isCompleted = true;
				}else{
                    if (item == null)
                    {
                        if (ProtectedPrefs.GetInt("SharkMeat") == 1)
                        {
                            ProtectedPrefs.DeleteKey("SharkMeat"); 
                            inventoryManager.RemoveItem(30);
                        }
                        else{
                            ProtectedPrefs.SetInt("SharkMeat", (ProtectedPrefs.GetInt("SharkMeat") - 1));
							if (!inventoryManager.AddNewToItemsPanel(30, ProtectedPrefs.GetInt("SharkMeat")))
							{
								inventoryManager.AddNewItemInInventory(30, ProtectedPrefs.GetInt("SharkMeat"));
							}
						}
						Destroy(this.cookSlot.GetChild(0).gameObject);
						item = Instantiate(sharkSlot, Vector2.zero, Quaternion.identity);
						item.transform.SetParent(cookSlot);
						item.transform.localPosition = Vector3.zero;
						item.transform.localScale = Vector3.one;
                        cookSlot.GetComponent<Slot>().enabled = false;
                        ProtectedPrefs.SetInt("CurrentItem" + base.transform.position, 3); 
                        currentId = 3;
                        inventoryManager.dHandlerUpdate();
					}	progressValue += Time.deltaTime / 20;
					progressUi.fillAmount = progressValue;
				}
				if (fireFx.activeSelf == false)
				{
					fireFx.SetActive (true);
					shark.SetActive (true);
				}
			}
		}
		else if (this.cookSlot.childCount > 0 && this.cookSlot.GetChild(0).transform.tag == "MeatOb")
		{
			// Same sequence as the fish branch, using the AnimalMeat stock key, inventory id 72
			// and currentId 4.
			if (isCompleted == false)
			{
				if(progressValue >= 0.99f)
				{
					progressValue = 1;
					Destroy(item);
                    ProtectedPrefs.SetFloat("CookState" + base.transform.position, 1);
                    isCompleted = true;
				}else{
                    if (item == null)
                    {
                        if (ProtectedPrefs.GetInt("AnimalMeat") == 1)
                        {
                            ProtectedPrefs.DeleteKey("AnimalMeat"); 
                            inventoryManager.RemoveItem(72);
                        }
                        else{
                            ProtectedPrefs.SetInt("AnimalMeat", (ProtectedPrefs.GetInt("AnimalMeat") - 1));
							if (!inventoryManager.AddNewToItemsPanel(72, ProtectedPrefs.GetInt("AnimalMeat")))
							{
								inventoryManager.AddNewItemInInventory(72, ProtectedPrefs.GetInt("AnimalMeat"));
							}
						}
						Destroy(this.cookSlot.GetChild(0).gameObject);
						item = Instantiate(meatSlot, Vector2.zero, Quaternion.identity);
						item.transform.SetParent(cookSlot);
						item.transform.localPosition = Vector3.zero;
						item.transform.localScale = Vector3.one;
                        cookSlot.GetComponent<Slot>().enabled = false;
                        ProtectedPrefs.SetInt("CurrentItem" + base.transform.position, 4);
                        currentId = 4;
                        inventoryManager.dHandlerUpdate();
					}	progressValue += Time.deltaTime / 20;
					progressUi.fillAmount = progressValue;
				}
				if (fireFx.activeSelf == false)
				{
					fireFx.SetActive (true);
					meat.SetActive (true);
				}
			}
		}
		// The cooked result is handled only while cookSlot's parent object is active. When it is
		// inactive, only the fire shut-off further down runs.
		if (isCompleted == true && cookSlot.transform.parent.gameObject.activeSelf) {
            if (isCompleted == true && fireFx.activeSelf == true)
            {
				fireFx.SetActive (false);
				cookSlot.GetComponent<Slot>().enabled = true;
				cookSlot.GetComponent<Slot>().SetBackgroundState(true);
			}
			// A cooked object is spawned only when the player holds none of that cooked food. Its
			// first child is hidden until collection. If the count is already positive, no object
			// is spawned.
			if (newitem == null) {
				if (currentId == 1) {
					if (ProtectedPrefs.GetInt("Fish") <= 0) {
						newitem = Instantiate (cookedFish, Vector2.zero, Quaternion.identity);
						newitem.transform.GetChild (0).gameObject.SetActive (false);
						newitem.transform.SetParent (cookSlot);
						newitem.transform.localPosition = Vector3.zero;
						newitem.transform.localScale = Vector3.one;
					}
				} else if (currentId == 2) {
					if (ProtectedPrefs.GetInt("PotatoCooked") <= 0) {
						newitem = Instantiate (cookedPotato, Vector2.zero, Quaternion.identity);
						newitem.transform.GetChild (0).gameObject.SetActive (false);
						newitem.transform.SetParent (cookSlot);
						newitem.transform.localPosition = Vector3.zero;
						newitem.transform.localScale = Vector3.one;
					}
				} else if (currentId == 3) {
					if (ProtectedPrefs.GetInt("SharkCooked") <= 0) {
						newitem = Instantiate (cookedShark, Vector2.zero, Quaternion.identity);
						newitem.transform.GetChild (0).gameObject.SetActive (false);
						newitem.transform.SetParent (cookSlot);
						newitem.transform.localPosition = Vector3.zero;
						newitem.transform.localScale = Vector3.one;
					}
				} else if (currentId == 4) {
					if (ProtectedPrefs.GetInt("AnimalMeatCooked") <= 0) {
						newitem = Instantiate (cookedMeat, Vector2.zero, Quaternion.identity);
						newitem.transform.GetChild (0).gameObject.SetActive (false);
						newitem.transform.SetParent (cookSlot);
						newitem.transform.localPosition = Vector3.zero;
						newitem.transform.localScale = Vector3.one;
					}
				}
			}
			// Collection is detected when the slot is empty or holds one of the four named raw
			// clones. In that case the cooked food is credited and the station resets.
			if (cookSlot.childCount == 0 || cookSlot.GetChild (0).gameObject.name == "FishCatched(Clone)" 
				|| cookSlot.GetChild (0).gameObject.name == "Potato(Clone)" || cookSlot.GetChild (0).gameObject.name == "SharkMeat(Clone)" || cookSlot.GetChild (0).gameObject.name == "AnimalMeat(Clone)") {
				if (currentId == 1) {
					if (ProtectedPrefs.GetInt("Fish") <= 0) {
						// The first cooked unit sets the count to 1, reveals the hidden child and
						// registers the object's DragHandler in the inventory at index 28.
						// Clearing newitem lets the next cook spawn a fresh one. Without a spawned
						// newitem, this path would throw.
						ProtectedPrefs.SetInt ("Fish", 1);
						newitem.transform.GetChild (0).gameObject.SetActive (true);
						inventoryManager.dHandler [28] = newitem.gameObject.GetComponent<DragHandler> ();
						newitem = null;
					} else {
						// If cooked fish is already held, the count is simply raised by one, for
						// example from 2 to 3.
						ProtectedPrefs.SetInt ("Fish", (ProtectedPrefs.GetInt ("Fish") + 1));
					}
					fish.SetActive (false);
				} else if (currentId == 2) {
					if (ProtectedPrefs.GetInt("PotatoCooked") <= 0) {
						ProtectedPrefs.SetInt ("PotatoCooked", 1);
						newitem.transform.GetChild (0).gameObject.SetActive (true);
						inventoryManager.dHandler [29] = newitem.gameObject.GetComponent<DragHandler> ();
						newitem = null;
					} else {
						ProtectedPrefs.SetInt ("PotatoCooked", (ProtectedPrefs.GetInt ("PotatoCooked") + 1));
					}
					potato.SetActive (false);
				} else if (currentId == 3) {
					if (ProtectedPrefs.GetInt("SharkCooked") <= 0) {
						ProtectedPrefs.SetInt ("SharkCooked", 1);
						newitem.transform.GetChild (0).gameObject.SetActive (true);
						inventoryManager.dHandler [31] = newitem.gameObject.GetComponent<DragHandler> ();
						newitem = null;
					} else {
						ProtectedPrefs.SetInt ("SharkCooked", (ProtectedPrefs.GetInt ("SharkCooked") + 1));
					}
					shark.SetActive (false);
				} else if (currentId == 4) {
					if (ProtectedPrefs.GetInt("AnimalMeatCooked") <= 0) {
						ProtectedPrefs.SetInt ("AnimalMeatCooked", 1);
						newitem.transform.GetChild (0).gameObject.SetActive (true);
						inventoryManager.dHandler [73] = newitem.gameObject.GetComponent<DragHandler> ();
						newitem = null;
					} else {
						ProtectedPrefs.SetInt ("AnimalMeatCooked", (ProtectedPrefs.GetInt ("AnimalMeatCooked") + 1));
					}
					meat.SetActive (false);
				}
				// The reset is saved as 0, so a reload starts the station empty. currentId is kept
				// until the next cook overwrites it.
				progressValue = 0;
                ProtectedPrefs.SetFloat("CookState" + base.transform.position, 0);
                isCompleted = false;
                inventoryManager.dHandlerUpdate();
            }
        }
        // Turns the fire off and re-enables the Slot after completion even while cookSlot's parent
        // is inactive, where the block above does not run.
        if (isCompleted == true && fireFx.activeSelf == true)
        {
            fireFx.SetActive(false);
            cookSlot.GetComponent<Slot>().enabled = true;
            cookSlot.GetComponent<Slot>().SetBackgroundState(true);
        }
    }

}
