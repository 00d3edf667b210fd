/*
 * Runs a timed water filter on one Slot, following the same cycle as the stove. An object tagged
 * WaterOb in waterSlot is replaced by a placeholder sea-water object, one unit of the saved
 * WaterSea count is used, and progressValue fills the bar over about 20 seconds. On completion a
 * clean-water object is placed in the slot, or the saved WaterClear count is raised, and the
 * filter resets. Bob is shown while a batch runs or waits, and progress is saved per position
 * under WaterFilt keys.
 */
using UnityEngine;
using UnityEngine.UI;

public class WaterFilter : MonoBehaviour
{
    public GameObject bob;
    public GameObject fireFx;
    public Transform waterSlot;
    public Image progressUi;
    float progressValue;
    bool isCompleted;
    public GameObject seaWater;
    public GameObject cleanWater;
    GameObject item;
    GameObject newitem;
    Inventory inventoryManager;
    GameMenu gm;    
    /// <summary>
    /// Set once a pause has been saved and cleared on resume, so the save runs once per pause.
    /// </summary>
    bool isSaved;
    void Awake() {
        Debug.Log("elrorel debug WaterFilter::Awake method executed...");
        inventoryManager = (Inventory)GameObject.Find("GameController").
            GetComponent(typeof(Inventory));
        gm = GameObject.FindGameObjectWithTag("UI").GetComponent<GameMenu>();
    }
    void Start(){
        Debug.Log("elrorel debug WaterFilter::Start method executed...");
        isSaved = false;
        // Zero or less means idle and hides bob, exactly 1 means finished, and a value between
        // resumes the batch with a new placeholder.
        if(ProtectedPrefs.GetFloat("WaterFilt" + transform.position) > 0){
            Debug.Log("elrorel debug WaterFilter::Start method executed...11111");
            if(ProtectedPrefs.GetFloat("WaterFilt" + transform.position) == 1)
            {
                Debug.Log("elrorel debug WaterFilter::Start method executed...22222");
                waterSlot.GetComponent<Slot>().enabled = true;
                progressUi.fillAmount = 1;
                progressValue = 1;
                bob.SetActive (true);
                isCompleted = true;
            }else
            {
                Debug.Log("elrorel debug WaterFilter::Start method executed...33333");
                progressValue = ProtectedPrefs.GetFloat("WaterFilt" + transform.position);
                progressUi.fillAmount = progressValue;
                isCompleted = false;
                if(progressValue > 0 && progressValue < 1)
                {
					item = Instantiate(seaWater, Vector2.zero, Quaternion.identity);
                    item.transform.SetParent(waterSlot);
                    item.transform.localPosition = Vector3.zero;
					item.transform.localScale = Vector3.one;
					waterSlot.GetComponent<Slot>().enabled = false;
                    bob.SetActive (true);
                }
            }
			waterSlot.GetComponent<Slot>().SetBackgroundState (true);
        }else
        {
            Debug.Log("elrorel debug WaterFilter::Start method executed...44444");
            bob.SetActive (false);
            progressValue = 0;
        }
	}
    /// <summary>
    /// Deletes the WaterSea and WaterBob keys when their counts are zero or less, but only while
    /// the slot holds a WaterOb object.
    /// </summary>
    public void CleanSlot()
    {
        if (waterSlot.childCount > 0 && waterSlot.GetChild(0).transform.tag == "WaterOb")
        {
            if (ProtectedPrefs.GetInt("WaterSea") <= 0)
            {
                ProtectedPrefs.DeleteKey("WaterSea");
            }
            if (ProtectedPrefs.GetInt("WaterBob") <= 0)
            {
                ProtectedPrefs.DeleteKey("WaterBob");
            }
        }
    }
    void OnApplicationQuit() {
        ProtectedPrefs.SetFloat("WaterFilt" + transform.position, progressValue);
    }
 
    void OnApplicationPause(bool pauseStatus) {
        ProtectedPrefs.SetFloat("WaterFilt" + transform.position, progressValue);
    }
	void Update()
	{
        if (!gm.pause && isSaved)
        {
            isSaved = false;
        }
        if (gm.pause && !isSaved)
        {
            ProtectedPrefs.SetFloat("WaterFilt" + transform.position, progressValue);
            isSaved = true;
        }
        // if water slot has an item
        if (waterSlot.childCount > 0 && waterSlot.GetChild(0).transform.tag == "WaterOb" && !isCompleted)
		{
			// Snapping to exactly 1 lets the == 1 check in Start restore the finished state after
			// a restart.
			if(progressValue >= 0.99f)
			{
				progressValue = 1f;
				Destroy(item);
                ProtectedPrefs.SetFloat("WaterFilt" + transform.position, 1);
                isCompleted = true;                
			}else
			{
                // A null item marks the first frame of a batch, the only time a WaterSea unit is
                // used.
                if (item == null)
                {
                    // Using the last unit deletes the key and removes item 25. Otherwise the count
                    // drops by one, and the items panel stack, or failing that the inventory,
                    // shows the new count.
                    if(ProtectedPrefs.GetInt("WaterSea") == 1){
                        ProtectedPrefs.DeleteKey("WaterSea");
                        inventoryManager.RemoveItem(25);
					}else{
                        ProtectedPrefs.SetInt("WaterSea", ProtectedPrefs.GetInt("WaterSea") - 1);
                        if(!inventoryManager.AddNewToItemsPanel(25, ProtectedPrefs.GetInt("WaterSea"))){
                            inventoryManager.AddNewItemInInventory
                                (25, ProtectedPrefs.GetInt("WaterSea"));
                        }
					}
                    Destroy(waterSlot.GetChild(0).gameObject);
                    item = Instantiate(seaWater, Vector2.zero, Quaternion.identity);

				    item.transform.SetParent(waterSlot);
                    item.transform.localPosition = Vector3.zero;
				    item.transform.localScale = Vector3.one;
				    waterSlot.GetComponent<Slot>().enabled = false;
                    inventoryManager.dHandlerUpdate();
                }
                // At 60 frames per second each frame adds about 0.00083, so 0.99 is reached after
                // about 19.8 seconds.
                progressValue += Time.deltaTime / 20f; // PROGRESS SPEED
                progressUi.fillAmount = progressValue;
			}
            if (!fireFx.activeSelf)
            {
                fireFx.SetActive(true);
                bob.SetActive(true);
            }
		}
		// Collection only runs while the slot's parent panel is active.
		if(isCompleted && waterSlot.transform.parent.gameObject.activeSelf){
			if(isCompleted && fireFx.activeSelf){
				fireFx.SetActive(false);
				waterSlot.GetComponent<Slot>().enabled = true;
				waterSlot.GetComponent<Slot>().SetBackgroundState (true);
			}
            // The clean-water object starts with its first child hidden and is made only if the
            // saved WaterClear count is zero or less.
            if (newitem == null && ProtectedPrefs.GetInt("WaterClear") <= 0)
            {
                newitem = Instantiate(cleanWater, Vector3.zero, Quaternion.identity);
                newitem.transform.GetChild(0).gameObject.SetActive(false);
				
				newitem.transform.SetParent(waterSlot);
				newitem.transform.localPosition = Vector3.zero;
				newitem.transform.localScale = Vector3.one;
            }
			// Because Destroy is deferred, the sea-water placeholder is still the first child on
			// the frame filtering ends. A WaterSea(Clone) name therefore credits the result at
			// once.
			if(waterSlot.childCount == 0 ||
			waterSlot.GetChild(0).gameObject.name == "WaterSea(Clone)"){
                if(ProtectedPrefs.GetInt("WaterClear") <= 0){
                    ProtectedPrefs.SetInt("WaterClear", 1);
                    newitem.transform.GetChild(0).gameObject.SetActive(true);
                    // Index 26 gets the new object's DragHandler, and clearing newitem leaves the
                    // object in the slot.
                    inventoryManager.dHandler[26] = newitem.gameObject.GetComponent<DragHandler> ();     
                    newitem = null;
                }else{
                    ProtectedPrefs.SetInt("WaterClear", ProtectedPrefs.GetInt("WaterClear") + 1);
                }
                bob.SetActive (false);
                progressValue = 0;
                ProtectedPrefs.SetFloat("WaterFilt" + transform.position, 0);
    			isCompleted = false;
                inventoryManager.dHandlerUpdate();
			}
		}

		// Turns the fire off for a batch that finished while the panel was hidden.
		if(isCompleted && fireFx.activeSelf){
			fireFx.SetActive(false);
			waterSlot.GetComponent<Slot>().enabled = true;
			waterSlot.GetComponent<Slot>().SetBackgroundState (true);
		}
	}
}
