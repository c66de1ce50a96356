/*
 * Hands its Item to the inventory singleton when PickUp is called.
 */
using UnityEngine;

public class ItemPickup : MonoBehaviour
{
    public Item item;

    public void PickUp()
    {
        Inventory.instance.Add(item);
    }
}
