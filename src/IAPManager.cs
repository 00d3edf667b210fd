/*
 * Sells products through Unity IAP and grants rewards for Unity Ads rewarded videos. Awake
 * localizes the shop labels and registers C_PRODUCTS ids as consumables and NC_PRODUCTS ids as
 * non-consumables. OnInitialized stores the store controller and extension provider in static
 * fields, which CheckBuyState, BuyProductID and RestorePurchases test before using the store. A
 * buy call records its array index in currentProductIndex, and ProcessPurchase later matches the
 * purchased id against that index to grant resources or god mode. Rewarded videos follow the same
 * pattern: currentItem holds the requested reward until HandleShowResult runs.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using UnityEngine.Purchasing.Security;
public class IAPManager : MonoBehaviour, IStoreListener
{
    public Text bandageName;
    public Text leavesName;
    public Text ropeName;
    public Text scrapName;
    public Text logName;
    public Text woodName;
    public Text gmName;
    /// <summary>
    /// Reward chosen in ShowRewardedAd and read in HandleShowResult. Values 0 to 8 grant something;
    /// any other value grants nothing.
    /// </summary>
    private int currentItem;
    private Inventory inventoryManager;
    private PlayerStats playerStats;
    /// <summary>
    /// Static, so the controller is shared by every IAPManager instance. It stays null until
    /// OnInitialized runs.
    /// </summary>
    private static IStoreController m_StoreController;
    private static IExtensionProvider m_StoreExtensionProvider; 
    /// <summary>
    /// Index into C_PRODUCTS or NC_PRODUCTS of the most recent buy request. It starts at 0.
    /// </summary>
    private int currentProductIndex = new int();
    /// <summary>
    /// Only index 0 of each array leads to a reward in OnSuccessC or OnSuccessNC.
    /// </summary>
    public string[] NC_PRODUCTS;
    public string[] C_PRODUCTS;

    void Awake()
    {
        Debug.Log("elrorel debug IAPManager::Awake method executed...");
        // Requires an object named GameController with an Inventory component. The inventory is
        // used to add an item whenever a resource count was zero.
        inventoryManager = (Inventory)GameObject.Find("GameController").GetComponent(typeof(Inventory));
        bandageName.text = Localization.GetText("BANDAGE");
        leavesName.text = Localization.GetText("Leaves");
        ropeName.text = Localization.GetText("ROPE");
        scrapName.text = Localization.GetText("Scrap");
        logName.text = Localization.GetText("Log");
        woodName.text = Localization.GetText("Wood");
        // The GM label gets a fixed price prefix, not the price reported by the store.
        gmName.text = "5.99$ + "+Localization.GetText("GM");
        // Unity IAP initializes asynchronously, so m_StoreController can still be null during
        // Start.
        InitializePurchasing();
    }

    private void Start()
    {
        Debug.Log("elrorel debug IAPManager::Start method executed..., this.CheckBuyState(godmod)="+this.CheckBuyState("godmod"));
        playerStats = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerStats>();
        // Restores god mode at launch when the store holds a receipt for "godmod". CheckBuyState
        // returns false if the store has not finished initializing.
        if (CheckBuyState("godmod") == true)
        {
            ProtectedPrefs.SetInt("GodMod", 1);
            PlayerStats.godmod = true;
        }
    }

    public void ShowRewardedAd(int itemID)
    {
        Debug.Log("elrorel debug IAPManager::ShowRewardedAd method executed..., itemID="+itemID+", Advertisement.IsReady(rewardedVideo)="+Advertisement.IsReady("rewardedVideo"));
        // If the rewardedVideo placement is not ready, nothing happens and currentItem keeps its
        // old value.
        if (Advertisement.IsReady("rewardedVideo"))
        {
            currentItem = itemID;
            var options = new ShowOptions {
                resultCallback = HandleShowResult
            };
            Advertisement.Show("rewardedVideo", options);
        }
    }
    private void HandleShowResult(ShowResult result)
    {
        Debug.Log("elrorel debug IAPManager::HandleShowResult method executed..., result="+result);
        switch (result)
        {
            case ShowResult.Finished:
                // Each resource reward follows one rule. If the saved count is above zero, it is
                // only increased. Otherwise the count is set and AddNewItemInInventory is called
                // with the item id and amount. For example, Leaves at 0 becomes 40 and calls
                // AddNewItemInInventory(5, 40).
                switch (currentItem)
                {
                    case 0:
                        if (ProtectedPrefs.GetInt("Leaves") > 0)
                        {
                            ProtectedPrefs.SetInt("Leaves", ProtectedPrefs.GetInt("Leaves") + 40);
                        }
                        else
                        {
                            ProtectedPrefs.SetInt("Leaves", 40);
                            inventoryManager.AddNewItemInInventory(5, 40);
                        }
                        break;
                    case 1:
                        if (ProtectedPrefs.GetInt("Ropes") > 0)
                        {
                            ProtectedPrefs.SetInt("Ropes", ProtectedPrefs.GetInt("Ropes") + 12);
                        }
                        else
                        {
                            ProtectedPrefs.SetInt("Ropes", 12);
                            inventoryManager.AddNewItemInInventory(9, 12);
                        }
                        break;
                    case 2:
                        if (ProtectedPrefs.GetInt("Metal") > 0)
                        {
                            ProtectedPrefs.SetInt("Metal", ProtectedPrefs.GetInt("Metal") + 10);
                        }
                        else
                        {
                            ProtectedPrefs.SetInt("Metal", 10);
                            inventoryManager.AddNewItemInInventory(7, 10);
                        }
                        break;
                    case 3:
                        if (ProtectedPrefs.GetInt("BigWood") > 0)
                        {
                            ProtectedPrefs.SetInt("BigWood", ProtectedPrefs.GetInt("BigWood") + 15);
                        }
                        else
                        {
                            ProtectedPrefs.SetInt("BigWood", 15);
                            inventoryManager.AddNewItemInInventory(4, 15);
                        }
                        break;
                    case 4:
                        if (ProtectedPrefs.GetInt("Wood") > 0)
                        {
                            ProtectedPrefs.SetInt("Wood", ProtectedPrefs.GetInt("Wood") + 20);
                        }
                        else
                        {
                            ProtectedPrefs.SetInt("Wood", 20);
                            inventoryManager.AddNewItemInInventory(3, 20);
                        }
                        break;
                    case 5:
                        if (ProtectedPrefs.GetInt("Bandage") > 0)
                        {
                            ProtectedPrefs.SetInt("Bandage", ProtectedPrefs.GetInt("Bandage") + 1);
                        }
                        else
                        {
                            ProtectedPrefs.SetInt("Bandage", 1);
                            inventoryManager.AddNewItemInInventory(75, 1);
                        }
                        break;
                    // Items 6 to 8 raise player stats directly instead of saved counts. They rely
                    // on playerStats, which is assigned in Start.
                    case 6:
                        playerStats.currentThirst += 25;
                        break;
                    case 7:
                        playerStats.currentHungry += 10;
                        break;
                    case 8:
                        playerStats.currentBrain += 50;
                        break;
                }
                break;
            // Skipped and failed views only log and grant nothing.
            case ShowResult.Skipped:
                Debug.Log("The ad was skipped before reaching the end.");
                break;
            case ShowResult.Failed:
                Debug.LogError("The ad failed to be shown.");
                break;
        }
    }
    /// <summary>
    /// True only when the store is initialized, a product with this id exists, and that product has
    /// a receipt.
    /// </summary>
    private bool CheckBuyState(string id)
    {
        Debug.Log("elrorel debug IAPManager::CheckBuyState method, id="+id);
        if (m_StoreController == null)
            return false;
        Product product = m_StoreController.products.WithID(id);
        return product != null && product.hasReceipt;
    }
    public void InitializePurchasing()
    {
        Debug.Log("elrorel debug IAPManager::InitializePurchasing method executed...");
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        // Both arrays must be assigned before Awake. Consumables are registered first, then
        // non-consumables, and initialization starts with this object as the listener.
        foreach (var product in C_PRODUCTS)
        {
            builder.AddProduct(product, ProductType.Consumable);
        }
        foreach (var product in NC_PRODUCTS)
        {
            builder.AddProduct(product, ProductType.NonConsumable);
        }
        UnityPurchasing.Initialize(this, builder);
    }

    private bool IsInitialized()
    {
        Debug.Log("elrorel debug IAPManager::IsInitialized method executed...");
        // OnInitialized sets both fields together, so either one being null means initialization
        // has not completed.
        return m_StoreController != null && m_StoreExtensionProvider != null;
    }

    public void BuyConsumable(int index)
    {
        Debug.Log("elrorel debug IAPManager::BuyConsumable method executed..., index="+index);
        // ProcessPurchase reads this index later to decide which reward the completed purchase
        // grants.
        currentProductIndex = index;
        BuyProductID(C_PRODUCTS[index]);
    }
    public void BuyNonConsumable(int index)
    {
        Debug.Log("elrorel debug IAPManager::BuyNonConsumable method executed..., index=" + index);
        currentProductIndex = index;
        BuyProductID(NC_PRODUCTS[index]);
    }
    private void BuyProductID(string productId)
    {
        Debug.Log("elrorel debug IAPManager::BuyProductID method executed..., productId="+productId);
        // When the store is not initialized, the request does nothing beyond the debug log.
        if (IsInitialized())
        {
            Product product = m_StoreController.products.WithID(productId);
            if (product != null && product.availableToPurchase)
            {
                Debug.Log("Purchasing product asychronously: '" + product.definition.id + "'");
                m_StoreController.InitiatePurchase(product);
            }
            else
            {
                Debug.Log("BuyProductID: FAIL. Not purchasing product, either is not found or is not available for purchase");
                // Reports unavailability through the same path as store failures. product may be
                // null here, and OnFailedP handles that case.
                OnPurchaseFailed(product, PurchaseFailureReason.ProductUnavailable);
            }
        }
    }
    public void RestorePurchases()
    {
        Debug.Log("elrorel debug IAPManager::RestorePurchases method executed...");
        if (!IsInitialized())
        {
            Debug.Log("RestorePurchases FAIL. Not initialized.");
            return;
        }
        // Restoring runs only on iPhone and macOS players; other platforms just log.
        if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXPlayer)
        {
            Debug.Log("RestorePurchases started ...");
            var apple = m_StoreExtensionProvider.GetExtension<IAppleExtensions>();
            apple.RestoreTransactions((result) =>
            {
                // God mode is granted only when the restore reports success and the godmod product
                // now has a receipt.
                if (CheckBuyState("godmod") == true)
                {
                    if (result == true)
                    {
                        ProtectedPrefs.SetInt("GodMod", 1);
                        PlayerStats.godmod = true;
                    }
                }
                Debug.Log("RestorePurchases continuing: " + result + ". If no further messages, no purchases available to restore.");
            });
        }
        else
        {
            Debug.Log("RestorePurchases FAIL. Not supported on this platform. Current = " + Application.platform);
        }
    }
    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        Debug.Log("elrorel debug IAPManager::OnInitialized method executed...,PASS");
        // These are the static fields that IsInitialized and CheckBuyState test.
        m_StoreController = controller;
        m_StoreExtensionProvider = extensions;
    }
    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.Log("OnInitializeFailed InitializationFailureReason:" + error);
    }
    public delegate void OnFailedPurchase(Product product, PurchaseFailureReason failureReason);
    /// <summary>
    /// Identifies the purchase by comparing its id ordinally with the array entry at
    /// currentProductIndex, checking consumables before non-consumables. A purchase matching
    /// neither entry is only logged. Returning Complete marks the transaction as finished, so the
    /// store does not keep it pending.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs args)
    {
        Debug.Log("elrorel debug IAPManager::PurchaseProcessingResult method executed...");
        if(C_PRODUCTS.Length !=0 && String.Equals(args.purchasedProduct.definition.id, C_PRODUCTS[currentProductIndex], StringComparison.Ordinal))
        {
            OnSuccessC(args);
        }
        else if(NC_PRODUCTS.Length != 0 && String.Equals(args.purchasedProduct.definition.id,NC_PRODUCTS[currentProductIndex],StringComparison.Ordinal))
        {
            OnSuccessNC(args);
        }
        else
        {
            Debug.Log(string.Format("ProcessPurchase: FAIL. Unrecognized product: '{0}'", args.purchasedProduct.definition.id));
        }
        return PurchaseProcessingResult.Complete;
    }

    void OnSuccessC(PurchaseEventArgs args)
    {
        Debug.Log("elrorel debug IAPManager::OnSuccessC method executed..., this.currentProductIndex="+this.currentProductIndex);
        // Only index 0 grants a reward: 399 each of ropes, metal, big wood and wood, through
        // GiveResources.
        if (currentProductIndex == 0)//consumable
        {
            GiveResources(399);
            Debug.Log(C_PRODUCTS[currentProductIndex] + " Buyed!");
        }
    }

    void OnSuccessNC(PurchaseEventArgs args)
    {
        Debug.Log("elrorel debug IAPManager::OnSuccessNC method executed..., this.currentProductIndex=" + this.currentProductIndex);
        // Index 0 stores god mode in saved prefs and in the static PlayerStats flag, and also
        // grants 999 of each resource.
        if (currentProductIndex == 0)
        {
            ProtectedPrefs.SetInt("GodMod", 1);
            PlayerStats.godmod = true;
            GiveResources(999);
            Debug.Log(NC_PRODUCTS[currentProductIndex] + " Buyed!");  
        } 
    }

    protected virtual void OnFailedP(Product product, PurchaseFailureReason failureReason)
    {
        // product is null when BuyProductID could not find it, so an empty id is logged in that
        // case.
        Debug.Log(string.Format("OnPurchaseFailed: FAIL. Product: '{0}', PurchaseFailureReason: {1}", product != null ? product.definition.storeSpecificId : string.Empty, failureReason));
    }

    /// <summary>
    /// IStoreListener callback, also called directly by BuyProductID. It forwards to the virtual
    /// OnFailedP so a subclass can change how failures are handled.
    /// </summary>
    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        OnFailedP(product,failureReason);
    }

    /// <summary>
    /// Adds count to Ropes, Metal, BigWood and Wood using the same rule as rewarded videos. For
    /// example, count 399 with Wood at 10 gives 409 and adds no new inventory item, while Wood at 0
    /// gives 399 and calls AddNewItemInInventory(3, 399).
    /// </summary>
    private void GiveResources(int count)
    {
        Debug.Log("elrorel debug IAPManager::GiveResources method executed..., count="+count);
        if (ProtectedPrefs.GetInt("Ropes") > 0)
        {
            ProtectedPrefs.SetInt("Ropes", ProtectedPrefs.GetInt("Ropes") + count);
        }
        else
        {
            ProtectedPrefs.SetInt("Ropes", count);
            inventoryManager.AddNewItemInInventory(9, count);
        }
        if (ProtectedPrefs.GetInt("Metal") > 0)
        {
            ProtectedPrefs.SetInt("Metal", ProtectedPrefs.GetInt("Metal") + count);
        }
        else
        {
            ProtectedPrefs.SetInt("Metal", count);
            inventoryManager.AddNewItemInInventory(7, count);
        }
        if (ProtectedPrefs.GetInt("BigWood") > 0)
        {
            ProtectedPrefs.SetInt("BigWood", ProtectedPrefs.GetInt("BigWood") + count);
        }
        else
        {
            ProtectedPrefs.SetInt("BigWood", count);
            inventoryManager.AddNewItemInInventory(4, count);
        }
        if (ProtectedPrefs.GetInt("Wood") > 0)
        {
            ProtectedPrefs.SetInt("Wood", ProtectedPrefs.GetInt("Wood") + count);
        }
        else
        {
            ProtectedPrefs.SetInt("Wood", count);
            inventoryManager.AddNewItemInInventory(3, count);
        }
        // Runs once, after all four counts have been written.
        inventoryManager.dHandlerUpdate();
    }
}
