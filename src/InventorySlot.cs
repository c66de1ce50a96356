/*
 * Makes an inventory UI entry clickable and draggable: a click calls Use on its Item. A drag
 * records the dragged object and its start parent in static fields, which SlotHelper.OnDrop reads
 * to reparent it. OnEndDrag then snaps the entry back if no drop reparented it, or centres it in
 * its new parent.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class InventorySlot : MonoBehaviour, IPointerClickHandler, IDragHandler, IBeginDragHandler, IEndDragHandler
{
    //we need this because after some changes in inventory we lose reference to item
    //because we destroy instatiated game object in editor and this script was attached to that object
    private Item item;
    public Item Item
    {
        get
        {
            return item;
        }
        set
        {
            item = value;
        }
    }

    /// <summary>
    /// Static so the drop target, a different component, can reach the dragged object; only one
    /// drag at a time is tracked.
    /// </summary>
    public static GameObject currentDragObject; //Koji objekat se trenutno vuce
    public static int ID;

    public Vector3 startPos;
    public static Transform startParent;
    public static Transform endParent;

    public Transform firstParent;
        
    public int slotIndex = -1;    

    private CraftGUI craftGui;

    private void OnEnable()
    {
        // Records only the first parent the entry is enabled under; later re-enables keep it.
        if (firstParent == null)
        {
            firstParent = transform.parent;
        }
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        currentDragObject = gameObject; //Objekat koji se trenutno vuce                
        
        startPos = transform.localPosition;
        startParent = transform.parent;
        
        // Turning off raycast blocking lets the pointer reach the slot under the dragged icon, so
        // that slot receives OnDrop.
        GetComponent<CanvasGroup>().blocksRaycasts = false;
    }

    public void OnDrag(PointerEventData eventData)
    {
        transform.position = eventData.position;
    }

    public void OnPointerClick(PointerEventData eventData)
    {                
        item.Use();
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        GetComponent<CanvasGroup>().blocksRaycasts = true;

        if (transform.parent == startParent)
        {
            transform.localPosition = startPos;
        }
        else
        {
            endParent = transform.parent;

            // The EventSystem delivers OnDrop before OnEndDrag, so a drop onto a parent named slot
            // has already reparented the entry, and its ID is then removed from the craft list.
            if (endParent.name == "slot")
            {
                if (craftGui == null)
                {
                    craftGui = FindObjectOfType<CraftGUI>();
                }

                if (craftGui.craftController.placedItemsList.Contains(this.Item.ID))
                {
                    craftGui.craftController.placedItemsList.Remove(this.Item.ID);
                }
            }
            transform.localPosition = Vector3.zero;
        }
    }       
}
