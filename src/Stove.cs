/*
 * Runs a timed cooking station on one Slot. An object tagged StoveOb dropped into Stoveslot is
 * replaced by a placeholder meal, one unit of the saved Meal count is used, and progressValue
 * fills the bar over about 20 seconds. On completion a Bread object is placed in the slot, or the
 * saved Bread count is raised, and the stove resets. Progress is saved under a key built from this
 * object's position, so each stove keeps its own value.
 */
using UnityEngine;
using UnityEngine.UI;

public class Stove : MonoBehaviour
{
    public Transform Stoveslot;
    public Image progressUi;
    float progressValue;
    bool isCompleted;
    public GameObject fireFx;
    public GameObject meal;
    public GameObject Bread;
    GameObject item;
    GameObject newitem;
    Inventory inventoryManager;

    GameMenu gm;
    /// <summary>
    /// Latch so the pause save runs once per pause, not on every paused frame.
    /// </summary>
    bool isSaved;

    void Awake() {
        Debug.Log("elrorel debug Stove::Awake method executed...");
        inventoryManager = (Inventory)GameObject.Find("GameController").
            GetComponent(typeof(Inventory));
        gm = GameObject.FindGameObjectWithTag("UI").GetComponent<GameMenu>();    
    }
    void Start(){
        Debug.Log("elrorel debug Stove::Start method executed...");
        isSaved = false;
        // A stored value of zero or less means idle, exactly 1 means finished, and anything
        // between resumes an unfinished batch.
        if(ProtectedPrefs.GetFloat("Stoves" + transform.position) > 0){
            if(ProtectedPrefs.GetFloat("Stoves" + transform.position) == 1)
            {
                Stoveslot.GetComponent<Slot>().enabled = true;
                progressUi.fillAmount = 1;
                progressValue = 1;
                isCompleted = true;
            }else
            {
                progressValue = ProtectedPrefs.GetFloat("Stoves" + transform.position);
                progressUi.fillAmount = progressValue;
                isCompleted = false;
                if(progressValue > 0 && progressValue < 1)
                {
                    // Rebuilding the placeholder makes item non-null, so Update resumes the batch
                    // without using another Meal unit.
                    item = Instantiate(meal, Vector2.zero, Quaternion.identity);
                    item.transform.parent = Stoveslot;
                    item.transform.localPosition = Vector3.zero;
                    item.transform.localScale = Vector3.one;
                    Stoveslot.GetComponent<Slot>().enabled = false;
                }
            }
            Stoveslot.GetComponent<Slot>().SetBackgroundState (true);
        }else
        {
            progressValue = 0;
        }
    }
    void OnApplicationQuit() {
        ProtectedPrefs.SetFloat("Stoves" + transform.position, progressValue);
    }
 
    void OnApplicationPause(bool pauseStatus) {
        ProtectedPrefs.SetFloat("Stoves" + transform.position, progressValue);
    }
    void Update()
    {
        if (!gm.pause && isSaved)
        {
            isSaved = false;
        }
        if (gm.pause && !isSaved)
        {
            ProtectedPrefs.SetFloat("Stoves" + transform.position, progressValue);
            isSaved = true;
        }
        // if stove slot has an item
        if (Stoveslot.childCount > 0 && Stoveslot.GetChild(0).transform.tag == "StoveOb" && !isCompleted)
        {
            // Snaps to exactly 1 so the saved value matches the == 1 check in Start.
            if (progressValue >= 0.99f)
            {
                progressValue = 1f;
                Destroy(item);

                ProtectedPrefs.SetFloat("Stoves" + transform.position, 1);
                isCompleted = true;
            }
            else
            {
                if (item == null)
                {
                    // Using the last unit deletes the key and removes item 53. Otherwise the count
                    // drops by one, e.g. 3 to 2, and the items panel stack, or failing that the
                    // inventory, gets the new count.
                    if (ProtectedPrefs.GetInt("Meal") == 1)
                    {
                        ProtectedPrefs.DeleteKey("Meal");
                        inventoryManager.RemoveItem(53);
                    }
                    else
                    {
                        ProtectedPrefs.SetInt("Meal", ProtectedPrefs.GetInt("Meal") - 1);
                        if (!inventoryManager.AddNewToItemsPanel(53, ProtectedPrefs.GetInt("Meal")))
                        {
                            inventoryManager.AddNewItemInInventory
                                (53, ProtectedPrefs.GetInt("Meal"));
                        }
                    }

                    // Replaces the dropped object with the stove's own placeholder while cooking.
                    Destroy(Stoveslot.GetChild(0).gameObject);
                    item = Instantiate(meal, Vector2.zero, Quaternion.identity);
                    item.transform.parent = Stoveslot;
                    item.transform.localPosition = Vector3.zero;
                    item.transform.localScale = Vector3.one;
                    Stoveslot.GetComponent<Slot>().enabled = false;
                    inventoryManager.dHandlerUpdate();
                }
                // At 60 frames per second this adds about 0.00083 per frame, reaching 0.99 after
                // about 19.8 seconds of scaled game time.
                progressValue += Time.deltaTime / 20f; // PROGRESS SPEED
                progressUi.fillAmount = progressValue;
            }

            if (!fireFx.activeSelf)
            {
                fireFx.SetActive(true);
            }

            if (Stoveslot.GetChild(0).GetChild(0).gameObject.activeSelf)
            {
                Stoveslot.GetChild(0).GetChild(0).gameObject.SetActive(false);
            }
        }

        if (isCompleted && Stoveslot.transform.parent.gameObject.activeSelf)
        {
            if (isCompleted && fireFx.activeSelf)
            {
                fireFx.SetActive(false);
                Stoveslot.GetComponent<Slot>().enabled = true;
                Stoveslot.GetComponent<Slot>().SetBackgroundState(true);
            }

            // A Bread object is made only when the saved Bread count is zero or less; otherwise
            // the count is just raised below.
            if (newitem == null && ProtectedPrefs.GetInt("Bread") <= 0)
            {
                newitem = Instantiate(Bread, Vector3.zero, Quaternion.identity);
                newitem.transform.GetChild(0).gameObject.SetActive(false);
                newitem.transform.parent = Stoveslot;
                newitem.transform.localPosition = Vector3.zero;
                newitem.transform.localScale = Vector3.one;
            }

            // Destroy is deferred to the end of the frame, so on the frame cooking ends the
            // placeholder is still the first child. If it is named Meal(Clone), the result is
            // credited at once.
            if (Stoveslot.childCount == 0 ||
                Stoveslot.GetChild(0).gameObject.name == "Meal(Clone)")
            {
                if (ProtectedPrefs.GetInt("Bread") <= 0)
                {
                    ProtectedPrefs.SetInt("Bread", 1);
                    newitem.transform.GetChild(0).gameObject.SetActive(true);
                    // Registers the bread's DragHandler at index 55 and drops the reference, so
                    // the object stays in the slot for the player.
                    inventoryManager.dHandler[55] = newitem.gameObject.GetComponent<DragHandler>();
                    newitem = null;
                }
                else
                {
                    ProtectedPrefs.SetInt("Bread", ProtectedPrefs.GetInt("Bread") + 1);
                }

                progressValue = 0;
                ProtectedPrefs.SetFloat("Stoves" + transform.position, 0);
                isCompleted = false;
                inventoryManager.dHandlerUpdate();
            }
        }
        // Covers a batch that finishes while the slot's panel is hidden, when the block above is
        // skipped.
        if (isCompleted && fireFx.activeSelf)
        {
            fireFx.SetActive(false);
            Stoveslot.GetComponent<Slot>().enabled = true;
            Stoveslot.GetComponent<Slot>().SetBackgroundState(true);
        }
    }
}
