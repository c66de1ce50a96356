/*
 * A serializable record for one purchasable item. It holds a coin amount, a price label, a store
 * SKU, a sprite path and an active flag. The Shop keeps these in its consumable list, where only
 * active entries supply SKUs and rewards.
 */
using UnityEngine;

[System.Serializable] 
public class InAppItem
{
    public enum Type:int{
        Crystal = 0,
        Chip = 1,
    };

    [SerializeField] private int coins;
    [SerializeField] private string price;  
    [SerializeField] private string sku_item; 
    [SerializeField] private string pictureSprite; 
    /// <summary>
    /// Only active items have their SKU sent in Shop.GetAllSKUs, and only they give a reward in
    /// Shop.GetInAppRewardForName.
    /// </summary>
    [SerializeField] private bool active; 
    public Type myType;

    /// <summary>
    /// Leaves every field at its default, so the item starts inactive with null strings unless they
    /// are assigned later.
    /// </summary>
    public InAppItem()
    {

    }

    /// <summary>
    /// Unlike the empty constructor, this one marks the item active straight away.
    /// </summary>
    public InAppItem(int tCoins, string tPrice, string tSku, string tPictureSprite)
    {
        coins = tCoins;
        price = tPrice;
        sku_item = tSku;
        pictureSprite = tPictureSprite; 
        active = true; 
    }

    public int Coins
    {
        get
        {
            return coins;
        }

        set
        {
            coins = value;
        }
    }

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

}
