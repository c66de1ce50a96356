/*
 * Holds the crafting panel. Awake caches the Craft and Cancel buttons, collects every direct child
 * named craftSlot and hides all of them. SetupGUI is called by CraftController after it assigns
 * itself to craftController; it shows the slots, rewires both buttons to that controller and marks
 * the game as in crafting. Cancel returns the placed items and closes the panel through the
 * controller.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CraftGUI : MonoBehaviour
{
    public CraftController craftController;
    public Transform pnlCraft;

    Button btnCraft;
    Button btnCancel;

    PlayerHelper playerHelper;

    List<GameObject> craftSlots = new List<GameObject>();

    private void Awake()
    {
        pnlCraft = transform.Find("pnlCraft");
		btnCraft = pnlCraft.Find ("btnCraft").GetComponent<Button> ();
		btnCancel = pnlCraft.Find ("btnCancel").GetComponent<Button> ();

        for (int i = 0; i < pnlCraft.childCount; i++)
        {
            if(pnlCraft.GetChild(i).name == "craftSlot")
            {
                craftSlots.Add(pnlCraft.GetChild(i).gameObject);
                pnlCraft.GetChild(i).gameObject.SetActive(false);
            }
        }

        pnlCraft.gameObject.SetActive(false);
    }

    public void SetupGUI()
    {
        if(craftController != null)
        {
            for (int i = 0; i < craftSlots.Count; i++)
            {
                craftSlots[i].SetActive(true);
            }

            // Removing the old listeners first stops handlers from piling up when the panel is
            // reopened, which would otherwise call Craft several times per click.
            btnCraft.onClick.RemoveAllListeners();
            btnCraft.onClick.AddListener(() => 
            {
                craftController.Craft();
            });

            btnCancel.onClick.RemoveAllListeners();
            btnCancel.onClick.AddListener(() => 
            {
                CloseCraftSlots();
            });
        }

        // The panel opens even when craftController is null, but the slots and buttons then keep
        // whatever state they had before.
        pnlCraft.gameObject.SetActive(true);
        GameManager.instance.InCraft(true);
    }

    void CloseCraftSlots ()
    {
        // The reference is null once the controller has closed the panel, so Cancel then does
        // nothing.
        if(craftController != null)
        {
            craftController.SetPlacedItemsToStartPostion();
            craftController.HideCraftSlots();
        }  
    }

    public void HideAllCraftSlots()
    {
        for (int i = 0; i < craftSlots.Count; i++)
        {
            craftSlots[i].SetActive(false);
        }
    }


}
