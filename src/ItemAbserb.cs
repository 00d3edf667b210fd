/*
 * Reacts to colliders entering or leaving this object's trigger. Tagged pickups such as wood,
 * logs, leaves, coconuts, trees and boxes add to persistent counts in ProtectedPrefs and queue a
 * message line in MessageArray. An inventory entry is created only when a count was not yet
 * positive. Station and object triggers show interaction buttons on entry and hide them on exit,
 * and a few entries advance the Quest and NeedQuest keys. Boxes and a timed loop drive Unity Ads,
 * whose results restore Time.timeScale and either grant a doubled barrel reward or schedule the
 * next video.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using UnityEngine.Events;

public class ItemAbserb : MonoBehaviour
{
    /// <summary>
    /// Looked up by tag and name in Awake, so a Player-tagged object with AnimationManager and a
    /// GameController object with Inventory and Crafting must exist before this component wakes.
    /// </summary>
    private AnimationManager animationManager;
    private Inventory inventoryManager;
    private Crafting craftingManager;

    /// <summary>
    /// Static, so one flag is shared by every instance. Awake sets it true, and it gates only the
    /// pickup branch of OnTriggerEnter, not the button triggers.
    /// </summary>
    public static bool canAbserb;

    public GameObject barrelPanel;
    public GameObject craftsPanel;
    public GameObject tvButton;
    public GameObject cutAnimalButton;
    public GameObject generatorButton;
    public GameObject chestButton;
    /// <summary>
    /// The interaction button shown by the last station trigger. HideButton clears it, while
    /// OnTriggerExit hides the button through the collider instead and leaves this field set.
    /// </summary>
    private GameObject currButtonTrigered;
    /// <summary>
    /// Counts boxes opened since the last reset and runs from 0 to 9. The sixth box triggers the
    /// rewarded ad, and the tenth resets it to 0.
    /// </summary>
    private int barrelCount;

    private void Awake()
    {
        Debug.Log("wq debug ItemAbserb::Awake method exectued...");
        currButtonTrigered = null;
        canAbserb = true;
        barrelPanel.SetActive(false);
        tvButton.SetActive(false);
        cutAnimalButton.SetActive(false);
        generatorButton.SetActive(false);
        animationManager = GameObject.FindGameObjectWithTag("Player").GetComponent<AnimationManager>();
        inventoryManager = (Inventory)GameObject.Find("GameController").GetComponent(typeof(Inventory));
        craftingManager = (Crafting)GameObject.Find("GameController").GetComponent(typeof(Crafting));
        // Child 1 of the panel holds the Yes label and child 0 the No label, each as the Text on
        // its first child, so reordering that hierarchy would swap or break these labels.
        barrelPanel.transform.GetChild(1).GetChild(0).GetComponent<Text>().text = Localization.GetText("Yes");
        barrelPanel.transform.GetChild(0).GetChild(0).GetComponent<Text>().text = Localization.GetText("No");
    }


    void Start()
    {
        Debug.Log("wq debug ItemAbserb::Awake method exectued..., ProtectedPrefs.GetInt(Metal)=" + ProtectedPrefs.GetInt("Metal"));
        // The interstitial loop starts only when the Metal count, which barrel scrap adds to, is
        // above 750. The first video waits 240 seconds.
        if (ProtectedPrefs.GetInt("Metal") > 750)
        { StartCoroutine(WaitBeforeShow(240)); }
    }

    void OnTriggerEnter(Collider other)
    {
        Debug.Log("wq debug ItemAbserb::OnTriggerEnter method exectued...,ItemAbserb.canAbserb=" + ItemAbserb.canAbserb + ", tag=" + other.gameObject.tag);
        if (ItemAbserb.canAbserb)
        {
            // Hook objects are destroyed on contact but give nothing and queue no message.
            if (other.gameObject.tag == "Hook")
            { Destroy(other.gameObject); }
            
            if (other.gameObject.tag == "Wood")
            {
                animationManager.animationState = new AnimationManager.AnimationHandle(animationManager.TakeItem);
                // Every resource follows one pattern. A positive stored count is just incremented,
                // while a zero or absent count is set and AddNewItemInInventory is called, so new
                // inventory entries are only added for resources that had none.
                if (ProtectedPrefs.GetInt("Wood") > 0)
                { ProtectedPrefs.SetInt("Wood", ProtectedPrefs.GetInt("Wood") + 1); }
                else
                {
                    ProtectedPrefs.SetInt("Wood", 1);
                    inventoryManager.AddNewItemInInventory(3, 1);
                }
                Destroy(other.gameObject);
                MessageArray.message.Add("+1 "+Localization.GetText("Wood"));
            }

            else if (other.gameObject.tag == "BigWood")
            {
                animationManager.animationState = new AnimationManager.AnimationHandle(animationManager.TakeItem);
                if (ProtectedPrefs.GetInt("BigWood") > 0)
                { ProtectedPrefs.SetInt("BigWood", ProtectedPrefs.GetInt("BigWood") + 1); }
                else
                {
                    ProtectedPrefs.SetInt("BigWood", 1);
                    inventoryManager.AddNewItemInInventory(4, 1);
                }
                Destroy(other.gameObject);
                MessageArray.message.Add("+1 "+Localization.GetText("Log"));
            }


            else if (other.gameObject.tag == "Box")
            {
		        animationManager.animationState = new AnimationManager.AnimationHandle(animationManager.TakeItem);
		        // barrelCount is checked before the increment, so the sixth box in each cycle
		        // starts the rewarded ad instead of giving items. That box's items then come only
		        // from HandleShowResult, doubled, and only if the ad finishes.
		        if (barrelCount == 5)
		        { StartCoroutine(ShowAdWhenReady()); }
		        else
		        { GetBarrelItems(1); }
                barrelCount += 1;
		        if (barrelCount >= 10)
		        {
                    // Reaching ten boxes while Quest is 11 moves it to 12 and sets NeedQuest to
                    // 13. At any other quest value only the counter resets.
                    if (ProtectedPrefs.GetInt("Quest") == 11)
                    {
                        ProtectedPrefs.SetInt("Quest", 12);
                        ProtectedPrefs.SetInt("NeedQuest", 13);
                    }
                    barrelCount = 0;
                }  
		        Destroy(other.gameObject);
	        }
	

            else if (other.gameObject.tag == "Leaves")
            {
                animationManager.animationState = new AnimationManager.AnimationHandle(animationManager.TakeItem);
                if (ProtectedPrefs.GetInt("Leaves") > 0)
                { ProtectedPrefs.SetInt("Leaves", ProtectedPrefs.GetInt("Leaves") + 1); }
                else
                {
                    ProtectedPrefs.SetInt("Leaves", 1);
                    inventoryManager.AddNewItemInInventory(5, 1);
                }
                Destroy(other.gameObject);
                MessageArray.message.Add("+1 "+Localization.GetText("Leaves"));
            }

            else if (other.gameObject.tag == "Coconut")
            {
                animationManager.animationState = new AnimationManager.AnimationHandle(animationManager.TakeItem);
                // Coconuts give two per pickup, both when adding to an existing count and when
                // creating the entry.
                if (ProtectedPrefs.GetInt("Coconut") > 0)
                { ProtectedPrefs.SetInt("Coconut", ProtectedPrefs.GetInt("Coconut") + 2); }
                else
                {
                    ProtectedPrefs.SetInt("Coconut", 2);
                    inventoryManager.AddNewItemInInventory(24, 2);
                }
                Destroy(other.gameObject);
                MessageArray.message.Add("+2 "+Localization.GetText("Coconut"));
            }


            else if (other.gameObject.tag == "TreeItem")
            {
                animationManager.animationState = new AnimationManager.AnimationHandle(animationManager.TakeItem);
                int rand;
                // Random.Range with int bounds excludes the upper value, so a tree with scale y
                // below 0.9 always yields 1 log and a larger one always 3. Leaves are four times
                // that, for example 3 logs and 12 leaves.
                if (other.transform.localScale.y < 0.9f)
                { rand = Random.Range(1, 2); }
                else
                { rand = Random.Range(3, 4); }


                if (ProtectedPrefs.GetInt("BigWood") > 0)
                { ProtectedPrefs.SetInt("BigWood", ProtectedPrefs.GetInt("BigWood") + rand); }
                else
                {
                    ProtectedPrefs.SetInt("BigWood", rand);
                    inventoryManager.AddNewItemInInventory(4, rand);
                }

                MessageArray.message.Add("+" + rand + " " + Localization.GetText("Log"));

                if (ProtectedPrefs.GetInt("Leaves") > 0)
                { ProtectedPrefs.SetInt("Leaves", ProtectedPrefs.GetInt("Leaves") + rand*4); }
                else
                {
                    ProtectedPrefs.SetInt("Leaves", rand*4);
                    inventoryManager.AddNewItemInInventory(5, rand*4);
                }

                // The tree object is not destroyed here. Its PalmTree component handles the new
                // tree, so every TreeItem collider must carry PalmTree.
                other.gameObject.GetComponent<PalmTree>().SpawnNewTree();

                MessageArray.message.Add("+" + rand*4 + " " + Localization.GetText("Leaves"));
            }
            // Crafting counts are refreshed only while the crafts panel is visible. dHandlerUpdate
            // runs after any contact while pickups are enabled, even when no tag matched.
            if (craftsPanel.activeSelf)
            {
                craftingManager.UpdateResourcesCount();
            }
            inventoryManager.dHandlerUpdate();
        }

         // These station triggers work regardless of canAbserb. Each expects its button at child 0
         // of child 1, and that object is remembered for HideButton.
         if (other.gameObject.tag == "WaterFilter" || other.gameObject.tag == "Cooking" || other.gameObject.tag == "Mill" || other.gameObject.tag == "Stove" ||
             other.gameObject.tag == "FishTrap" || other.gameObject.tag == "Hoist" || other.gameObject.tag == "Gun" || other.gameObject.tag == "Bed" ||
             other.gameObject.tag == "Sawmill" || other.gameObject.tag == "Boat" || other.gameObject.tag == "Pier")
        {
            // Hoist leaves other buttons as they are, while every other station calls ResetButtons
            // before showing its own.
            if (other.gameObject.tag != "Hoist")
            { inventoryManager.ResetButtons(); }
            currButtonTrigered = other.transform.GetChild(1).GetChild(0).gameObject;
            currButtonTrigered.SetActive(true);
            // Entering a Cooking trigger while Quest is 13 moves it to 14 and sets NeedQuest to
            // 15.
            if (other.gameObject.tag == "Cooking" && ProtectedPrefs.GetInt("Quest") == 13)
            {
                    ProtectedPrefs.SetInt("Quest", 14);
                    ProtectedPrefs.SetInt("NeedQuest", 15);
            }
        }

        if (other.gameObject.tag == "HoistCall")
        {
            // The HoistCall component is enabled only while the trigger is occupied; OnTriggerExit
            // disables it again.
            other.transform.GetComponent<HoistCall>().enabled = true;
            
        }
       
        if (other.gameObject.tag == "TV")
        { 
            inventoryManager.ResetButtons();
            tvButton.SetActive(true);
        }

        if (other.gameObject.tag == "Chest")
        { 
            inventoryManager.ResetButtons();
            chestButton.SetActive(true);
        }

        if (other.gameObject.tag == "GeneratorTrigger")
        { 
            inventoryManager.ResetButtons();
            generatorButton.SetActive(true);
        }

        if (other.gameObject.tag == "Island")
        { 
            // The static island flag stays true until the Island trigger is left. Entering it
            // while Quest is 21 moves it to 22 and sets NeedQuest to 24.
            FirstPersonController.isIsland = true;
            if (ProtectedPrefs.GetInt("Quest") == 21)
            {
                ProtectedPrefs.SetInt("Quest", 22);
                ProtectedPrefs.SetInt("NeedQuest", 24);
            }
        }

        if (other.gameObject.tag == "EnemyDeath")
        { 
            // The cut button appears only with a positive Knife count; otherwise the NEED_KNIFE
            // message is queued on each entry.
            if (ProtectedPrefs.GetInt("Knife") > 0)
            {
                inventoryManager.ResetButtons();
                cutAnimalButton.SetActive(true);
            }
            else
            {
                MessageArray.message.Add(Localization.GetText("NEED_KNIFE"));
            }
        }

    }

    /// <summary>
    /// Hides and forgets the last station button. If none is set it does nothing, so calling it
    /// twice has no further effect.
    /// </summary>
    public void HideButton()
    {
        Debug.Log("wq debug ItemAbserb::HideButton method exectued...");
        if (currButtonTrigered != null)
        {
            currButtonTrigered.SetActive(false);
            currButtonTrigered = null;
        }
    }

    /// <summary>
    /// Mirrors OnTriggerEnter, so each button shown on entry is hidden on exit. The station button
    /// is read from the collider's hierarchy rather than from currButtonTrigered.
    /// </summary>
    void OnTriggerExit(Collider other)
    {
       if (other.gameObject.tag == "WaterFilter" || other.gameObject.tag == "Cooking" || other.gameObject.tag == "Mill" || other.gameObject.tag == "Stove" || 
           other.gameObject.tag == "FishTrap" || other.gameObject.tag == "Hoist" || other.gameObject.tag == "Gun" || other.gameObject.tag == "Bed" || 
           other.gameObject.tag == "Sawmill"  || other.gameObject.tag == "Boat" || other.gameObject.tag == "Pier")
        {
            other.transform.GetChild(1).GetChild(0).gameObject.SetActive(false);
        }

        if (other.gameObject.tag == "HoistCall")
        { other.transform.GetComponent<HoistCall>().enabled = false; }

        if (other.gameObject.tag == "TV")
        { tvButton.SetActive(false); }

        if (other.gameObject.tag == "Chest")
        { chestButton.SetActive(false); }

        if (other.gameObject.tag == "GeneratorTrigger")
        { generatorButton.SetActive(false); }

        // Clears the static flag set on island entry. The quest values are not touched on exit.
        if (other.gameObject.tag == "Island")
        { FirstPersonController.isIsland = false; }

        if (other.gameObject.tag == "EnemyDeath")
        { cutAnimalButton.SetActive(false); }
    }

    /// <summary>
    /// Closes the barrel panel and starts the rewarded ad, whose finished result grants doubled
    /// barrel items.
    /// </summary>
    public void ShowVideoAd()
    {
        Debug.Log("wq debug ItemAbserb::ShowVideoAd method exectued...");
        barrelPanel.SetActive(false);
        StartCoroutine(ShowAdWhenReady());
    }

	/// <summary>
	/// WaitForSeconds counts scaled game time, so the near-zero timeScale set during an ad
	/// stretches any wait that is running at that moment.
	/// </summary>
	IEnumerator WaitBeforeShow (int t)
	{ 
		Debug.Log("wq debug ItemAbserb::WaitBeforeShow method exectued...");
		yield return new WaitForSeconds(t);
		StartCoroutine(ShowAdVideo());
	}

	IEnumerator ShowAdVideo ()
	{
	   Debug.Log("wq debug ItemAbserb::ShowAdVideo method exectued...");
		// Polls once per frame until the video placement is ready, with no time limit.
		while (!Advertisement.IsReady("video")) 
		{
	 		yield return null;
		}

		// Show the ad:
		var options = new ShowOptions {resultCallback = HandleVideoResult};
		// Game time is slowed almost to a stop while the ad plays. The result handler sets it back
		// to 1 in each of its three cases.
		Time.timeScale = 0.0001f;
		Advertisement.Show("video", options);
	}
	
		IEnumerator ShowAdWhenReady ()
	{
	  Debug.Log("wq debug ItemAbserb::ShowAdWhenReady method exectued...");
		while (!Advertisement.IsReady("rewardedVideo")) 
		{
	 		yield return null;
		}

		// Show the ad:
		var options = new ShowOptions {resultCallback = HandleShowResult};
		Time.timeScale = 0.0001f;
		Advertisement.Show("rewardedVideo", options);
	}

	/// <summary>
	/// Callback for the rewarded placement. Only a finished ad grants a barrel reward, with
	/// multiplier 2, while skipped or failed ads give nothing.
	/// </summary>
	void HandleShowResult (ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Time.timeScale = 1;
				GetBarrelItems(2);
                break;
            case ShowResult.Skipped:
				Time.timeScale = 1;
                Debug.Log("The ad was skipped before reaching the end.");
                break;
            case ShowResult.Failed:
				Time.timeScale = 1;
                Debug.LogError("The ad failed to be shown.");
                break;
        }
    }

	/// <summary>
	/// Keeps the interstitial loop going. The next video is scheduled 300 seconds after a finished
	/// ad, 240 after a skip and 180 after a failure.
	/// </summary>
	void HandleVideoResult (ShowResult result)
    {
        switch (result)
        {
            case ShowResult.Finished:
                Time.timeScale = 1;
				StartCoroutine(WaitBeforeShow(300));
                break;
            case ShowResult.Skipped:
				Time.timeScale = 1;
				StartCoroutine(WaitBeforeShow(240));
                break;
            case ShowResult.Failed:
				Time.timeScale = 1;
				StartCoroutine(WaitBeforeShow(180));
                break;
        }
    }
    /// <summary>
    /// Closes the barrel panel without showing an ad or granting items.
    /// </summary>
    public void DropBarrel()
	{ barrelPanel.SetActive(false); }

	/// <summary>
	/// multiplier scales the amounts: 1 for a normal barrel and 2 after a finished rewarded ad. Wood
	/// and logs share the same roll, 1 to 7 times multiplier. Scrap and leaves are 1 to 4 times
	/// multiplier, and potato is 0 or 1.
	/// </summary>
	void GetBarrelItems(int multiplier)
	{
		// For example, with multiplier 2 and rolls 3, 2, 4 and 1, this gives 6 wood, 6 logs, 4
		// scrap, 8 leaves and 1 potato. Potato is never multiplied.
		int woodCount = Random.Range(1,8) * multiplier;
		int scrapCount = Random.Range(1,5) * multiplier;
		int leavesCount = Random.Range(1,5) * multiplier;
        int potatoCount = Random.Range(0, 2);
		
		// With multiplier 1 or 2 the wood, scrap and leaves counts are at least 1, so these three
		// checks always pass and only the potato check can skip.
		if (woodCount > 0)
		{
        MessageArray.message.Add("+" + woodCount + " "+Localization.GetText("Wood"));
        MessageArray.message.Add("+" + woodCount + " "+Localization.GetText("Log"));
		}
		
		if (scrapCount > 0)
		{
		MessageArray.message.Add("+" + scrapCount + " "+Localization.GetText("Scrap"));
			// One PalmBob is given when scrap is above 2. With multiplier 2 this happens whenever
			// the base roll is 2 or more.
			if (scrapCount > 2)
			{ MessageArray.message.Add("+1 "+Localization.GetText("Palm")); }
		}
		
		if (leavesCount > 0)
		{ MessageArray.message.Add("+" + leavesCount + " "+Localization.GetText("Leaves")); }
			
		if (potatoCount > 0)
		{ MessageArray.message.Add("+" + potatoCount + " "+Localization.GetText("Potato")); }

		// Messages are queued before storage. Wood and BigWood both receive woodCount, so one roll
		// adds to two resources.
		if (ProtectedPrefs.GetInt("Wood") > 0)
		{ ProtectedPrefs.SetInt("Wood", ProtectedPrefs.GetInt("Wood") + woodCount); }
		else if (woodCount > 0)
		{ 
			ProtectedPrefs.SetInt("Wood", woodCount);
			inventoryManager.AddNewItemInInventory(3, woodCount); 
		}

        if (ProtectedPrefs.GetInt("BigWood") > 0)
        { ProtectedPrefs.SetInt("BigWood", ProtectedPrefs.GetInt("BigWood") + woodCount); }
        else if (woodCount > 0)
        {
            ProtectedPrefs.SetInt("BigWood", woodCount);
            inventoryManager.AddNewItemInInventory(4, woodCount);
        }

        if (ProtectedPrefs.GetInt("Leaves") > 0)
		{ ProtectedPrefs.SetInt("Leaves", ProtectedPrefs.GetInt("Leaves") + leavesCount); }
		else if (leavesCount > 0)
		{ 
			ProtectedPrefs.SetInt("Leaves", leavesCount);
			inventoryManager.AddNewItemInInventory(5, leavesCount); 
		}
			
		// PalmBob uses the same scrap-above-2 test as its message and always adds exactly one.
		if (scrapCount > 2)
		{
			if (ProtectedPrefs.GetInt("PalmBob") > 0)
			{ ProtectedPrefs.SetInt("PalmBob", ProtectedPrefs.GetInt("PalmBob") + 1); }
			else
			{
				ProtectedPrefs.SetInt("PalmBob", 1);
				inventoryManager.AddNewItemInInventory(6, 1);
			}
		}
		
		// Scrap is stored under the Metal key, which is the count Start compares with 750.
		if (ProtectedPrefs.GetInt("Metal") > 0)
		{ ProtectedPrefs.SetInt("Metal", ProtectedPrefs.GetInt("Metal") + scrapCount); }
		else if (scrapCount > 0)
		{ 
			ProtectedPrefs.SetInt("Metal", scrapCount);
			inventoryManager.AddNewItemInInventory(7, scrapCount); 
		}
		
		// A zero potato roll leaves the count unchanged and adds no inventory entry.
		if (ProtectedPrefs.GetInt("Potato") > 0)
		{ ProtectedPrefs.SetInt("Potato", ProtectedPrefs.GetInt("Potato") + potatoCount); }
		else if (potatoCount > 0)
		{ 
			ProtectedPrefs.SetInt("Potato", potatoCount);
			inventoryManager.AddNewItemInInventory(8, potatoCount); 
		}

    }
}
