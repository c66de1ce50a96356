/*
 * Drop target for dragged InventorySlot objects, moving items between inventory slots named slot
 * and craft slots. It keeps the craft controller's placedItemsList of IDs in step. It reads the
 * static drag state InventorySlot sets in OnBeginDrag and acts only when this target has no
 * children.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class SlotHelper : MonoBehaviour, IDropHandler
{    
    private CraftController craftController;
    private CraftGUI craftGUI;

    public int index = -1;

    private void Awake()
    {
        // Null for slots with no CraftGUI above them; these still take the object but leave the
        // craft list and icon layout untouched.
        craftGUI = GetComponentInParent<CraftGUI>();
    }

    public void OnDrop(PointerEventData eventData)
    {
        if (transform.childCount < 1)
        {
            if (InventorySlot.startParent.name == "slot" && transform.name != "slot")
            {                
                InventorySlot.currentDragObject.transform.SetParent(transform);
                InventorySlot slot = InventorySlot.currentDragObject.GetComponent<InventorySlot>();

                index = slot.slotIndex;

                if (craftGUI != null)
                {
                    Item item = InventorySlot.currentDragObject.GetComponent<InventorySlot>().Item;
                    
                    if(item != null)
                    {
                        if (!craftGUI.craftController.placedItemsList.Contains(item.ID))
                        {
                            craftGUI.craftController.placedItemsList.Add(item.ID);
                            
                            // The slot had no children before the drop, so child 0 is the dragged
                            // object itself. Zeroing sizeDelta and anchoredPosition makes its rect
                            // match its anchors inside this slot.
                            GameObject icon = transform.GetChild(0).gameObject;
                            
                            icon.transform.SetSiblingIndex(transform.parent.GetSiblingIndex());

                            RectTransform iconRT = icon.GetComponent<RectTransform>();

                            iconRT.sizeDelta = Vector2.zero;
                            iconRT.anchoredPosition = Vector2.zero;
                        }
                    }
                }
            }
            else if (InventorySlot.startParent.name == "craftSlot" && transform.name == "slot")
            {                               
                // Dropping a craft item on any empty slot named slot sends it to the slot whose
                // index equals its slotIndex, skipping ones named craftSlot, not necessarily the
                // slot under the pointer. InventorySlot.OnEndDrag then removes its ID from
                // placedItemsList if that new parent is named slot.
                SlotHelper[] slots = FindObjectsOfType<SlotHelper>();

                InventorySlot draggedItem = eventData.pointerDrag.GetComponent<InventorySlot>();
                
                for (int i = 0; i < slots.Length; i++)
                {
                    if (slots[i].index == draggedItem.slotIndex && slots[i].name != "craftSlot")
                    {
                        draggedItem.transform.parent = slots[i].transform;                        

                        GameObject icon = slots[i].transform.GetChild(0).gameObject;
                        
                        icon.transform.SetSiblingIndex(transform.parent.GetSiblingIndex());
                        
                        RectTransform iconRT = icon.GetComponent<RectTransform>();
                        
                        iconRT.sizeDelta = Vector2.zero;
                        iconRT.anchoredPosition = Vector2.zero;
                    }
                }
            }
        }
    }    
}
