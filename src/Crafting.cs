/*
 * Builds the crafting menu from the inspector-configured recipe list and turns menu clicks into
 * crafted items stored as integer counts in ProtectedPrefs. Awake finds the shared Inventory and
 * shows or hides the lock panel, and Start then creates one UI panel per listed recipe under the
 * panel matching its type. Each panel gets a resource row per required resource and click handlers
 * that call Craft or the rewarded-ad path with the recipe's list index. Craft and RewardCraft
 * share the same owned-item check and quest updates, but only Craft checks and spends resources.
 * Both refresh the tracked resource widgets and the inventory afterwards.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class Crafting : MonoBehaviour {

	/// <summary>
	/// Decides which of the three view panels (componentsPanel, toolsPanel, upgradesPanel) a
	/// recipe's UI panel is parented to in Start.
	/// </summary>
	[SerializeField]
	public enum CraftType : int { COMPONENTS, TOOLS, UPGRADES };

	[System.Serializable]
	public class CraftItem
	{ 
		public string name;
		public CraftType itemType;
		public Sprite itemSprite;
		/// <summary>
		/// Passed to Inventory.AddNewItemInInventory the first time this recipe is crafted, when
		/// its stored count goes from zero or less to a positive value.
		/// </summary>
		public int inventoryID;
		/// <summary>
		/// ProtectedPrefs key holding how many of this item the player has. Craft and RewardCraft
		/// also compare it against fixed names to pick special behaviour.
		/// </summary>
		public string prefsTag;

		[Header("NEED RESOURCES:")]	
		public int leavesCount;
		public int ropesCount;
		public int scrapCount;
		public int woodCount;
		public int legCount;
		public int palmCount;
		public int antennCount;
		public int skinCount;
		/// <summary>
		/// When false, Start builds no panel for the entry. The entry still stays in the list, so
		/// the indices of later entries are unchanged.
		/// </summary>
		public bool includeToCrafts = true;
	}

	[Header("CRAFT VIEW:")]	
	public Transform componentsPanel;
	public Transform toolsPanel;
	public Transform upgradesPanel;
	/// <summary>
	/// Panel layout assumed by Start: child 0 Image for the item sprite, child 1 Text for the
	/// localized name, child 2 container for resource rows, child 3 EventTrigger for crafting,
	/// child 4 Button with EventTrigger for the video reward.
	/// </summary>
	public GameObject itemPanelPrefab;
	/// <summary>
	/// One is instantiated per required resource. Its root Image shows the resource icon, and its
	/// child 0 must carry a ResourceUpdate component.
	/// </summary>
	public GameObject resourcesPrefab;
	public GameObject lockPanel;

	[Header("RESOURCES ICONS:")]	
	public Sprite leavesSprite;
	public Sprite ropesSprite;
	public Sprite scrapSprite;
	public Sprite woodSprite;
	public Sprite legSprite;
	public Sprite palmSprite;
	public Sprite antennSprite;
	public Sprite skinSprite;

	[Header("CRAFTS LIST:")]	
	public List<CraftItem> crafts = new List<CraftItem>();

	/// <summary>
	/// Looked up in Awake from the GameController object, so that object must exist with an
	/// Inventory component before Craft or RewardCraft runs.
	/// </summary>
	private Inventory inventoryManager;
	/// <summary>
	/// Filled in Start with every resource widget created. UpdateResourcesCount walks it after each
	/// successful craft.
	/// </summary>
	private List<ResourceUpdate> resourcesUpdate = new List<ResourceUpdate>();
	
	void Awake()
	{
		Debug.Log("wq debug Crafting::Awake method executed..., ProtectedPrefs.HasKey(Hammer)=" + ProtectedPrefs.HasKey("Hammer"));
		inventoryManager = (Inventory)GameObject.Find("GameController").GetComponent(typeof(Inventory));
		// Only the presence of the Hammer key is tested, not its value.
		if (!ProtectedPrefs.HasKey("Hammer"))
		{
			lockPanel.SetActive(true);
		}
		else
		{
			lockPanel.SetActive(false);
		}
	}

	void Start () {
		Debug.Log("wq debug Crafting::Start method executed..., this.crafts.Count=" + this.crafts.Count);
		for (int i = 0; i < crafts.Count; i ++)
		{
			// If the Hammer is already owned, its panel is skipped entirely. When NeedQuest is 5
			// or less, the quest pair is moved to 5/8, the same values Craft sets on the first
			// hammer craft.
			if (ProtectedPrefs.HasKey("Hammer") && crafts[i].prefsTag == "Hammer")
			{
				if (ProtectedPrefs.GetInt("NeedQuest") <= 5)
				{
					ProtectedPrefs.SetInt("Quest",5);
					ProtectedPrefs.SetInt("NeedQuest",8);
				}
			}
			else if (crafts[i].includeToCrafts)
			{
				GameObject itemPanel = Instantiate(itemPanelPrefab, Vector3.zero, Quaternion.identity);
				switch(crafts[i].itemType) 
				{
					case CraftType.COMPONENTS:
						itemPanel.transform.SetParent(componentsPanel.transform, false);
						break;
					case CraftType.TOOLS:
						itemPanel.transform.SetParent(toolsPanel.transform, false);
						Debug.Log("wq debug Crafting::Start tools name=" + crafts[i].name + ", i=" + i);
						break;
					case CraftType.UPGRADES:
						itemPanel.transform.SetParent(upgradesPanel.transform, false);
						break;
				}
				itemPanel.transform.localPosition = Vector3.zero;
				itemPanel.transform.GetChild(0).GetComponent<Image>().sprite = crafts[i].itemSprite;
				itemPanel.transform.GetChild(1).GetComponent<Text>().text = Localization.GetText(crafts[i].name);

				// The loop variable i is a single variable shared by every lambda, so without this
				// per-iteration copy every click handler would see crafts.Count once the loop
				// finishes.
				int buttonID = i;
				EventTrigger.Entry craftEntry = new EventTrigger.Entry();
				craftEntry.eventID = EventTriggerType.PointerClick;
				craftEntry.callback.AddListener( (eventData) => { Craft(buttonID); } );
				itemPanel.transform.GetChild(3).GetComponent<EventTrigger>().triggers.Add(craftEntry);
				// For these list indices the video button is made non-interactable and no
				// reward-ad handler is attached. For every other index, a click calls
				// AdmobAds.Instance.ShowRewardAd with the recipe index.
				if (i == 25 || i == 27 || i == 29 || i == 31 || i == 33 || i == 35 || i == 37 || i == 38 || i == 39 || i == 47 || i == 52 || i == 54 || i == 60) 
				{
					itemPanel.transform.GetChild(4).GetComponent<Button>().interactable = false;
				}
				else
				{
					EventTrigger.Entry videoEntry = new EventTrigger.Entry();
					videoEntry.eventID = EventTriggerType.PointerClick;
					videoEntry.callback.AddListener( (eventData) => { AdmobAds.Instance.ShowRewardAd(buttonID); } );
					itemPanel.transform.GetChild(4).GetComponent<EventTrigger>().triggers.Add(videoEntry);
				}
				
				// Each non-zero requirement adds one row under child 2 in a fixed order: leaves,
				// ropes, scrap, wood, leg, palm, antenn, skin. For example, a recipe needing 3
				// wood and 1 rope gets a rope row followed by a wood row.
				if (crafts[i].leavesCount > 0)
				{
					GameObject resource = Instantiate(resourcesPrefab, Vector3.zero, Quaternion.identity);
					resource.transform.SetParent(itemPanel.transform.GetChild(2), false);
					resource.transform.localPosition = Vector3.zero;
					resource.GetComponent<Image>().sprite = leavesSprite;
					resource.transform.GetChild(0).GetComponent<ResourceUpdate>().resourceType = ResourceUpdate.ResourceType.LEAVES;
					resource.transform.GetChild(0).GetComponent<ResourceUpdate>().count = crafts[i].leavesCount;
					resourcesUpdate.Add(resource.transform.GetChild(0).GetComponent<ResourceUpdate>());
				}
				if (crafts[i].ropesCount > 0)
				{
					GameObject resource = Instantiate(resourcesPrefab, Vector3.zero, Quaternion.identity);
					resource.transform.SetParent(itemPanel.transform.GetChild(2), false);
					resource.transform.localPosition = Vector3.zero;
					resource.GetComponent<Image>().sprite = ropesSprite;
					resource.transform.GetChild(0).GetComponent<ResourceUpdate>().resourceType = ResourceUpdate.ResourceType.ROPE;
					resource.transform.GetChild(0).GetComponent<ResourceUpdate>().count = crafts[i].ropesCount;
					resourcesUpdate.Add(resource.transform.GetChild(0).GetComponent<ResourceUpdate>());
				}
				if (crafts[i].scrapCount > 0)
				{
					GameObject resource = Instantiate(resourcesPrefab, Vector3.zero, Quaternion.identity);
					resource.transform.SetParent(itemPanel.transform.GetChild(2), false);
					resource.transform.localPosition = Vector3.zero;
					resource.GetComponent<Image>().sprite = scrapSprite;
					resource.transform.GetChild(0).GetComponent<ResourceUpdate>().resourceType = ResourceUpdate.ResourceType.SCRAP;
					resource.transform.GetChild(0).GetComponent<ResourceUpdate>().count = crafts[i].scrapCount;
					resourcesUpdate.Add(resource.transform.GetChild(0).GetComponent<ResourceUpdate>());
				}
				if (crafts[i].woodCount > 0)
				{
					GameObject resource = Instantiate(resourcesPrefab, Vector3.zero, Quaternion.identity);
					resource.transform.SetParent(itemPanel.transform.GetChild(2), false);
					resource.transform.localPosition = Vector3.zero;
					resource.GetComponent<Image>().sprite = woodSprite;
					resource.transform.GetChild(0).GetComponent<ResourceUpdate>().resourceType = ResourceUpdate.ResourceType.WOOD;
					resource.transform.GetChild(0).GetComponent<ResourceUpdate>().count = crafts[i].woodCount;
					resourcesUpdate.Add(resource.transform.GetChild(0).GetComponent<ResourceUpdate>());
				}
				if (crafts[i].legCount > 0)
				{
					GameObject resource = Instantiate(resourcesPrefab, Vector3.zero, Quaternion.identity);
					resource.transform.SetParent(itemPanel.transform.GetChild(2), false);
					resource.transform.localPosition = Vector3.zero;
					resource.GetComponent<Image>().sprite = legSprite;
					resource.transform.GetChild(0).GetComponent<ResourceUpdate>().resourceType = ResourceUpdate.ResourceType.LEG;
					resource.transform.GetChild(0).GetComponent<ResourceUpdate>().count = crafts[i].legCount;
					resourcesUpdate.Add(resource.transform.GetChild(0).GetComponent<ResourceUpdate>());
				}
				if (crafts[i].palmCount > 0)
				{
					GameObject resource = Instantiate(resourcesPrefab, Vector3.zero, Quaternion.identity);
					resource.transform.SetParent(itemPanel.transform.GetChild(2), false);
					resource.transform.localPosition = Vector3.zero;
					resource.GetComponent<Image>().sprite = palmSprite;
					resource.transform.GetChild(0).GetComponent<ResourceUpdate>().resourceType = ResourceUpdate.ResourceType.PALM;
					resource.transform.GetChild(0).GetComponent<ResourceUpdate>().count = crafts[i].palmCount;
					resourcesUpdate.Add(resource.transform.GetChild(0).GetComponent<ResourceUpdate>());
				}
				if (crafts[i].antennCount > 0)
				{
					GameObject resource = Instantiate(resourcesPrefab, Vector3.zero, Quaternion.identity);
					resource.transform.SetParent(itemPanel.transform.GetChild(2), false);
					resource.transform.localPosition = Vector3.zero;
					resource.GetComponent<Image>().sprite = antennSprite;
					resource.transform.GetChild(0).GetComponent<ResourceUpdate>().resourceType = ResourceUpdate.ResourceType.ANTENN;
					resource.transform.GetChild(0).GetComponent<ResourceUpdate>().count = crafts[i].antennCount;
					resourcesUpdate.Add(resource.transform.GetChild(0).GetComponent<ResourceUpdate>());
				}
				if (crafts[i].skinCount > 0)
				{
					GameObject resource = Instantiate(resourcesPrefab, Vector3.zero, Quaternion.identity);
					resource.transform.SetParent(itemPanel.transform.GetChild(2), false);
					resource.transform.localPosition = Vector3.zero;
					resource.GetComponent<Image>().sprite = skinSprite;
					resource.transform.GetChild(0).GetComponent<ResourceUpdate>().resourceType = ResourceUpdate.ResourceType.SKIN;
					resource.transform.GetChild(0).GetComponent<ResourceUpdate>().count = crafts[i].skinCount;
					resourcesUpdate.Add(resource.transform.GetChild(0).GetComponent<ResourceUpdate>());
				}
			}
		}


		// Runs after all panels exist, so every newly created VideoBtn under the components panel
		// is hidden. GetComponentsInChildren without includeInactive returns only active buttons.
		Button [] buttons = componentsPanel.GetComponentsInChildren<Button>(); 
		for(int i = 0; i < buttons.Length; ++i)
		{
			Debug.Log(
				"wq debug Crafting::Start  componentsPanel  button name = " 
				+ buttons[i].name
				+ ", gameobject name=" 
				+ buttons[i].gameObject.name 
				+ "   ,type= " 
				+ buttons[i].gameObject.GetType());
			if (buttons[i].name == "VideoBtn") 
			{
				buttons[i].gameObject.SetActive(false);
			}
		}

		// The first four active buttons under toolsPanel, in hierarchy order, are hidden, and so
		// are the parents of the second and fourth. This requires at least four active buttons
		// there, or the indexing throws.
		Button [] toolButtons = toolsPanel.GetComponentsInChildren<Button>(); 
		toolButtons[0].gameObject.SetActive(false);  
		toolButtons[1].gameObject.SetActive(false); 
		toolButtons[1].gameObject.transform.parent.gameObject.SetActive(false);
		toolButtons[2].gameObject.SetActive(false); 
		toolButtons[3].gameObject.SetActive(false); 
		toolButtons[3].gameObject.transform.parent.gameObject.SetActive(false);
		for(int i = 0; i < toolButtons.Length; ++i)
		{
			Debug.Log(
				"wq debug Crafting::Start  toolsPanel  button name = " 
				+ toolButtons[i].name
				+ ", gameobject name=" 
				+ toolButtons[i].gameObject.name
				+ "   ,type= " 
				+ toolButtons[i].gameObject.GetType());
			if (toolButtons[i].name == "VideoBtn") 
			{
				toolButtons[i].gameObject.SetActive(false);
			}
		}


		// Same VideoBtn hiding pass as above, applied to the upgrades panel.
		Button [] upgradeButtons = upgradesPanel.GetComponentsInChildren<Button>(); 
		for(int i = 0; i < upgradeButtons.Length; ++i)
		{
			Debug.Log(
				"wq debug Crafting::Start  upgradesPanel  button name = " 
				+ upgradeButtons[i].name
				+ ", gameobject name=" 
				+ upgradeButtons[i].gameObject.name 
				+ "   ,type= " 
				+ upgradeButtons[i].gameObject.GetType());
			if (upgradeButtons[i].name == "VideoBtn") 
			{
				upgradeButtons[i].gameObject.SetActive(false);
			}
		}

	}

	/// <summary>
	/// Takes an index into crafts. It refuses single-ownership items already held, and otherwise
	/// crafts only when every resource count is high enough. On success it grants the item, spends
	/// the resources and refreshes the UI. When resources are short it returns with no message.
	/// </summary>
	private void Craft(int i)
	{
		Debug.Log("wq debug Crafting::Craft method executed..., i=" + i + ", this.crafts[i].prefsTag=" + this.crafts[i].prefsTag);
		// Owned-item check. Boat looks at the BoatPosition key instead of a Boat key. Portal and
		// Generator also count as owned when a scene object with the PortalRaft or Generator tag
		// exists.
		if ((this.crafts[i].prefsTag == "Axe" && ProtectedPrefs.GetInt("Axe") > 0) ||
			(this.crafts[i].prefsTag == "Hammer" && ProtectedPrefs.GetInt("Hammer") > 0) ||
			(this.crafts[i].prefsTag == "Spear" && ProtectedPrefs.GetInt("Spear") > 0) ||
			(this.crafts[i].prefsTag == "Boat" && ProtectedPrefs.GetInt("BoatPosition") > 0)||
			(this.crafts[i].prefsTag == "Rifle" && ProtectedPrefs.GetInt("Rifle") > 0) ||
			(this.crafts[i].prefsTag == "Knife" && ProtectedPrefs.GetInt("Knife") > 0) ||
			(this.crafts[i].prefsTag == "Binocular" && ProtectedPrefs.GetInt("Binocular") > 0) ||
			(this.crafts[i].prefsTag == "Portal" && ProtectedPrefs.GetInt("Portal") > 0) ||
			(this.crafts[i].prefsTag == "Portal" && GameObject.FindGameObjectWithTag("PortalRaft") != null) ||
			(this.crafts[i].prefsTag == "Crowbar" && ProtectedPrefs.GetInt("Crowbar") > 0)||
			(this.crafts[i].prefsTag == "DevilHook" && ProtectedPrefs.GetInt("DevilHook") > 0) ||
			(this.crafts[i].prefsTag == "SpearBoo" && ProtectedPrefs.GetInt("SpearBoo") > 0)||
			(this.crafts[i].prefsTag == "Generator" && ProtectedPrefs.GetInt("Generator") > 0)||
			(this.crafts[i].prefsTag == "Generator" && GameObject.FindGameObjectWithTag("Generator") != null) ||
			(this.crafts[i].prefsTag == "FishRog" && ProtectedPrefs.GetInt("FishRog") > 0))
		{
			MessageArray.message.Add(Localization.GetText("HaveOne"));
			return;
		}
		else if (ProtectedPrefs.GetInt("Leaves") >= crafts[i].leavesCount &&
			ProtectedPrefs.GetInt("Ropes") >= crafts[i].ropesCount &&
			ProtectedPrefs.GetInt("Metal") >= crafts[i].scrapCount &&
			ProtectedPrefs.GetInt("Wood") >= crafts[i].woodCount &&
			ProtectedPrefs.GetInt("BigWood") >= crafts[i].legCount &&
			ProtectedPrefs.GetInt("PalmBob") >= crafts[i].palmCount &&
			ProtectedPrefs.GetInt("Antenna") >= crafts[i].antennCount &&
			ProtectedPrefs.GetInt("AnimalSkin") >= crafts[i].skinCount)
		{
			// Items already held get stacked: Bullets gain 4 per craft and everything else gains
			// 1. For example, 3 stored bullets become 7. Only this stacking branch skips
			// AddNewItemInInventory.
			if (ProtectedPrefs.GetInt(crafts[i].prefsTag) > 0)
			{
				if (crafts[i].prefsTag == "Bullets")
				{
					ProtectedPrefs.SetInt(crafts[i].prefsTag, ProtectedPrefs.GetInt(crafts[i].prefsTag) + 4);
				}
				else
				{
					ProtectedPrefs.SetInt(crafts[i].prefsTag, ProtectedPrefs.GetInt(crafts[i].prefsTag) + 1);
				}
			}
			else
			{
				// On a first craft, or when the stored count is zero or below, the count is set
				// outright (4 for Bullets, 1 otherwise) and the item is added to the inventory
				// once.
				if (crafts[i].prefsTag == "Bullets")
				{
					ProtectedPrefs.SetInt(crafts[i].prefsTag, 4);
				}
				else
				{
					ProtectedPrefs.SetInt(crafts[i].prefsTag, 1);
				}
				// The first hammer craft removes the lock panel and moves the quest pair to Quest
				// 5 and NeedQuest 8.
				if (crafts[i].prefsTag == "Hammer")
				{
					lockPanel.SetActive(false);
					ProtectedPrefs.SetInt("Quest",5);
					ProtectedPrefs.SetInt("NeedQuest",8);
				}
				inventoryManager.AddNewItemInInventory(crafts[i].inventoryID, 1);
			}

			// Resources are deducted only after the item is granted. Every deducted amount was
			// checked above, so no stored count goes negative here.
			if (crafts[i].leavesCount > 0)
			{
				ProtectedPrefs.SetInt("Leaves", ProtectedPrefs.GetInt("Leaves") - crafts[i].leavesCount);
			}
			if (crafts[i].ropesCount > 0)
			{
				ProtectedPrefs.SetInt("Ropes", ProtectedPrefs.GetInt("Ropes") - crafts[i].ropesCount);
			}
			if (crafts[i].scrapCount > 0)
			{
				ProtectedPrefs.SetInt("Metal", ProtectedPrefs.GetInt("Metal") - crafts[i].scrapCount);
			}
			if (crafts[i].woodCount > 0)
			{
				ProtectedPrefs.SetInt("Wood", ProtectedPrefs.GetInt("Wood") - crafts[i].woodCount);
			}
			if (crafts[i].legCount > 0)
			{
				ProtectedPrefs.SetInt("BigWood", ProtectedPrefs.GetInt("BigWood") - crafts[i].legCount);
			}
			if (crafts[i].palmCount > 0)
			{
				ProtectedPrefs.SetInt("PalmBob", ProtectedPrefs.GetInt("PalmBob") - crafts[i].palmCount);
			}
			if (crafts[i].antennCount > 0)
			{
				ProtectedPrefs.SetInt("Antenna", ProtectedPrefs.GetInt("Antenna") - crafts[i].antennCount);
			}
			if (crafts[i].skinCount > 0)
			{
				ProtectedPrefs.SetInt("AnimalSkin", ProtectedPrefs.GetInt("AnimalSkin") - crafts[i].skinCount);
			}
			// Refreshes the resource widgets first and then the inventory display, so both reflect
			// the new ProtectedPrefs values.
			UpdateResourcesCount();
			inventoryManager.dHandlerUpdate();
			// Crafting a Spear while Quest is 9 advances it to 11 and sets NeedQuest to 12. This
			// check runs on every successful Spear craft, not only the first.
			if (this.crafts[i].prefsTag == "Spear" && ProtectedPrefs.GetInt("Quest") == 9)
			{
				ProtectedPrefs.SetInt("Quest",11);
				ProtectedPrefs.SetInt("NeedQuest",12);
			}

		}
	}

	/// <summary>
	/// Asks each tracked resource widget to re-read its count. Destroyed Unity objects compare
	/// equal to null, so skipping null entries ignores widgets whose panels no longer exist.
	/// </summary>
	public void UpdateResourcesCount()
	{
		for (int i = 0; i < resourcesUpdate.Count; i ++)
		{
			if (resourcesUpdate[i] != null)
			{
				
				resourcesUpdate[i].NeedUpdate();
			}
		}
	}

	/// <summary>
	/// Runs the normal Craft path for the recipe at list index 2, so that recipe's resource
	/// requirements are checked and spent like a click on its panel.
	/// </summary>
	public void UnlockHammer()
	{
		Craft(2);
		
	}

	/// <summary>
	/// Grants the recipe at index i without checking or spending any resources. It uses the same
	/// owned-item refusal as Craft.
	/// </summary>
	public void RewardCraft(int i)
	{
		Debug.Log("wq debug Crafting::RewardCraft method executed...,i=" + i);
		if ((this.crafts[i].prefsTag == "Axe" && ProtectedPrefs.GetInt("Axe") > 0) ||
			(this.crafts[i].prefsTag == "Spear" && ProtectedPrefs.GetInt("Spear") > 0) ||
			(this.crafts[i].prefsTag == "Hammer" && ProtectedPrefs.GetInt("Hammer") > 0) ||
			(this.crafts[i].prefsTag == "Boat" && ProtectedPrefs.GetInt("BoatPosition") > 0) ||
			(this.crafts[i].prefsTag == "Rifle" && ProtectedPrefs.GetInt("Rifle") > 0) ||
			(this.crafts[i].prefsTag == "Knife" && ProtectedPrefs.GetInt("Knife") > 0) ||
			(this.crafts[i].prefsTag == "Binocular" && ProtectedPrefs.GetInt("Binocular") > 0) ||
			(this.crafts[i].prefsTag == "Portal" && ProtectedPrefs.GetInt("Portal") > 0) ||
			(this.crafts[i].prefsTag == "Portal" && GameObject.FindGameObjectWithTag("PortalRaft") != null) ||
			(this.crafts[i].prefsTag == "Crowbar" && ProtectedPrefs.GetInt("Crowbar") > 0)||
			(this.crafts[i].prefsTag == "DevilHook" && ProtectedPrefs.GetInt("DevilHook") > 0) ||
			(this.crafts[i].prefsTag == "SpearBoo" && ProtectedPrefs.GetInt("SpearBoo") > 0) ||
			(this.crafts[i].prefsTag == "Generator" && ProtectedPrefs.GetInt("Generator") > 0)||
			(this.crafts[i].prefsTag == "Generator" && GameObject.FindGameObjectWithTag("Generator") != null) ||
			(this.crafts[i].prefsTag == "FishRog" && ProtectedPrefs.GetInt("FishRog") > 0))
		{
			MessageArray.message.Add(Localization.GetText("HaveOne"));
			return;
		}
		// When the stored count is already positive, the item is stacked (+4 for Bullets, +1
		// otherwise) and the method returns. It then skips the widget refresh, the inventory
		// refresh and the Spear quest check below.
		if (ProtectedPrefs.GetInt(crafts[i].prefsTag) > 0)
		{
			if (crafts[i].prefsTag == "Bullets")
			{
				ProtectedPrefs.SetInt(crafts[i].prefsTag, ProtectedPrefs.GetInt(crafts[i].prefsTag) + 4);
				return;
			}
			ProtectedPrefs.SetInt(crafts[i].prefsTag, ProtectedPrefs.GetInt(crafts[i].prefsTag) + 1);
			return;
		}
		else
		{
			// Only the first grant reaches this branch. It sets the starting count, applies the
			// Hammer unlock, and adds the inventory item before the refreshes and quest check that
			// follow.
			if (crafts[i].prefsTag == "Bullets")
			{
				ProtectedPrefs.SetInt(crafts[i].prefsTag, 4);
			}
			else
			{
				ProtectedPrefs.SetInt(crafts[i].prefsTag, 1);
			}
			if (crafts[i].prefsTag == "Hammer")
			{
				lockPanel.SetActive(false);
				ProtectedPrefs.SetInt("Quest",5);
				ProtectedPrefs.SetInt("NeedQuest",8);
			}
			inventoryManager.AddNewItemInInventory(crafts[i].inventoryID, 1);
		}
		UpdateResourcesCount();
		inventoryManager.dHandlerUpdate();
		if (this.crafts[i].prefsTag == "Spear" && ProtectedPrefs.GetInt("Quest") == 9)
		{
			ProtectedPrefs.SetInt("Quest",11);
			ProtectedPrefs.SetInt("NeedQuest",12);
		}
	}
}
