/*
 * Runs one mill that consumes a PalmBob and produces a Meal over about 20 seconds. Progress is a
 * 0–1 float stored in ProtectedPrefs under "Mills" plus the mill's world position, so each mill
 * keeps its own value. Start restores that value, and it is written back on quit, on application
 * pause, when the game menu pauses and when a batch starts or ends. Each Update first saves if
 * needed, then advances a batch while the slot holds a MillOb-tagged object, and finally hands a
 * Meal over once the batch is complete and the slot's parent is active. The PalmBob and Meal
 * counts are shared with the Inventory found on the GameController object.
 */
using UnityEngine;
using UnityEngine.UI;

public class Mill : MonoBehaviour
{

	public Transform millSlot;
	public Image progressUi;

	/// <summary>
	/// 0 means idle, a value between 0 and 1 means a batch is running, and 1 means finished and
	/// waiting to hand over a meal.
	/// </summary>
	private float progressValue;
	private bool isCompleted;

	public GameObject bobs;
    public GameObject Meal;
    /// <summary>
    /// item is the visual placed in the slot during a batch; newitem is a Meal instance waiting in
    /// the slot until it can be handed over.
    /// </summary>
    private GameObject item, newitem; 
	private Inventory inventoryManager;

	private GameMenu gm;
	/// <summary>
	/// Makes the pause-save happen once per pause instead of every frame.
	/// </summary>
	private bool isSaved;

	void Awake()
	{
		Debug.Log("wq debug Mill::Awake method executed...");
		inventoryManager = GameObject.Find("GameController").GetComponent (typeof(Inventory)) as Inventory;
		gm = GameObject.FindGameObjectWithTag ("UI").GetComponent<GameMenu> ();
	}

	void Start () 
	{
		Debug.Log("wq debug Mill::Start method executed...");
		isSaved = false;
		// The key includes the position's string form, so a mill moved to another position starts
		// from 0.
		if (ProtectedPrefs.GetFloat ("Mills" + transform.position) > 0) 
		{
			if (ProtectedPrefs.GetFloat ("Mills" + transform.position) == 1) 
			{
				millSlot.GetComponent<Slot> ().enabled = true;
	
				progressUi.fillAmount = 1f;
				progressValue = 1f;

				isCompleted = true;
			} else 
			{
				progressValue = ProtectedPrefs.GetFloat ("Mills" + transform.position);
				progressUi.fillAmount = progressValue;

				isCompleted = false;

				// A batch was midway: recreate its visual and disable the Slot component while it
				// runs.
				if (progressValue > 0 && progressValue < 1) 
				{
					item = Instantiate (bobs, Vector2.zero, Quaternion.identity);
					item.transform.parent = millSlot;
					item.transform.localPosition = Vector3.zero;
					item.transform.localScale = Vector3.one;
					millSlot.GetComponent<Slot> ().enabled = false;
				}
			}

			millSlot.GetComponent<Slot> ().SetBackgroundState (true);
		} 
		else 
			progressValue = 0;
	}

	void OnApplicationQuit()
	{
			ProtectedPrefs.SetFloat("Mills" + transform.position, progressValue);
	}
	
	void OnApplicationPause(bool pauseStatus)
	{
			ProtectedPrefs.SetFloat("Mills" + transform.position, progressValue);
	}

	void Update () 
	{
		if (!gm.pause && isSaved)
			isSaved = false;

		if (gm.pause && !isSaved)
		{
			ProtectedPrefs.SetFloat ("Mills" + transform.position, progressValue);
			isSaved = true;
		}

		// A batch advances only while the slot's first child is tagged MillOb and the current
		// batch is not finished.
		if (millSlot.childCount > 0 && millSlot.GetChild(0).transform.tag == "MillOb" && !isCompleted) 
		{
			// Snap to exactly 1 near the end so the stored value matches the == 1 completed check
			// in Start.
			if (progressValue >= 0.99f) 
			{
				progressValue = 1;
				Destroy (item);
							
				ProtectedPrefs.SetFloat("Mills" + transform.position, 1f);
							
				isCompleted = true;
			} 
			else 
			{
						// item is null only on the first frame of a batch, so the palm is consumed
						// once. A count of 1 removes the key and inventory item 6; otherwise the
						// count drops by one and the panel or inventory is refreshed with it.
						if(item == null)
						{
                        if (ProtectedPrefs.GetInt("PalmBob") == 1)
                         {
                          ProtectedPrefs.DeleteKey ("PalmBob");
						  inventoryManager.RemoveItem(6);
                         }
                         else
                        {
                         ProtectedPrefs.SetInt("PalmBob", ProtectedPrefs.GetInt("PalmBob") - 1);
						  if (!inventoryManager.AddNewToItemsPanel(6 , ProtectedPrefs.GetInt("PalmBob")))
						    inventoryManager.AddNewItemInInventory(6, ProtectedPrefs.GetInt("PalmBob"));
                        }
                       
                        Destroy(millSlot.GetChild(0).gameObject);
                        item = Instantiate (bobs, Vector2.zero, Quaternion.identity);
                        item.transform.parent = millSlot;
                        item.transform.localPosition = Vector3.zero;
                        item.transform.localScale = Vector3.one;
                        millSlot.GetComponent<Slot> ().enabled = false;
                        inventoryManager.dHandlerUpdate();
				}

                        // deltaTime/20 fills 0 to 1 in about 20 seconds; for example, at 60 fps
                        // each frame adds about 0.00083, and the 0.99 snap ends the batch after
                        // roughly 19.8 seconds.
                        progressValue += Time.deltaTime / 20f;
				progressUi.fillAmount = progressValue;
			}

					if (millSlot.GetChild (0).GetChild (0).gameObject.activeSelf) 
					{
						millSlot.GetChild (0).GetChild (0).gameObject.SetActive (false);
					}
		}

		// The slot is unlocked as soon as the batch is done, before the meal is handed over.
		if (isCompleted && !millSlot.GetComponent<Slot> ().enabled) 
		{
			millSlot.GetComponent<Slot> ().enabled = true;
			millSlot.GetComponent<Slot> ().SetBackgroundState (true);
		}

		// Hand-over waits until the slot's parent object is active.
		if (isCompleted && millSlot.transform.parent.gameObject.activeSelf) 
		{
            // A waiting Meal visual is created only when no meal is stored (Meal <= 0), and its
            // first child stays hidden until hand-over.
            if (newitem == null)
               if (ProtectedPrefs.GetInt("Meal") <= 0)
               {
                       newitem = Instantiate(Meal, Vector3.zero, Quaternion.identity);
                       newitem.transform.GetChild(0).gameObject.SetActive(false);
                       newitem.transform.parent = millSlot;
                       newitem.transform.localPosition = Vector3.zero;
                       newitem.transform.localScale = Vector3.one;
               }

                        // With an empty slot or the PalmBob clone in it, a Meal count of 0 or less
                        // becomes 1, and the waiting visual is shown and registered in dHandler
                        // index 53; otherwise the count goes up by one.
                        if (millSlot.childCount == 0 || millSlot.GetChild(0).gameObject.name == "PalmBob(Clone)")
			{
                            if (ProtectedPrefs.GetInt("Meal") <= 0)
                            {
                                ProtectedPrefs.SetInt("Meal", 1);
                                newitem.transform.GetChild(0).gameObject.SetActive(true);
                                inventoryManager.dHandler[53] = newitem.gameObject.GetComponent<DragHandler>();
                                newitem = null;
                            }
                            else
                            {
                                     ProtectedPrefs.SetInt("Meal", ProtectedPrefs.GetInt("Meal") + 1);
                            }

                            // Reset to idle and persist 0 so the next batch can start.
                            progressValue = 0f;
				ProtectedPrefs.SetFloat("Mills" + transform.position, 0f);
				isCompleted = false;
                        inventoryManager.dHandlerUpdate();
			}
		}
	}
}
