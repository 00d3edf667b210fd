/*
 * Manages the player's two item grids: a quick-use bar (itemPanel) and a backpack (slotsPanel).
 * Each grid slot is a Slot child that is empty when it has no children and otherwise holds one
 * instance of an itemsPrefabs entry, whose array index serves as the item id. Tapping a bar slot
 * dispatches on that slot's ID to one of three outcomes: consume a ProtectedPrefs count and raise
 * PlayerStats, equip a tool by showing its button and held model, or enter build mode with a
 * Building index. ResetButtons is the shared first step that unequips everything. Slot contents
 * are stored per slot index in ProtectedPrefs, loaded in Awake and saved on GameMenu pause, app
 * pause or quit unless the game is over.
 */
using UnityEngine;
using UnityEngine.UI;

public class Inventory : MonoBehaviour
{
    /// <summary>
    /// These four panels are switched against each other by OpenInventory, CloseInventory,
    /// OpenCrafts and CloseCrafts; the inventory and crafts panels are never left showing together
    /// by those methods.
    /// </summary>
    public GameObject inventoryPanel;
    public GameObject buttonsPanel;
    public GameObject statsPanel;
    public GameObject craftsPanel;

    /// <summary>
    /// The quick-use bar. Its child index is the slot number used in the "ItemsPanelSlot" save keys
    /// and in ItemPanelSelect's slotID, so reordering children in the scene changes which saved
    /// item lands where.
    /// </summary>
    [SerializeField]
    private Transform itemPanel;
    /// <summary>
    /// The backpack grid. Its child index is the slot number in the "Inventory" save keys, written
    /// by SaveInventory and read by LoadInventory.
    /// </summary>
    [SerializeField]
    private Transform slotsPanel;

    [Header("UI BUTTONS:")]
    public GameObject hookButton;
    public GameObject hammerButton;
    public GameObject crowbarButton;
    public GameObject axeButton;
    public GameObject spearButton;
    public GameObject rifleButton;
    public GameObject tvButton;
    public GameObject knifeButton;
    public GameObject generatorButton;
    public GameObject binocularButton;

    [Header("GO IN HANDS:")]
    public GameObject hammerObject;
    public GameObject crowbarObject;
    public GameObject axeObject;
    public GameObject spearObject;
    public GameObject spearBooObject;
    public GameObject glassObject;
    public GameObject fishObject;
    public GameObject fishRodObject;
    public GameObject torchObject;
    public GameObject rifleObject;
    public GameObject boat_lObject;
    public GameObject boat_rObject;
    public GameObject knife_lObject;
    public GameObject knife_rObject;

    /// <summary>
    /// Sprites swapped onto the first child Image of spearButton and hookButton, so one button
    /// object serves both the default and the alternate spear or hook.
    /// </summary>
    public Sprite spearDefault;
    public Sprite spearHalloween;
    public Sprite hookDefault;
    public Sprite hookHalloween;

    /// <summary>
    /// Receives hookType 0 for item id 0 and 1 for item id 44 when those items are selected.
    /// </summary>
    public Hook hookController;
    /// <summary>
    /// Spawned at tree hits in WeaponAttack: the hole is parented to the tree and removed after
    /// half a second, the sparks are left to manage themselves.
    /// </summary>
    public Transform woodHit;
    public Transform woodSparks;
    /// <summary>
    /// Optional; WeaponAttack checks it for null before spawning it, so leaving it unset only drops
    /// the effect.
    /// </summary>
    public GameObject blood;

    [Header("INVENTORY ITEMS:")]
    public GameObject[] itemsPrefabs;

    /// <summary>
    /// Latch used only by AddNewItemInInventory; it is false whenever that method is not running.
    /// </summary>
    private bool added;
    /// <summary>
    /// Remembers that the current stay in water was already handled, so Update calls ResetButtons
    /// once on entering water rather than every frame.
    /// </summary>
    private bool checkWater;
    /// <summary>
    /// Set once the pause save has run, so a long pause writes the prefs once; cleared when the
    /// game unpauses, arming the next save.
    /// </summary>
    private bool isSaved;
    /// <summary>
    /// Which spear is equipped: 0 none, 1 the normal spear (item 11), 2 the alternate spear (item
    /// 42). SpearAttack reads it; ResetButtons sets it back to 0.
    /// </summary>
    private int spearIndex;
    private Building buildManager;
    /// <summary>
    /// Origin for the short enemy, tree, glass and fishing rays.
    /// </summary>
    private Transform cam;
    private AnimationManager animationManager;
    private PlayerStats playerStats;
    private Water waterScript;
    private GameMenu gm;
    private Crafting craftingManager;
    /// <summary>
    /// May be null if the player's second child has no ItemAbserb; ItemPanelSelect checks before
    /// calling it.
    /// </summary>
    private ItemAbserb iAbserb;
    private DialogueManager dialogManager;
    [HideInInspector]
    public DragHandler[] dHandler;

    private void Awake()
    {
        Debug.Log("xy debug Inventory::Awake method exectued..., ProtectedPrefs.HasKey(Hook)=" + ProtectedPrefs.HasKey("Hook") + ", ProtectedPrefs.GetInt(Hook)=" + ProtectedPrefs.GetInt("Hook"));
        // The tagged lookups below require objects tagged UI, Water, MainCamera and Player to
        // exist when this Awake runs, and the Player's child at index 1 to carry ItemAbserb; a
        // missing tag makes the following GetComponent call throw.
        gm = GameObject.FindGameObjectWithTag("UI").GetComponent<GameMenu>();
        waterScript = GameObject.FindGameObjectWithTag("Water").GetComponent<Water>();
        cam = GameObject.FindGameObjectWithTag("MainCamera").transform;
        animationManager = GameObject.FindGameObjectWithTag("Player").GetComponent<AnimationManager>();
        buildManager = GameObject.FindGameObjectWithTag("Player").GetComponent<Building>();
        playerStats = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerStats>();
        iAbserb = GameObject.FindGameObjectWithTag("Player").transform.GetChild(1).GetComponent<ItemAbserb>();
        // Crafting must be on this same GameObject; OpenCrafts calls it without a null check.
        craftingManager = GetComponent<Crafting>();
        dialogManager = FindObjectOfType<DialogueManager>();
        spearIndex = 0;
        // Must be allocated before the first-run block below, because both add methods end by
        // calling dHandlerUpdate, which walks this array.
        dHandler = new DragHandler[itemsPrefabs.Length];

        // First launch, or a save whose "Hook" value is 0: hand out the starting kit. The hook
        // goes to the bar, five other items (ids 3, 4, 5, 7, 9) go to the backpack one per call,
        // and five resource counts are seeded. AddHook also writes "Hook" = 1, so once any hook
        // has been given this block does not run again.
        if (!ProtectedPrefs.HasKey("Hook") || ProtectedPrefs.GetInt("Hook") == 0)
        {
            // Written before the items are added so the kit is tied to this key and not to whether
            // the adds found room.
            ProtectedPrefs.SetInt("Hook", 1);
            AddNewToItemsPanel(0, 1);
            ProtectedPrefs.SetInt("Leaves", 15);
            ProtectedPrefs.SetInt("Wood", 20);
            ProtectedPrefs.SetInt("BigWood", 5);
            ProtectedPrefs.SetInt("Metal", 5);
            ProtectedPrefs.SetInt("Ropes", 3);
            AddNewItemInInventory(3, 1);
            AddNewItemInInventory(4, 1);
            AddNewItemInInventory(5, 1);
            AddNewItemInInventory(7, 1);
            AddNewItemInInventory(9, 1);
        }

        // Loading runs after the seeding. LoadInventory skips backpack slots that already hold a
        // child, so seeded backpack items are not stacked with saved ones; LoadItemsPanel makes no
        // such check.
        LoadItemsPanel();
        LoadInventory();
        checkWater = false;

        // Every Button under the stats panel starts hidden; other code is expected to reveal the
        // ones it needs.
        foreach (Button b in statsPanel.GetComponentsInChildren<Button>())
        {
            b.gameObject.SetActive(false);
        }

        // GameObject.Find only returns active objects; the call relies on an active object with
        // this name existing at Awake.
        GameObject.Find("StoreButton").SetActive(false);
    }

    private void Start()
    {
        Debug.Log("xy debug Inventory::Start method exectued...");
    }

    /// <summary>
    /// Puts one prefab into the first empty backpack slot. _count is only logged. If every slot is
    /// full, nothing is added and nothing is reported, and later calls still try again.
    /// </summary>
    public void AddNewItemInInventory(int _id, int _count)
    {
        Debug.Log("xy debug Inventory::AddNewItemInInventory method exectued..., _id=" + _id + ",_count=" + _count + ", this.added=" + added);
        // "added" acts as a single-placement latch. It is set on entry and cleared after the first
        // placement, yet the loop keeps running with it false, so only one slot is filled. It also
        // stops re-entrant calls from placing a second copy, and is cleared again after the loop
        // when no slot was free.
        if (!added)
        {
            added = true;

            for (int i = 0; i < slotsPanel.childCount; i++)
            {
                // The "&& added" part is what limits the loop to one placement, since added goes
                // false right after the first empty slot is filled. For example, with slots 0 and
                // 1 full and 2 and 3 empty, the prefab lands in slot 2 and slot 3 is passed over.
                if (slotsPanel.GetChild(i).childCount == 0 && added)
                {
                    // Created at the origin and then parented; localScale is reset afterwards
                    // because parenting under a scaled UI slot would otherwise carry an unwanted
                    // scale into the grid.
                    GameObject go = Instantiate(itemsPrefabs[_id], Vector2.zero, Quaternion.identity);
                    go.transform.SetParent(slotsPanel.GetChild(i));
                    go.transform.localScale = Vector3.one;
                    // Turns on the slot's filled background; RemoveItem turns it back off.
                    slotsPanel.GetChild(i).GetComponent<Slot>().SetBackgroundState(true);
                    dHandlerUpdate();
                    print("Add to inventory: " + itemsPrefabs[_id].name + " id: " + _id + " count: " + _count + " Slot: " + i);
                    added = false;
                }
            }
            added = false;
        }
    }

    /// <summary>
    /// Places one prefab in the first empty bar slot and returns true, or returns false when every
    /// bar slot holds a child. Callers use the false result to fall back to AddNewItemInInventory,
    /// as in AddHook and the water cases. _count is only logged.
    /// </summary>
    public bool AddNewToItemsPanel(int _id, int _count)
    {
        Debug.Log("xy debug Inventory::AddNewToItemsPanel method exectued..., _id=" + _id + ",_count=" + _count + ", this.itemPanel.childCount=" + itemPanel.childCount);
        for (int i = 0; i < itemPanel.childCount; i++)
        {
            if (itemPanel.GetChild(i).childCount == 0)
            {
                GameObject go = Instantiate(itemsPrefabs[_id], Vector2.zero, Quaternion.identity);
                go.transform.SetParent(itemPanel.GetChild(i));
                go.transform.localScale = Vector3.one;
                itemPanel.GetChild(i).GetComponent<Slot>().SetBackgroundState(true);
                dHandlerUpdate();
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Clears every slot in both grids whose Slot.ID equals _id, not only the first, and deletes
    /// that slot's save key right away so a save made before the next SaveInventory or
    /// SaveItemsPanel does not restore it.
    /// </summary>
    public void RemoveItem(int _id)
    {
        Debug.Log("xy debug Inventory::RemoveItem method exectued..., _id=" + _id);
        for (int i = 0; i < slotsPanel.childCount; i++)
        {
            // Slot.ID is read from the slot, and childCount > 0 guards against matching a stale ID
            // on an empty slot.
            if (slotsPanel.GetChild(i).childCount > 0 && slotsPanel.GetChild(i).GetComponent<Slot>().ID == _id)
            {
                Debug.Log("xy debug Inventory::RemoveItem method exectued..., 11111111");
                ProtectedPrefs.DeleteKey("Inventory" + i);
                slotsPanel.GetChild(i).GetComponent<Slot>().SetBackgroundState(false);
                // Destroy takes effect at the end of the frame, so until then this slot still
                // reports a child; an add in the same frame will not treat it as empty.
                Destroy(slotsPanel.GetChild(i).GetComponent<Slot>().item.gameObject);
                // The handler array is indexed by item id, so this clears the entry for _id
                // itself, once per matching slot.
                dHandler[_id] = null;
                dHandlerUpdate();
            }
        }
        for (int i = 0; i < itemPanel.childCount; i++)
        {
            if (itemPanel.GetChild(i).childCount > 0 && itemPanel.GetChild(i).GetComponent<Slot>().ID == _id)
            {
                Debug.Log("xy debug Inventory::RemoveItem method exectued..., 2222222");
                ProtectedPrefs.DeleteKey("ItemsPanelSlot" + i);
                itemPanel.GetChild(i).GetComponent<Slot>().SetBackgroundState(false);
                Destroy(itemPanel.GetChild(i).GetComponent<Slot>().item.gameObject);
                dHandler[_id] = null;
                dHandlerUpdate();
            }
        }
    }

    /// <summary>
    /// Writes each backpack slot's item id under "Inventory" + slot index, and deletes the key for
    /// empty slots so an item removed since the last save is not restored. For example, with items
    /// only in slots 0 and 3 of six, keys Inventory0 and Inventory3 are set and Inventory1, 2, 4
    /// and 5 are deleted.
    /// </summary>
    public void SaveInventory()
    {
        Debug.Log("xy debug Inventory::SaveInventory method exectued...");
        for (int i = 0; i < slotsPanel.childCount; i++)
        {
            if (slotsPanel.GetChild(i).childCount > 0)
            {
                ProtectedPrefs.SetInt("Inventory" + i, slotsPanel.GetChild(i).GetComponent<Slot>().ID);
            }
            else
            {
                ProtectedPrefs.DeleteKey("Inventory" + i);
            }
        }
    }

    /// <summary>
    /// Reverses SaveInventory: every slot with a saved key and no current child gets a fresh
    /// instance of itemsPrefabs at the saved id. Unlike the add methods, it leaves localScale and
    /// the slot background as they are and does not call dHandlerUpdate.
    /// </summary>
    public void LoadInventory()
    {
        Debug.Log("xy debug Inventory::LoadInventory method exectued...");
        for (int i = 0; i < slotsPanel.childCount; i++)
        {
            if (ProtectedPrefs.HasKey("Inventory" + i) && slotsPanel.GetChild(i).childCount == 0)
            {
                Instantiate(itemsPrefabs[ProtectedPrefs.GetInt("Inventory" + i)], Vector2.zero, Quaternion.identity).transform.SetParent(slotsPanel.GetChild(i));
            }
        }
    }

    /// <summary>
    /// spearIndex decides which model is shown and how much damage is dealt: 1 shows the normal
    /// spear and deals 15, 2 shows the alternate spear and deals 20. With spearIndex 0 no attack is
    /// made, but the Spear animation is still set.
    /// </summary>
    public void SpearAttack()
    {
        Debug.Log("xy debug Inventory::SpearAttack method exectued..., this.spearIndex=" + spearIndex);
        if (spearIndex == 1)
        {
            if (!spearObject.activeSelf)
            {
                spearObject.SetActive(true);
            }

            WeaponAttack(15);
        }
        else if (spearIndex == 2)
        {
            if (!spearBooObject.activeSelf)
            {
                spearBooObject.SetActive(true);
            }

            WeaponAttack(20);
        }

        animationManager.animationState = animationManager.Spear;
    }

    /// <summary>
    /// The axe swing reuses the HammerBuild animation and deals 8 damage through the same ray
    /// sequence as the spear.
    /// </summary>
    public void AxeAttack()
    {
        Debug.Log("xy debug Inventory::AxeAttack method exectued...");
        animationManager.animationState = animationManager.HammerBuild;
        WeaponAttack(8);
    }

    /// <summary>
    /// Tries three rays in a fixed order and acts on the first one that hits, so one swing affects
    /// at most one target. The long ray against layer mask 4096 starts at spearObject's position
    /// even for the axe; the enemy and tree rays start at the camera and reach only 1.2 units.
    /// </summary>
    private void WeaponAttack(int dmg)
    {
        // All three rays use the camera's forward direction.
        Vector3 forward = Camera.main.transform.TransformDirection(Vector3.forward);
        RaycastHit hit;

        // A hit on mask 4096 lowers the static SharkAI.health by dmg and counts the strike.
        // Because it comes first, anything this ray hits takes priority over an enemy or tree
        // closer to the camera.
        if (Physics.Raycast(spearObject.transform.position, forward, out hit, 5f, 4096))
        {
            SharkAI.health -= dmg;
            SharkAI.spearCount += 1;
            if (blood != null)
            {
                Instantiate(blood, hit.point, blood.transform.rotation);
            }
        }
        else if (Physics.Raycast(cam.position, forward, out hit, 1.2f, 1))
        {
            if (hit.transform.tag == "Enemy")
            {
                hit.transform.gameObject.GetComponent<AnimalAI>().SetDamage(dmg);
                if (blood != null)
                {
                    Instantiate(blood, hit.point, blood.transform.rotation);
                }
            }
        }
        else if (Physics.Raycast(cam.position, forward, out hit, 1.2f, 262144))
        {
            // Chopping also requires the axe button to be showing, so spear attacks that reach a
            // tree do nothing to it.
            if (axeButton.activeSelf && hit.transform.tag == "Tree")
            {
                hit.transform.gameObject.GetComponent<PalmTree>().TreeChop();
                Quaternion hitRotation = Quaternion.FromToRotation(Vector3.up, hit.normal);

                // The hole and sparks appear only when the collider's physic material has a
                // staticFriction of exactly 0.55; TreeChop has already run either way.
                if (hit.collider.material.staticFriction == 0.55f)
                {
                    // Offset a hair along the normal so the decal sits just above the surface;
                    // parenting it to the tree keeps it in place if the tree moves before it is
                    // destroyed.
                    Transform hole = Instantiate(woodHit, hit.point + (hit.normal * .001f), hitRotation);
                    hole.transform.parent = hit.transform;
                    Destroy(hole.gameObject, 0.5f);
                    Instantiate(woodSparks, hit.point + (hit.normal * .01f), hitRotation);
                }
            }
        }
    }

    /// <summary>
    /// Runs when bar slot slotID is tapped. While the knife button shows, taps are ignored
    /// entirely, with no refresh. In water the item is refused with a message. Otherwise the slot's
    /// item id picks a case, and nearly every case starts with ResetButtons so only the newly
    /// chosen tool stays equipped. An empty slot falls through to the final dHandlerUpdate with no
    /// other effect.
    /// </summary>
    public void ItemPanelSelect(int slotID)
    {
        Debug.Log("xy debug Inventory::ItemPanelSelect method exectued..., slotID=" + slotID);
        if (knifeButton.activeSelf)
        {
            return;
        }

        if (itemPanel.GetChild(slotID).childCount > 0 && !waterScript.isWater)
        {
            // Hides the pickup prompt so it doesn't stay over the newly selected tool.
            if (iAbserb != null)
            {
                iAbserb.HideButton();
            }

            int id = itemPanel.GetChild(slotID).GetComponent<Slot>().ID;
            // The spear and torch toggles read what was showing before the case's ResetButtons hides it.
            bool spearShown = spearButton.activeSelf, torchLit = torchObject.activeSelf;
            Debug.Log("xy debug Inventory::ItemPanelSelect method exectued..., id=" + id);
            switch (id)
            {
                // Raw potato: uses one "Potato" count and adds 5 hunger only while hunger is below
                // 90. It also posts the NeedCook text. With no potatoes nothing happens and no
                // message is shown.
                case 8:
                    ResetButtons();

                    if (ProtectedPrefs.GetInt("Potato") >= 1)
                    {
                        if (playerStats.currentHungry < 90f)
                        {
                            ProtectedPrefs.SetInt("Potato", ProtectedPrefs.GetInt("Potato") - 1);
                            playerStats.currentHungry += 5f;
                            AudiosManager.instance.PlayingSound("Eat");
                            MessageArray.message.Add(Localization.GetText("NeedCook"));
                        }
                        else
                        {
                            MessageArray.message.Add(Localization.GetText("Hungry"));
                        }
                    }
                    break;
                // Water container: aiming at an object tagged Water within 7 units, on any layer
                // but 11, turns one "WaterBob" count into one "WaterSea" count. Missing everything
                // shows WaterLook; hitting something else, or having no WaterBob, does nothing
                // beyond showing the glass model.
                case 10:
                    ResetButtons();
                    glassObject.SetActive(true);
                    RaycastHit glassHit;

                    if (!Physics.Raycast(cam.position, cam.forward, out glassHit, 7f, ~(1 << 11)))
                    {
                        MessageArray.message.Add(Localization.GetText("WaterLook"));
                    }
                    else if (glassHit.collider.tag == "Water" && ProtectedPrefs.GetInt("WaterBob") >= 1)
                    {
                        animationManager.animationState = animationManager.GetWater;
                        ProtectedPrefs.SetInt("WaterBob", ProtectedPrefs.GetInt("WaterBob") - 1);

                        // The item icon is added only when the count goes from zero to one; later
                        // units just raise the count. For example, WaterSea 0 becomes 1 and prefab
                        // 25 is placed, while WaterSea 2 becomes 3 with no new icon. A full bar
                        // sends the icon to the backpack.
                        if (ProtectedPrefs.GetInt("WaterSea") > 0)
                        {
                            ProtectedPrefs.SetInt("WaterSea", ProtectedPrefs.GetInt("WaterSea") + 1);
                        }
                        else
                        {
                            ProtectedPrefs.SetInt("WaterSea", 1);

                            if (!AddNewToItemsPanel(25, 1))
                            {
                                AddNewItemInInventory(25, 1);
                            }
                        }

                        // Quest step 5 advances to 8 the first time water is collected here, with
                        // NeedQuest set to 9.
                        if (ProtectedPrefs.GetInt("Quest") == 5)
                        {
                            ProtectedPrefs.SetInt("Quest", 8);
                            ProtectedPrefs.SetInt("NeedQuest", 9);
                        }
                    }
                    break;
                // Selecting the normal spear toggles it. A second tap hides the button and both
                // spear models and sets the animation back to idle.
                case 11:
                    ResetButtons();
                    spearIndex = 1;
                    spearButton.transform.GetChild(0).GetComponent<Image>().sprite = spearDefault;

                    if (spearShown)
                    {
                        spearButton.SetActive(false);
                        spearObject.SetActive(false);
                        spearBooObject.SetActive(false);
                        animationManager.animationState = animationManager.Idle;
                    }
                    else
                    {
                        spearButton.SetActive(true);
                    }
                    break;
                // Fishing rod: a tap while the rod is already out does nothing at all, not even
                // ResetButtons. Otherwise a ray of 15 units, ignoring layer 11, must hit an object
                // tagged Water to start fishing; the static FishingRod.fishing flag is set for the
                // rod's own code.
                case 12:
                    if (!fishRodObject.activeSelf)
                    {
                        ResetButtons();
                        RaycastHit hit;

                        if (!Physics.Raycast(cam.position, cam.forward, out hit, 15f, ~(1 << 11)))
                        {
                            MessageArray.message.Add(Localization.GetText("WaterLook"));
                        }
                        else if (hit.collider.tag == "Water")
                        {
                            fishRodObject.SetActive(true);
                            FishingRod.fishing = true;
                            animationManager.animationState = animationManager.Fishing;
                        }
                    }
                    break;
                // Building items from here on share one pattern: show the hammer, set the static
                // Building.isBuilding, and pass a Building index. ResetButtons clears the flag, so
                // setting it must come after that call. The index is not the item id and is not in
                // id order, for example 16 gives 7, 17 gives 3 and 18 gives 10, so use this table
                // when adding a building.
                case 13:
                    ResetButtons();
                    hammerObject.SetActive(true);
                    Building.isBuilding = true;
                    buildManager.ChangeCurrentBuilding(0);
                    break;
                case 14:
                    ResetButtons();
                    hammerObject.SetActive(true);
                    Building.isBuilding = true;
                    buildManager.ChangeCurrentBuilding(1);
                    break;
                case 15:
                    ResetButtons();
                    hammerObject.SetActive(true);
                    Building.isBuilding = true;
                    buildManager.ChangeCurrentBuilding(2);
                    break;
                case 16:
                    ResetButtons();
                    hammerObject.SetActive(true);
                    Building.isBuilding = true;
                    buildManager.ChangeCurrentBuilding(7);
                    break;
                case 17:
                    ResetButtons();
                    hammerObject.SetActive(true);
                    Building.isBuilding = true;
                    buildManager.ChangeCurrentBuilding(3);
                    break;
                case 18:
                    ResetButtons();
                    hammerObject.SetActive(true);
                    Building.isBuilding = true;
                    buildManager.ChangeCurrentBuilding(10);
                    break;
                case 19:
                    ResetButtons();
                    hammerObject.SetActive(true);
                    Building.isBuilding = true;
                    buildManager.ChangeCurrentBuilding(4);
                    break;
                case 20:
                    ResetButtons();
                    hammerObject.SetActive(true);
                    Building.isBuilding = true;
                    buildManager.ChangeCurrentBuilding(6);
                    break;
                case 21:
                    ResetButtons();
                    hammerObject.SetActive(true);
                    Building.isBuilding = true;
                    buildManager.ChangeCurrentBuilding(5);
                    break;
                case 22:
                    ResetButtons();
                    hammerObject.SetActive(true);
                    Building.isBuilding = true;
                    buildManager.ChangeCurrentBuilding(9);
                    break;
                case 23:
                    ResetButtons();
                    hammerObject.SetActive(true);
                    Building.isBuilding = true;
                    buildManager.ChangeCurrentBuilding(8);
                    break;
                // Coconut: usable when either hunger or thirst is below 90; gives 5 hunger and 15
                // thirst. For example, hunger 95 and thirst 80 still allow a drink.
                case 24:
                    ResetButtons();

                    if (ProtectedPrefs.GetInt("Coconut") >= 1)
                    {
                        if (playerStats.currentHungry < 90f || playerStats.currentThirst < 90f)
                        {
                            ProtectedPrefs.SetInt("Coconut", ProtectedPrefs.GetInt("Coconut") - 1);
                            playerStats.currentHungry += 5f;
                            playerStats.currentThirst += 15f;
                            AudiosManager.instance.PlayingSound("Drink");
                        }
                        else
                        {
                            MessageArray.message.Add(Localization.GetText("Hungry"));
                        }
                    }
                    break;
                // Clean water: uses one "WaterClear" when thirst is below 90, gives 40 thirst and
                // hands back an empty container by raising "WaterBob". This is the reverse of item
                // 10's WaterBob use. For example, thirst 85 becomes 125 here, since this method
                // does no clamping.
                case 26:
                    ResetButtons();

                    if (ProtectedPrefs.GetInt("WaterClear") >= 1)
                    {
                        if (playerStats.currentThirst < 90f)
                        {
                            ProtectedPrefs.SetInt("WaterClear", ProtectedPrefs.GetInt("WaterClear") - 1);

                            if (ProtectedPrefs.GetInt("WaterBob") > 0)
                            {
                                ProtectedPrefs.SetInt("WaterBob", ProtectedPrefs.GetInt("WaterBob") + 1);
                            }
                            else
                            {
                                ProtectedPrefs.SetInt("WaterBob", 1);

                                // As with item 10, the container icon, prefab 10, is placed only
                                // when WaterBob goes from 0 to 1.
                                if (!AddNewToItemsPanel(10, 1))
                                {
                                    AddNewItemInInventory(10, 1);
                                }
                            }

                            playerStats.currentThirst += 40f;
                            AudiosManager.instance.PlayingSound("Drink");

                            // At quest step 8 the next step depends on whether the player already
                            // holds a spear: with no "Spear" count it goes to 9 (NeedQuest 11),
                            // otherwise it skips ahead to 11 (NeedQuest 12).
                            if (ProtectedPrefs.GetInt("Quest") == 8)
                            {
                                if (ProtectedPrefs.GetInt("Spear") <= 0)
                                {
                                    ProtectedPrefs.SetInt("Quest", 9);
                                    ProtectedPrefs.SetInt("NeedQuest", 11);
                                }
                                else
                                {
                                    ProtectedPrefs.SetInt("Quest", 11);
                                    ProtectedPrefs.SetInt("NeedQuest", 12);
                                }
                            }
                        }
                        else
                        {
                            MessageArray.message.Add(Localization.GetText("Thirst"));
                        }
                    }
                    break;
                // Raw fish: the fish model is shown even when no fish is left. Eating uses one
                // "Fish" and adds 15 hunger below 90, with the TakeFish animation.
                case 28:
                    ResetButtons();
                    fishObject.SetActive(true);

                    if (ProtectedPrefs.GetInt("Fish") >= 1)
                    {
                        if (playerStats.currentHungry < 90f)
                        {
                            ProtectedPrefs.SetInt("Fish", ProtectedPrefs.GetInt("Fish") - 1);
                            playerStats.currentHungry += 15f;
                            AudiosManager.instance.PlayingSound("Eat");
                            animationManager.animationState = animationManager.TakeFish;
                        }
                        else
                        {
                            MessageArray.message.Add(Localization.GetText("Hungry"));
                        }
                    }
                    break;
                // Cooked potato: 10 hunger, with no cooking message, unlike the raw potato.
                case 29:
                    ResetButtons();

                    if (ProtectedPrefs.GetInt("PotatoCooked") >= 1)
                    {
                        if (playerStats.currentHungry < 90f)
                        {
                            ProtectedPrefs.SetInt("PotatoCooked", ProtectedPrefs.GetInt("PotatoCooked") - 1);
                            playerStats.currentHungry += 10f;
                            AudiosManager.instance.PlayingSound("Eat");
                        }
                        else
                        {
                            MessageArray.message.Add(Localization.GetText("Hungry"));
                        }
                    }
                    break;
                // Raw shark meat: 20 hunger plus the NeedCook text. For example, hunger 88 passes
                // the check and ends at 108; any cap is left to PlayerStats.
                case 30:
                    ResetButtons();

                    if (ProtectedPrefs.GetInt("SharkMeat") >= 1)
                    {
                        if (playerStats.currentHungry < 90f)
                        {
                            ProtectedPrefs.SetInt("SharkMeat", ProtectedPrefs.GetInt("SharkMeat") - 1);
                            playerStats.currentHungry += 20f;
                            AudiosManager.instance.PlayingSound("Eat");
                            MessageArray.message.Add(Localization.GetText("NeedCook"));
                        }
                        else
                        {
                            MessageArray.message.Add(Localization.GetText("Hungry"));
                        }
                    }
                    break;
                // Cooked shark: 40 hunger and 10 thirst, allowed while either stat is below 90.
                case 31:
                    ResetButtons();

                    if (ProtectedPrefs.GetInt("SharkCooked") >= 1)
                    {
                        if (playerStats.currentHungry < 90f || playerStats.currentThirst < 90f)
                        {
                            ProtectedPrefs.SetInt("SharkCooked", ProtectedPrefs.GetInt("SharkCooked") - 1);
                            playerStats.currentHungry += 40f;
                            playerStats.currentThirst += 10f;
                            AudiosManager.instance.PlayingSound("Eat");
                        }
                        else
                        {
                            MessageArray.message.Add(Localization.GetText("Hungry"));
                        }
                    }
                    break;
                case 32:
                    ResetButtons();

                    // A tap on a lit torch puts it out; otherwise it is lit.
                    if (ProtectedPrefs.GetInt("Torch") >= 1)
                    {
                        if (torchLit)
                        {
                            torchObject.SetActive(false);
                        }
                        else
                        {
                            animationManager.animationState = animationManager.Torch;
                            torchObject.SetActive(true);
                        }
                    }
                    break;
                // Items 33 to 41 map to consecutive building indices 11 to 19.
                case 33:
                    ResetButtons();
                    hammerObject.SetActive(true);
                    Building.isBuilding = true;
                    buildManager.ChangeCurrentBuilding(11);
                    break;
                case 34:
                    ResetButtons();
                    hammerObject.SetActive(true);
                    Building.isBuilding = true;
                    buildManager.ChangeCurrentBuilding(12);
                    break;
                case 35:
                    ResetButtons();
                    hammerObject.SetActive(true);
                    Building.isBuilding = true;
                    buildManager.ChangeCurrentBuilding(13);
                    break;
                case 36:
                    ResetButtons();
                    hammerObject.SetActive(true);
                    Building.isBuilding = true;
                    buildManager.ChangeCurrentBuilding(14);
                    break;
                case 37:
                    ResetButtons();
                    hammerObject.SetActive(true);
                    Building.isBuilding = true;
                    buildManager.ChangeCurrentBuilding(15);
                    break;
                case 38:
                    ResetButtons();
                    hammerObject.SetActive(true);
                    Building.isBuilding = true;
                    buildManager.ChangeCurrentBuilding(16);
                    break;
                case 39:
                    ResetButtons();
                    hammerObject.SetActive(true);
                    Building.isBuilding = true;
                    buildManager.ChangeCurrentBuilding(17);
                    break;
                case 40:
                    ResetButtons();
                    hammerObject.SetActive(true);
                    Building.isBuilding = true;
                    buildManager.ChangeCurrentBuilding(18);
                    break;
                case 41:
                    ResetButtons();
                    hammerObject.SetActive(true);
                    Building.isBuilding = true;
                    buildManager.ChangeCurrentBuilding(19);
                    break;
                // Alternate spear: same toggle as item 11 but with spearIndex 2 and the alternate
                // sprite. The hide branch doesn't need to touch spearBooObject because
                // ResetButtons already turned it off.
                case 42:
                    ResetButtons();
                    spearIndex = 2;
                    spearButton.transform.GetChild(0).GetComponent<Image>().sprite = spearHalloween;

                    if (spearShown)
                    {
                        spearButton.SetActive(false);
                        spearObject.SetActive(false);
                        animationManager.animationState = animationManager.Idle;
                    }
                    else
                    {
                        spearButton.SetActive(true);
                    }
                    break;
                case 43:
                    ResetButtons();
                    hammerObject.SetActive(true);
                    Building.isBuilding = true;
                    buildManager.ChangeCurrentBuilding(20);
                    break;
                // Alternate hook: hookType 1 and its sprite. Unlike the spears there is no toggle;
                // each tap shows the button again.
                case 44:
                    ResetButtons();
                    hookButton.SetActive(true);
                    hookController.hookType = 1;
                    hookButton.transform.GetChild(0).GetComponent<Image>().sprite = hookHalloween;
                    break;
                case 46:
                    ResetButtons();
                    hammerObject.SetActive(true);
                    Building.isBuilding = true;
                    buildManager.ChangeCurrentBuilding(21);
                    break;
                case 47:
                    ResetButtons();
                    hammerObject.SetActive(true);
                    Building.isBuilding = true;
                    buildManager.ChangeCurrentBuilding(22);
                    break;
                case 48:
                    ResetButtons();
                    hammerObject.SetActive(true);
                    Building.isBuilding = true;
                    buildManager.ChangeCurrentBuilding(23);
                    break;
                case 49:
                    ResetButtons();
                    hammerObject.SetActive(true);
                    Building.isBuilding = true;
                    buildManager.ChangeCurrentBuilding(24);
                    break;
                case 50:
                    ResetButtons();
                    hammerObject.SetActive(true);
                    Building.isBuilding = true;
                    buildManager.ChangeCurrentBuilding(25);
                    break;
                case 52:
                    ResetButtons();
                    hammerObject.SetActive(true);
                    Building.isBuilding = true;
                    buildManager.ChangeCurrentBuilding(26);
                    break;
                case 54:
                    ResetButtons();
                    hammerObject.SetActive(true);
                    Building.isBuilding = true;
                    buildManager.ChangeCurrentBuilding(27);
                    break;
                case 55:
                    ResetButtons();

                    if (ProtectedPrefs.GetInt("Bread") >= 1)
                    {
                        if (playerStats.currentHungry < 90f)
                        {
                            ProtectedPrefs.SetInt("Bread", ProtectedPrefs.GetInt("Bread") - 1);
                            playerStats.currentHungry += 15f;
                            AudiosManager.instance.PlayingSound("Eat");
                        }
                        else
                        {
                            MessageArray.message.Add(Localization.GetText("Hungry"));
                        }
                    }
                    break;
                case 56:
                    ResetButtons();
                    hammerObject.SetActive(true);
                    Building.isBuilding = true;
                    buildManager.ChangeCurrentBuilding(28);
                    break;
                case 57:
                    ResetButtons();
                    hammerObject.SetActive(true);
                    Building.isBuilding = true;
                    buildManager.ChangeCurrentBuilding(29);
                    break;
                case 58:
                    ResetButtons();
                    hammerObject.SetActive(true);
                    Building.isBuilding = true;
                    buildManager.ChangeCurrentBuilding(30);
                    break;
                case 59:
                    ResetButtons();
                    hammerObject.SetActive(true);
                    Building.isBuilding = true;
                    buildManager.ChangeCurrentBuilding(31);
                    break;
                case 60:
                    ResetButtons();
                    hammerObject.SetActive(true);
                    Building.isBuilding = true;
                    buildManager.ChangeCurrentBuilding(32);
                    break;
                // Crowbar: shows both button and model, and moves quest step 16 to 18 (NeedQuest
                // 19) on first selection at that step.
                case 62:
                    ResetButtons();
                    crowbarButton.SetActive(true);
                    crowbarObject.SetActive(true);

                    if (ProtectedPrefs.GetInt("Quest") == 16)
                    {
                        ProtectedPrefs.SetInt("Quest", 18);
                        ProtectedPrefs.SetInt("NeedQuest", 19);
                    }
                    break;
                // Rifle: the PistolTake animation is set after ResetButtons, which would otherwise
                // have put the player back to Idle.
                case 63:
                    ResetButtons();
                    rifleButton.SetActive(true);
                    rifleObject.SetActive(true);
                    animationManager.animationState = animationManager.PistolTake;
                    break;
                case 64:
                    ResetButtons();
                    hammerObject.SetActive(true);
                    Building.isBuilding = true;
                    buildManager.ChangeCurrentBuilding(33);
                    break;
                case 65:
                    ResetButtons();
                    hammerObject.SetActive(true);
                    Building.isBuilding = true;
                    buildManager.ChangeCurrentBuilding(34);
                    break;
                case 66:
                    ResetButtons();
                    hammerObject.SetActive(true);
                    Building.isBuilding = true;
                    buildManager.ChangeCurrentBuilding(35);
                    break;
                case 67:
                    ResetButtons();
                    hammerObject.SetActive(true);
                    Building.isBuilding = true;
                    buildManager.ChangeCurrentBuilding(36);
                    break;
                case 68:
                    ResetButtons();
                    hammerObject.SetActive(true);
                    Building.isBuilding = true;
                    buildManager.ChangeCurrentBuilding(37);
                    break;
                case 69:
                    ResetButtons();
                    hammerObject.SetActive(true);
                    Building.isBuilding = true;
                    buildManager.ChangeCurrentBuilding(38);
                    break;
                case 70:
                    ResetButtons();
                    hammerObject.SetActive(true);
                    Building.isBuilding = true;
                    buildManager.ChangeCurrentBuilding(39);
                    break;
                case 71:
                    ResetButtons();
                    hammerObject.SetActive(true);
                    Building.isBuilding = true;
                    buildManager.ChangeCurrentBuilding(40);
                    break;
                // Raw animal meat: 10 hunger plus NeedCook, like the raw shark meat.
                case 72:
                    ResetButtons();

                    if (ProtectedPrefs.GetInt("AnimalMeat") >= 1)
                    {
                        if (playerStats.currentHungry < 90f)
                        {
                            ProtectedPrefs.SetInt("AnimalMeat", ProtectedPrefs.GetInt("AnimalMeat") - 1);
                            playerStats.currentHungry += 10f;
                            AudiosManager.instance.PlayingSound("Eat");
                            MessageArray.message.Add(Localization.GetText("NeedCook"));
                        }
                        else
                        {
                            MessageArray.message.Add(Localization.GetText("Hungry"));
                        }
                    }
                    break;
                // Cooked animal meat matches cooked shark: 40 hunger and 10 thirst while either
                // stat is below 90.
                case 73:
                    ResetButtons();

                    if (ProtectedPrefs.GetInt("AnimalMeatCooked") >= 1)
                    {
                        if (playerStats.currentHungry < 90f || playerStats.currentThirst < 90f)
                        {
                            ProtectedPrefs.SetInt("AnimalMeatCooked", ProtectedPrefs.GetInt("AnimalMeatCooked") - 1);
                            playerStats.currentHungry += 40f;
                            playerStats.currentThirst += 10f;
                            AudiosManager.instance.PlayingSound("Eat");
                        }
                        else
                        {
                            MessageArray.message.Add(Localization.GetText("Hungry"));
                        }
                    }
                    break;
                // Bandage: used only when health is below 85 and adds 20, so the highest result
                // from this method is just under 105. Unlike food, a refusal shows no message.
                case 75:
                    ResetButtons();

                    if (ProtectedPrefs.GetInt("Bandage") >= 1 && playerStats.currentHealth < 85f)
                    {
                        ProtectedPrefs.SetInt("Bandage", ProtectedPrefs.GetInt("Bandage") - 1);
                        playerStats.currentHealth += 20f;
                    }
                    break;
                case 76:
                    ResetButtons();
                    hammerObject.SetActive(true);
                    Building.isBuilding = true;
                    buildManager.ChangeCurrentBuilding(41);
                    break;
                case 77:
                    ResetButtons();
                    hammerObject.SetActive(true);
                    Building.isBuilding = true;
                    buildManager.ChangeCurrentBuilding(42);
                    break;
                case 78:
                    ResetButtons();
                    hammerObject.SetActive(true);
                    Building.isBuilding = true;
                    buildManager.ChangeCurrentBuilding(43);
                    break;
                case 79:
                    ResetButtons();
                    hammerObject.SetActive(true);
                    Building.isBuilding = true;
                    buildManager.ChangeCurrentBuilding(44);
                    break;
                // Binoculars only show their button; no held model or animation is set.
                case 81:
                    ResetButtons();
                    binocularButton.SetActive(true);
                    break;
                case 82:
                    ResetButtons();
                    hammerObject.SetActive(true);
                    Building.isBuilding = true;
                    buildManager.ChangeCurrentBuilding(45);
                    break;
                case 83:
                    ResetButtons();
                    hammerObject.SetActive(true);
                    Building.isBuilding = true;
                    buildManager.ChangeCurrentBuilding(46);
                    break;
                case 84:
                    ResetButtons();
                    hammerObject.SetActive(true);
                    Building.isBuilding = true;
                    buildManager.ChangeCurrentBuilding(47);
                    break;
                case 85:
                    ResetButtons();
                    hammerObject.SetActive(true);
                    Building.isBuilding = true;
                    buildManager.ChangeCurrentBuilding(48);
                    break;
                case 86:
                    ResetButtons();
                    hammerObject.SetActive(true);
                    Building.isBuilding = true;
                    buildManager.ChangeCurrentBuilding(49);
                    break;
                case 87:
                    ResetButtons();
                    hammerObject.SetActive(true);
                    Building.isBuilding = true;
                    buildManager.ChangeCurrentBuilding(50);
                    break;
                case 88:
                    ResetButtons();
                    hammerObject.SetActive(true);
                    Building.isBuilding = true;
                    buildManager.ChangeCurrentBuilding(51);
                    break;
                case 89:
                    ResetButtons();
                    hammerObject.SetActive(true);
                    Building.isBuilding = true;
                    buildManager.ChangeCurrentBuilding(52);
                    break;
                case 90:
                    ResetButtons();
                    hammerObject.SetActive(true);
                    Building.isBuilding = true;
                    buildManager.ChangeCurrentBuilding(53);
                    break;
                case 91:
                    ResetButtons();
                    hammerObject.SetActive(true);
                    Building.isBuilding = true;
                    buildManager.ChangeCurrentBuilding(54);
                    break;
                case 92:
                    ResetButtons();
                    hammerObject.SetActive(true);
                    Building.isBuilding = true;
                    buildManager.ChangeCurrentBuilding(55);
                    break;
                case 93:
                    ResetButtons();
                    hammerObject.SetActive(true);
                    Building.isBuilding = true;
                    buildManager.ChangeCurrentBuilding(56);
                    break;
                case 94:
                    ResetButtons();
                    hammerObject.SetActive(true);
                    Building.isBuilding = true;
                    buildManager.ChangeCurrentBuilding(57);
                    break;
                case 95:
                    ResetButtons();
                    hammerObject.SetActive(true);
                    Building.isBuilding = true;
                    buildManager.ChangeCurrentBuilding(58);
                    break;
                case 96:
                    ResetButtons();
                    hammerObject.SetActive(true);
                    Building.isBuilding = true;
                    buildManager.ChangeCurrentBuilding(59);
                    break;
                case 97:
                    ResetButtons();
                    hammerObject.SetActive(true);
                    Building.isBuilding = true;
                    buildManager.ChangeCurrentBuilding(60);
                    break;
                case 98:
                    ResetButtons();
                    hammerObject.SetActive(true);
                    Building.isBuilding = true;
                    buildManager.ChangeCurrentBuilding(61);
                    break;
                case 99:
                    ResetButtons();
                    hammerObject.SetActive(true);
                    Building.isBuilding = true;
                    buildManager.ChangeCurrentBuilding(62);
                    break;
                case 100:
                    ResetButtons();
                    hammerObject.SetActive(true);
                    Building.isBuilding = true;
                    buildManager.ChangeCurrentBuilding(63);
                    break;
                case 101:
                    ResetButtons();
                    hammerObject.SetActive(true);
                    Building.isBuilding = true;
                    buildManager.ChangeCurrentBuilding(64);
                    break;
                case 102:
                    ResetButtons();
                    hammerObject.SetActive(true);
                    Building.isBuilding = true;
                    buildManager.ChangeCurrentBuilding(65);
                    break;
                case 103:
                    ResetButtons();
                    hammerObject.SetActive(true);
                    Building.isBuilding = true;
                    buildManager.ChangeCurrentBuilding(66);
                    break;
                case 104:
                    ResetButtons();
                    hammerObject.SetActive(true);
                    Building.isBuilding = true;
                    buildManager.ChangeCurrentBuilding(67);
                    break;
                case 105:
                    ResetButtons();
                    hammerObject.SetActive(true);
                    Building.isBuilding = true;
                    buildManager.ChangeCurrentBuilding(68);
                    break;
                case 106:
                    ResetButtons();
                    hammerObject.SetActive(true);
                    Building.isBuilding = true;
                    buildManager.ChangeCurrentBuilding(69);
                    break;
                case 107:
                    ResetButtons();
                    hammerObject.SetActive(true);
                    Building.isBuilding = true;
                    buildManager.ChangeCurrentBuilding(70);
                    break;
                // Ids with no case above land here. 2 equips the axe and 0 equips the default hook
                // with hookType 0; every other unlisted id, for example 1, 3 to 7, 9, 25, 27, 45
                // or 80, only unequips whatever was held.
                default:
                    switch (id)
                    {
                        case 2:
                            ResetButtons();
                            axeButton.SetActive(true);
                            axeObject.SetActive(true);
                            break;
                        case 0:
                            ResetButtons();
                            hookButton.SetActive(true);
                            hookButton.transform.GetChild(0).GetComponent<Image>().sprite = hookDefault;
                            hookController.hookType = 0;
                            break;
                        default:
                            ResetButtons();
                            break;
                    }
                    break;
            }
        }
        else if (waterScript.isWater && itemPanel.GetChild(slotID).childCount > 0)
        {
            MessageArray.message.Add(Localization.GetText("CantUse"));
        }

        // Runs for every path except the knife early return, so drag handlers reflect any counts
        // changed above.
        dHandlerUpdate();
    }

    private void Update()
    {
        // The hammer button follows the building flag each frame, but a showing hook button wins:
        // it hides the hammer and cancels build mode. A building item that also showed the hook
        // would therefore be cancelled on the next frame.
        if (!hookButton.activeSelf && Building.isBuilding)
        {
            hammerButton.SetActive(true);
        }
        else
        {
            hammerButton.SetActive(false);
            Building.isBuilding = false;
        }

        // Edge-triggered: unequips once on the frame the player enters water, and rearms when the
        // player leaves it.
        if (waterScript.isWater && !checkWater)
        {
            ResetButtons();
            checkWater = true;
        }
        else if (!waterScript.isWater && checkWater)
        {
            checkWater = false;
        }

        if (!gm.pause && isSaved)
        {
            isSaved = false;
        }

        // Saves once per GameMenu pause. isSaved blocks repeats until an unpaused frame clears it.
        // At game over the save is skipped but isSaved is still set, so it isn't retried every
        // frame.
        if (gm.pause && !isSaved)
        {
            if (!playerStats.gameOver)
            {
                SaveItemsPanel();
                SaveInventory();
            }

            isSaved = true;
        }
    }

    /// <summary>
    /// Mirrors SaveInventory for the bar, using "ItemsPanelSlot" + slot index and deleting keys for
    /// empty slots.
    /// </summary>
    public void SaveItemsPanel()
    {
        for (int i = 0; i < itemPanel.childCount; i++)
        {
            if (itemPanel.GetChild(i).childCount > 0)
            {
                ProtectedPrefs.SetInt("ItemsPanelSlot" + i, itemPanel.GetChild(i).GetComponent<Slot>().ID);
            }
            else
            {
                ProtectedPrefs.DeleteKey("ItemsPanelSlot" + i);
            }
        }
    }

    /// <summary>
    /// Recreates bar items from the "ItemsPanelSlot" keys. Unlike LoadInventory it doesn't check
    /// whether the slot already holds a child, so every saved key adds an instance.
    /// </summary>
    public void LoadItemsPanel()
    {
        Debug.Log("xy debug Inventory::LoadItemPanel method executed...");
        for (int i = 0; i < itemPanel.childCount; i++)
        {
            if (ProtectedPrefs.HasKey("ItemsPanelSlot" + i))
            {
                Instantiate(itemsPrefabs[ProtectedPrefs.GetInt("ItemsPanelSlot" + i)], Vector2.zero, Quaternion.identity).transform.SetParent(itemPanel.GetChild(i));
            }
        }
    }

    /// <summary>
    /// Unequips everything: hides each tool button and held model, sets spearIndex to 0 and ends
    /// build mode. The Idle animation is set only on land, so a swimming animation is not
    /// overwritten in water. hammerButton is left to Update.
    /// </summary>
    public void ResetButtons()
    {
        Debug.Log("xy debug Inventory::ResetButtons method exectued...");
        if (!waterScript.isWater)
        {
            animationManager.animationState = animationManager.Idle;
        }

        hookButton.SetActive(false);
        axeButton.SetActive(false);
        spearButton.SetActive(false);
        hammerObject.SetActive(false);
        crowbarButton.SetActive(false);
        crowbarObject.SetActive(false);
        tvButton.SetActive(false);
        rifleButton.SetActive(false);
        rifleObject.SetActive(false);
        axeObject.SetActive(false);
        glassObject.SetActive(false);
        fishObject.SetActive(false);
        fishRodObject.SetActive(false);
        spearObject.SetActive(false);
        spearBooObject.SetActive(false);
        torchObject.SetActive(false);
        boat_lObject.SetActive(false);
        boat_rObject.SetActive(false);
        knife_lObject.SetActive(false);
        knife_rObject.SetActive(false);
        generatorButton.SetActive(false);
        knifeButton.SetActive(false);
        binocularButton.SetActive(false);
        spearIndex = 0;
        Building.isBuilding = false;
    }

    /// <summary>
    /// Gives a hook only if neither the bar nor the backpack already has id 0. If the bar is full,
    /// the hook goes to the backpack.
    /// </summary>
    public void AddHook()
    {
        // Writing "Hook" = 1 before adding means a later launch skips Awake's starting kit even if
        // both grids were full and the hook could not be placed.
        Debug.Log("xy debug Inventory::AddHook method exectued...");
        for (int i = 0; i < itemPanel.childCount; i++)
        {
            if (itemPanel.GetChild(i).childCount > 0 && itemPanel.GetChild(i).GetComponent<Slot>().ID == 0)
            {
                MessageArray.message.Add(Localization.GetText("HaveOne"));
                return;
            }
        }

        for (int i = 0; i < slotsPanel.childCount; i++)
        {
            if (slotsPanel.GetChild(i).childCount > 0 && slotsPanel.GetChild(i).GetComponent<Slot>().ID == 0)
            {
                MessageArray.message.Add(Localization.GetText("HaveOne"));
                return;
            }
        }
        ProtectedPrefs.SetInt("Hook", 1);
        if (!AddNewToItemsPanel(0, 1))
        {
            AddNewItemInInventory(0, 1);
        }
    }

    /// <summary>
    /// ResetButtons must run first because it hides both boat objects and sets Idle, which would
    /// undo the steps that follow.
    /// </summary>
    public void BoatAnimation()
    {
        Debug.Log("xy debug Inventory::BoatAnimation method exectued...");
        ResetButtons();
        animationManager.animationState = animationManager.Boat;
        boat_lObject.SetActive(true);
        boat_rObject.SetActive(true);
    }

    /// <summary>
    /// Hides the action, stats and crafts panels, ends any open dialogue, shows the inventory and
    /// refreshes every drag handler so the grid shows current counts. showInnterAds is called with
    /// 3 before any of this.
    /// </summary>
    public void OpenInventory()
    {
        Debug.Log("momo--点击清单--OpenInventory");
        MyAdvertisementManager.showInnterAds(3);
        Debug.Log("xy debug Inventory::OpenInventory method exectued...");
        buttonsPanel.SetActive(false);
        statsPanel.SetActive(false);
        craftsPanel.SetActive(false);
        dialogManager.EndDialogue();
        inventoryPanel.SetActive(true);
        dHandlerUpdate();
    }

    /// <summary>
    /// Restores the play layout. No handler refresh is made here; CloseCrafts and the add methods
    /// do that.
    /// </summary>
    public void CloseInventory()
    {
        Debug.Log("xy debug Inventory::CloseInventory method exectued...");
        inventoryPanel.SetActive(false);
        craftsPanel.SetActive(false);
        buttonsPanel.SetActive(true);
        statsPanel.SetActive(true);
    }

    /// <summary>
    /// The quick-use bar is hidden only while crafting and is shown again by CloseCrafts, not by
    /// CloseInventory. UpdateResourcesCount runs last, after the crafts panel is active.
    /// </summary>
    public void OpenCrafts()
    {
        Debug.Log("momo--点击工艺--OpenCrafts");
        MyAdvertisementManager.showInnterAds(3);
        Debug.Log("xy debug Inventory::OpenCrafts method exectued...");
        itemPanel.gameObject.SetActive(false);
        buttonsPanel.SetActive(false);
        statsPanel.SetActive(false);
        craftsPanel.SetActive(true);
        dialogManager.EndDialogue();
        inventoryPanel.SetActive(false);
        craftingManager.UpdateResourcesCount();
    }

    public void CloseCrafts()
    {
        Debug.Log("xy debug Inventory::CloseCrafts method exectued...");
        itemPanel.gameObject.SetActive(true);
        inventoryPanel.SetActive(false);
        craftsPanel.SetActive(false);
        buttonsPanel.SetActive(true);
        statsPanel.SetActive(true);
        dHandlerUpdate();
    }

    /// <summary>
    /// Saves both grids on quit unless the game is over, so a finished run doesn't write its items
    /// back.
    /// </summary>
    void OnApplicationQuit()
    {
        Debug.Log("xy debug Inventory::OnApplicationQuit method exectued..., this.playerStats.gameOver=" + playerStats.gameOver);
        if (!playerStats.gameOver)
        {
            SaveItemsPanel();
            SaveInventory();
        }
    }

    /// <summary>
    /// Unity calls this with true when the app goes to the background; only that direction saves,
    /// again skipped after game over.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        Debug.Log("xy debug Inventory::OnApplicationPause method exectued..., this.playerStats.gameOver=" + playerStats.gameOver + ", pauseStatus=" + pauseStatus);
        if (pauseStatus && !playerStats.gameOver)
        {
            SaveItemsPanel();
            SaveInventory();
        }
    }

    /// <summary>
    /// Calls UpdateInfo on every non-null handler. Add, remove, select and panel-opening methods
    /// end with this call so the drag handlers stay in step with the grids.
    /// </summary>
    public void dHandlerUpdate()
    {
        for (int i = 0; i < dHandler.Length; i++)
        {
            if (dHandler[i] != null)
            {
                dHandler[i].UpdateInfo();
            }
        }
    }
}
