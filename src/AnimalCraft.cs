/*
 * Turns a dead animal into meat and skin. UseKnife casts a ray, and if it hits an object tagged
 * EnemyDeath it freezes player movement, shows both knives and starts CutAnimal. That coroutine
 * keeps the hand in the knife animation and fills the progress bar until it is nearly full.
 * GetResource then adds the counts to the stored prefs and the inventory, posts messages and
 * destroys the carcass. The useKnife flag ties the steps together and blocks a second cut while
 * one runs.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class AnimalCraft : MonoBehaviour
{
    [SerializeField]
    private GameObject buttonKnife;
    [SerializeField]
    private GameObject leftKnife;
    [SerializeField]
    private GameObject rightKnife;
    [SerializeField]
    private Transform raycast;

    private AnimationManager animationManager;
    private Inventory inventoryManager;
    private FirstPersonController fpc;
    private Image progressKnife;
    private bool useKnife;
    private GameObject animal;
    /// <summary>
    /// Reset to 1 on each cut, and raised to 2 only when the animal's dropCount is 2.
    /// </summary>
    private int meatCount = 1;

    void Awake()
    { 
        Debug.Log("wq debug AinmalCraft::Awake method exectud...");
        animationManager = GetComponent<AnimationManager>();
        inventoryManager = (Inventory)GameObject.Find("GameController").GetComponent(typeof(Inventory));
        progressKnife = buttonKnife.transform.GetChild(0).GetComponent<Image>();
        fpc = GetComponent<FirstPersonController>();
        useKnife = false;
    }

    public void UseKnife()
    {  //this method is for the cut system

        Debug.Log("wq debug AinmalCraft::UseKnife method exectud...");
        // CutAnimal sets useKnife before its first yield, so the flag is already true when
        // StartCoroutine returns, and repeated taps do nothing until the cut ends.
        if (!useKnife)
        {
            animal = null;
            meatCount = 1;
            RaycastHit hit;
            if(Physics.Raycast(raycast.position, raycast.forward, out hit, 5f))
            {
                // Skips a hit on this object's own collider.
                if(hit.transform != transform)
                {
                    if(hit.transform.tag == "EnemyDeath")
                    {
                        if(hit.transform.GetComponent<AnimalAI>().dropCount == 2)
                            meatCount = 2;

                        progressKnife.fillAmount = 0;
                        leftKnife.SetActive(true);
                        rightKnife.SetActive(true);
                        fpc.enabled = false;
                        animal = hit.transform.gameObject;
                        StartCoroutine(CutAnimal());
                    }
                }
            }
        }
    }

    IEnumerator CutAnimal()
    {

        Debug.Log("wq debug AinmalCraft::CutAnimal method exectud...");
        useKnife = true;
        while (useKnife)
        {
            // Reassigned on every step because Knife sets the state to null once its clip passes
            // 90 percent, and reassigning brings back the per-frame calls.
            animationManager.animationState = new AnimationManager.AnimationHandle(animationManager.Knife);
            progressKnife.fillAmount += 0.05f;
            yield return new WaitForSeconds(0.2f);

            // Starting from 0, each 0.2 s step adds 0.05, so the bar reaches 0.95 after about 19
            // steps, close to four seconds.
            if (progressKnife.fillAmount >= 0.95f)
            {
                useKnife = false;
                GetResource(meatCount);
                leftKnife.SetActive(false);
                rightKnife.SetActive(false);
                buttonKnife.SetActive(false);
                fpc.enabled = true;
                animationManager.animationState = new AnimationManager.AnimationHandle(animationManager.Idle);
                progressKnife.fillAmount = 0;
            }
        }
    }

    void GetResource(int _count)
    {

        Debug.Log("wq debug AinmalCraft::GetResource method exectud..., _count="+_count+", ProtectedPrefs.GetInt(AnimalMeat)="+ProtectedPrefs.GetInt("AnimalMeat")+", ProtectedPrefs.GetInt(AnimalSkin)="+ProtectedPrefs.GetInt("AnimalSkin"));
        // An inventory entry is created only when the stored count was zero. Otherwise only the
        // stored total grows. If AddNewToItemsPanel returns false, the item goes to the main
        // inventory instead.
        if (ProtectedPrefs.GetInt("AnimalMeat") > 0)
        {
            ProtectedPrefs.SetInt("AnimalMeat", ProtectedPrefs.GetInt("AnimalMeat") + _count);
        }
        else
        {
            ProtectedPrefs.SetInt("AnimalMeat", _count);

            if(!inventoryManager.AddNewToItemsPanel(72, _count))
            {        
               inventoryManager.AddNewItemInInventory(72, _count);
            }
        }

        if (ProtectedPrefs.GetInt("AnimalSkin") > 0)
        {
            ProtectedPrefs.SetInt("AnimalSkin", ProtectedPrefs.GetInt("AnimalSkin") + _count);
        }
        else
        {
            ProtectedPrefs.SetInt("AnimalSkin", _count);
            if(!inventoryManager.AddNewToItemsPanel(74, _count))
            {

                inventoryManager.AddNewItemInInventory(74, _count);
            }
        }
        MessageArray.message.Add("+" + _count + " " + Localization.GetText("MEAT"));
        MessageArray.message.Add("+" + _count  + " " + Localization.GetText("SKIN"));
        inventoryManager.dHandlerUpdate();
        // The carcass is removed one second later.
        Destroy(animal, 1);
    }

}
