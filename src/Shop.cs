/*
 * Runs in-app purchasing through the Prime31 IAP API. Awake sets the unlock SKU constant, builds
 * the catalog, initializes IAP with the Google key and requests product data for the active SKUs.
 * Purchase and restore callbacks pass successful product ids to AddCoins, AddNonConsumable or
 * ItemReceived, which raise onItemBought for the unlock SKU. The lookup helpers search the catalog
 * by SKU string. UpdateInApps must run before GetAllSKUs or any lookup, because they read the
 * lists it fills.
 */
using UnityEngine;
using UnityEngine.UI; 
using System;
using System.Linq; 
using System.Collections.Generic;
using Prime31;

public class Shop : MonoBehaviour
{
    public delegate void ItemBought(string item);
    /// <summary>
    /// Subscribers receive the product id string that ItemReceived passes on.
    /// </summary>
    public event ItemBought onItemBought;

    /// <summary>
    /// Taken from the same game object in Start; AddCoins calls it for the unlock SKU.
    /// </summary>
    GUIMain guiMain;
    List<InAppItem> allConsumables = new List<InAppItem>();
    List<InAppNonConsumable> allNonConsumables = new List<InAppNonConsumable>();
    Text[] coinsArray;

    public int CurrentlySelectedFieldId { get; set; }

    public bool IsBuying { get; set; }

    public string CurrentlySelected { get; set; }

    public bool IsVehicle { get; set; }

    public Shop()
    {
        CurrentlySelected = string.Empty;
        IsBuying = false;
		IsVehicle = false;
    }

    #region Monobehaviours
    public void Awake()
    {
        // Set before the catalog is built and before any callback compares ids to it; it matches
        // the SKU used in UpdateInApps.
        Constants.SKU_ITEM_UNLOCK = "sku_item_unlock";

        // Fills the catalog first, so GetAllSKUs has SKUs to send in the product request.
        UpdateInApps();

        IAP.init(Constants.PUBLIC_KEY_GOOGLE);
        IAP.requestProductData(GetAllSKUs(), (productList) =>
        {
            Debug.Log("Product list received");
            // The product list is only logged here, not stored.
            Utils.logObject(productList);
        }); 
    }
    private void Start()
    {
        if (!guiMain)
        {
            guiMain = GetComponent<GUIMain>(); 
        }

    }
    #endregion

    private static Action<List<IAPProduct>> ii;

    #region Methods 

    /// <summary>
    /// Acts only on the unlock SKU: it raises onItemBought first, then calls guiMain. Any other id
    /// is only logged.
    /// </summary>
    public void AddCoins(string productId)
    {
        Debug.Log("Shop-> AddCoins" + productId);
        if (productId == Constants.SKU_ITEM_UNLOCK)
        {
            ItemReceived(productId);
            guiMain.UnlockGameResponce();
        }
        
    }

    /// <summary>
    /// Same check as AddCoins, but it only raises the event, without the GUI call.
    /// </summary>
    public void AddNonConsumable(string productId)
    {
        if (productId == Constants.SKU_ITEM_UNLOCK)
        {
            ItemReceived(productId);
        }
    }

    void ItemReceived(string productName)
    {
        if (onItemBought != null)
        {
            onItemBought(productName);
        }
    }
    #region mehods for buying

    /// <summary>
    /// A restored id raises onItemBought only when it is in the non-consumable catalog; other ids
    /// are only logged.
    /// </summary>
    public void RestoreTransactions()
    {
        IAP.restoreCompletedTransactions((productId) =>
        {
            Debug.Log("restored purchased product: " + productId);
            if (IsItemNonConsumableForName(productId))
            {
                Debug.Log("nonconsumable restored: " + productId);
                ItemReceived(productId);
            }
        });
    }


    public void PurchaseConsumable(string productId)
    {
        IAP.purchaseConsumableProduct(productId, (didSucceed, error) =>
        {
            Debug.Log("purchasing product " + productId + " result: " + didSucceed);
            if (didSucceed)
            {
                AddCoins(productId);
            }
            else
            {
                Debug.Log("purchase error: " + error);
            }
        });
    }

    public void PurchaseNonConsumable(string productId)
    {
        IAP.purchaseNonconsumableProduct(productId, (didSucceed, error) =>
        { 
            Debug.Log("purchasing product " + productId + " result: " + didSucceed);
            if (didSucceed)
            {
                AddNonConsumable(productId);
            }
            else
            {
                Debug.Log("purchase error: " + error);
            }
        });

    }
    #endregion
    /// <summary>
    /// Clearing both lists first keeps repeated calls from adding duplicates. The consumable list
    /// stays empty, so consumable lookups return false or 0.
    /// </summary>
    public void UpdateInApps()
    {
        allConsumables.Clear();
        allNonConsumables.Clear();
          
        InAppNonConsumable sLongLive = new InAppNonConsumable("2.99$", 1, InAppType.Timer, "sku_item_unlock", @"Inapp/unlockTimer",new string[] { "sku_item_unlock" });
         
        allNonConsumables.Add(sLongLive);        
    }

    /// <summary>
    /// Lists consumable SKUs first, then non-consumable ones, and skips inactive items; duplicates
    /// are kept. With the catalog UpdateInApps builds, the result is {"sku_item_unlock"}.
    /// </summary>
    public string[] GetAllSKUs()
    {
        List<string> allSkus = new List<string>();        
        for (int i = 0; i < allConsumables.Count; i++)
        {
            if (allConsumables[i].Active)
            {
                allSkus.Add(allConsumables[i].Sku_item);
            }
        }
         
        foreach (InAppNonConsumable nc in allNonConsumables)
        {
            if (nc.Active)
            {
                allSkus.Add(nc.Sku_item);
            }
        }
        return allSkus.ToArray();
    }


    #region methods for info of Crystal,Chip
    /// <summary>
    /// Matches on SKU whatever the Active flag, unlike GetInAppRewardForName.
    /// </summary>
    public bool IsInAppItemConsumable(string inappName)
    {
        if (allConsumables.FirstOrDefault(g => g.Sku_item == inappName) != null)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Returns the coin amount of the first active item with that SKU, or 0 when none matches.
    /// </summary>
    public int GetInAppRewardForName(string name)
    {
        for (int i = 0; i < allConsumables.Count; i++)
        {
            if (allConsumables[i].Active && allConsumables[i].Sku_item == name)
            {
                return allConsumables[i].Coins;
            }
        }
        return 0;
    }
    #endregion

    #region methods for info of NonConsumable

    public bool IsItemNonConsumableForName(string marketItemName)
    {
        InAppNonConsumable ncItem = allNonConsumables.FirstOrDefault(g => g.Sku_item == marketItemName);
        if (ncItem != null)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Returns the item's own array, so changes by the caller alter the catalog entry. Returns null
    /// when no non-consumable has that SKU.
    /// </summary>
    public string[] GetListNonConsumableForName(string productID)
    {

        InAppNonConsumable ncItem = allNonConsumables.FirstOrDefault(g => g.Sku_item == productID);
        if (ncItem != null)
        {
            return ncItem.ALLSku_item;
        }

        return null;
    }
    public InAppNonConsumable GetNonConsumableForName(string cName)
    {
        InAppNonConsumable ncItem = allNonConsumables.FirstOrDefault(g => g.Sku_item == cName);
        if (ncItem != null)
        {
            return ncItem;
        }
        return null;
    }
    #endregion

    #region methods for buhons

    /// <summary>
    /// Starts a purchase at once rather than adding a button listener. SKUs found among the
    /// consumables go through the consumable purchase; all others go through the non-consumable
    /// one. With the catalog UpdateInApps builds, the consumable list is empty, so the
    /// non-consumable branch runs.
    /// </summary>
    public void AddListenerForButton(Button btn, InAppNonConsumable item)
    {

        // The shop found here is used only for the null log and the success log below.
        Shop shop = FindObjectOfType<Shop>();
        if (shop == null)
            Debug.LogError("Shop is null");

        string productId = item.Sku_item;
        Debug.LogError("Called IAP");
        if (IsInAppItemConsumable(productId)) //if the product is consumable
        {
            Debug.LogError("Consumable item"); 
            IAP.purchaseConsumableProduct(productId, (didSucceed, error) =>
            {
                Debug.LogError("purchasing product " + productId + " result: " + didSucceed);
                if (didSucceed)
                {
                    // Looks the id up among the non-consumables, so a SKU that exists only as a
                    // consumable yields null and nothing is written.
                    string[] skus = GetListNonConsumableForName(productId);
                    if (skus != null)
                    {
                        for (int i = 0; i < skus.Length; i++)
                        {
                            // Marks each related SKU as owned by storing 1 under its name.
                            PlayerPrefs.SetInt(skus[i], 1);
                        }
                    }
                    
                }
                else
                {
                    Debug.LogError("purchase error: " + error);
                }
            });
        }
        else
        {
            Debug.LogError("NonConsumable item");
            IAP.purchaseNonconsumableProduct(productId, (didSucceed, error) =>
            {
                Debug.LogError("purchasing product " + productId + " result: " + didSucceed);
                if (didSucceed)
                {
                    // On success this branch only logs and grants nothing itself.
                    if (shop != null)
                    {
                        Debug.LogError("Succsess"); 
                    }
                         
                }
                else
                {
                    Debug.LogError("purchase error: " + error);
                }
            });
        }
    } 
    #endregion
    #endregion

}
