/*
 * Keeps Inventory.itemsInMyHouse in step with the item objects inside this trigger: entering adds
 * the item's ItemClass record and leaving removes it. Both handlers act only while
 * canChangeItemsList is open, and each add closes it for half a second.
 */
using UnityEngine;

public class InventoryTrigger : MonoBehaviour
{
    Inventory inventory;    

    private void OnTriggerEnter(Collider other)
    {
        if(inventory == null)
            inventory = Inventory.instance;

        if (inventory.canChangeItemsList)
        {
            // Looks on the collider's root object, so a collider on any child of the item counts.
            if (other.transform.root.GetComponent<InteractableItem>())
            {
                InteractableItem item = other.transform.root.GetComponent<InteractableItem>();

                if (item.item != null)
                {
                    ItemClass itemClass = inventory.GetItemClassByItemId(item.item.ID);

                    // Adds only records that are in the database, not already listed, and only
                    // while the list holds fewer than itemsLength. For example, with 4 records a
                    // fifth item entering is refused and logged.
                    if (itemClass != null && !inventory.HasThisItemInList(itemClass.ID) && inventory.itemsInMyHouse.Count < inventory.itemsLength)
                    {
                        inventory.itemsInMyHouse.Add(itemClass);
                        inventory.CallInvokeItemsFlag();
                    }
                    else
                    {
                        Debug.LogError("ItemClass is null or item already exists in itemsInMyHouse list (OnTriggerEnter)");
                    }
                }
            }
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (inventory.canChangeItemsList)
        {
            if (other.transform.root.GetComponent<InteractableItem>())
            {
                InteractableItem item = other.transform.root.GetComponent<InteractableItem>();

                if (item.item != null)
                {
                    ItemClass itemClass = inventory.GetItemClassByItemId(item.item.ID);

                    if (itemClass != null && inventory.HasThisItemInList(itemClass.ID))
                    {
                        inventory.RemoveItemFromList(itemClass);
                    }
                    else
                    {
                        Debug.LogError("ItemClass je null ili ne postoji u listi sacuvanih itema (OnTriggerExit)");
                    }
                }
            }
        }
    }
}
