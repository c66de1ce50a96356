/*
 * A serializable record for a one-time purchase, with price label, id, type, primary SKU, sprite
 * path, active flag and a list of related SKUs. The Shop builds its catalog from these and looks
 * entries up by the primary SKU. A successful purchase can then mark each related SKU as owned.
 */
using UnityEngine;

[System.Serializable]
public class InAppNonConsumable
{
    [SerializeField] private string price;
    [SerializeField] private int id;
    /// <summary>
    /// This field is public and also has a property, so it can be set either way.
    /// </summary>
    [SerializeField] public InAppType type;
    [SerializeField] private string sku_item;
    [SerializeField] private bool active;
    [SerializeField] private string pictureSprite;
    /// <summary>
    /// The Shop's GetListNonConsumableForName hands out this array itself, not a copy.
    /// AddListenerForButton then writes a PlayerPrefs flag of 1 under each entry as a key.
    /// </summary>
    [SerializeField] private string[] allSkus;

    public string Price
    {
        get
        {
            return price;
        }

        set
        {
            price = value;
        }
    }

    public int Id
    {
        get
        {
            return id;
        }

        set
        {
            id = value;
        }
    }

    public InAppType Type
    {
        get
        {
            return type;
        }

        set
        {
            type = value;
        }
    }

    public string Sku_item
    {
        get
        {
            return sku_item;
        }

        set
        {
            sku_item = value;
        }
    }

    public bool Active
    {
        get
        {
            return active;
        }

        set
        {
            active = value;
        }
    }

    public string PathToPicture
    {
        get
        {
            return pictureSprite;
        }

        set
        {
            pictureSprite = value;
        }
    }

    public string[] ALLSku_item
    {
        get
        {
            return allSkus;
        }

        set
        {
            allSkus = value;
        }
    }

    public InAppNonConsumable() { }

    /// <summary>
    /// The constructor always marks the item active. For example, Shop.UpdateInApps passes price
    /// "2.99$", id 1, type Timer, SKU "sku_item_unlock", path "Inapp/unlockTimer" and the related
    /// list {"sku_item_unlock"}.
    /// </summary>
    public InAppNonConsumable(string tPrice, int tid, InAppType ttype, string tSku,string tPath,string[] tAllSkus)
    {
        price = tPrice;
        id = tid;
        type = ttype;
        sku_item = tSku;
        active = true;
        pictureSprite = tPath;
        allSkus = tAllSkus;
    }
}
