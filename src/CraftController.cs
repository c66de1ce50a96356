/*
 * Runs a crafting station. Start pairs three inspector-filled ID lists with reward resource paths,
 * keyed by each list's index in requiredItemsList. DisplayCraftSlots opens CraftGUI bound to this
 * station and freezes the player, while placedItemsList holds the IDs of the items currently
 * placed. Craft checks them with CheckCraftState, removes the matching items from the Inventory
 * and the scene, and starts CraftEffect for particles and the reward, then closes the GUI.
 * SetPlacedItemsToStartPostion sends placed slots back when crafting is cancelled.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class CraftController : MonoBehaviour
{
    public Transform placeForRewardModel;

    CraftGUI craftGUI;
    CinematicTrigger cinematicTriger;
    PlayerHelper playerHelper;

    public List<int> requiredItemsListOne = new List<int>();
    public List<int> requiredItemsListTwo = new List<int>();
    public List<int> requiredItemsListThree = new List<int>();

    /// <summary>
    /// Each list's index here is its key into craftReward.
    /// </summary>
    public List<List<int>> requiredItemsList = new List<List<int>>();
    public List<int> placedItemsList = new List<int>();

    /// <summary>
    /// A value of -1 means no recipe has matched; CheckCraftState overwrites it on a match, and
    /// nothing in this class resets it.
    /// </summary>
    public int idOfList = -1;

    Dictionary<int, String> craftReward = new Dictionary<int, String>();

    public List<ParticleSystem> particleList = new List<ParticleSystem>();

    private void Start()
    {
        // Each reward is added under the current Count before its list is appended, which keeps
        // keys 0, 1 and 2 aligned with list positions 0, 1 and 2.
        craftReward.Add(requiredItemsList.Count, "Items/cetkica kljuc");
        requiredItemsList.Add(requiredItemsListOne);
        craftReward.Add(requiredItemsList.Count, "Items/BearSleepGun");
        requiredItemsList.Add(requiredItemsListTwo);
        craftReward.Add(requiredItemsList.Count, "Items/BasemantKey");
        requiredItemsList.Add(requiredItemsListThree);

        craftGUI = FindObjectOfType<CraftGUI>();
        cinematicTriger = FindObjectOfType<CinematicTrigger>();

        if (playerHelper == null)
        {
            playerHelper = FindObjectOfType<PlayerHelper>();
        }
    }
    
    void OnTriggerEnter (Collider other)
    {
        if (other.tag == "Player")
        {

        }
    }

    void OnTriggerExit (Collider other)
    {
        if (other.tag == "Player")
        {
        }
    }

    public void DisplayCraftSlots()
    {
        if (playerHelper == null)
        {
            playerHelper = FindObjectOfType<PlayerHelper>();
        }

        if (craftGUI == null)
        {
            craftGUI = FindObjectOfType<CraftGUI>();
        }

        craftGUI.craftController = this;
        craftGUI.SetupGUI();
        playerHelper.controller.m_canMove = false;
    }

    /// <summary>
    /// Except yields the required IDs that are missing from the placed ones, so a recipe matches
    /// when every required ID is placed; extra or duplicate placed items do not block it. For
    /// example, required {3,5} and placed {5,3,9} leave an empty set. If several recipes match, the
    /// last index wins, and an empty recipe list always matches.
    /// </summary>
    public bool CheckCraftState()
    {
        bool matched = false;

        for (int i = 0; i < requiredItemsList.Count; i++)
        {
            List<int> missingIds = requiredItemsList[i].Except(placedItemsList).ToList();
            if (missingIds.Count == 0)
            {
                idOfList = i;
                matched = true;
            }
        }
        return matched;
    }

    public void HideCraftSlots()
    {
        craftGUI.craftController = null;
        craftGUI.HideAllCraftSlots();
        craftGUI.pnlCraft.gameObject.SetActive(false);
        GameManager.instance.InCraft(false);
        playerHelper.controller.m_canMove = true;
    }

    public void Craft()
    {
        if (CheckCraftState())
        {
            for(int i = 0; i < requiredItemsList[idOfList].Count; i++)
            {
                // Each ID of the matched recipe is looked up in the inventory; if the consumed item
                // is the one in hand, ItemInUse is cleared so the player no longer holds it.
                Item itm = Inventory.instance.items.FirstOrDefault(x => x.ID == requiredItemsList[idOfList][i]);

                if(GameManager.instance.itemInHand != null && GameManager.instance.itemInHand.ID == itm.ID)
                {
                    GameManager.instance.ItemInUse = null;
                }

                Inventory.instance.Remove(itm, true);
            }
            for(int i = 0; i < requiredItemsList[idOfList].Count; i++)
            {
                // Finds the scene object for each consumed ID among the collected objects, all of
                // which are read through InteractableItem, then hides it and drops it from the
                // list.
                GameObject itmGo = GameManager.instance.CollectedItems.FirstOrDefault(itm => itm.GetComponent<InteractableItem>().item.ID == requiredItemsList[idOfList][i]);

                if(itmGo != null)
                {
                    itmGo.SetActive(false);
                    GameManager.instance.CollectedItems.Remove(itmGo);
                }
            }
            // Each craft runs its own effect with its own recipe, so an earlier craft's effect that
            // is still running still gives its reward.
            StartCoroutine(CraftEffect(idOfList));
            // The list can be emptied right after starting the effect, because the reward depends
            // only on idOfList: placed items the recipe did not use go back to their slots.
            placedItemsList.RemoveAll(requiredItemsList[idOfList].Contains);
            SetPlacedItemsToStartPostion();
            HideCraftSlots();
            GUIManager.instance.DisplayMessage("That's it!");
            AudioManager.instance.PlayEffect("correct", false);
        }
        else
        {
            GUIManager.instance.DisplayMessage("Wrong combination!");
            AudioManager.instance.PlayEffect("wrong", false);
        }
    }

    public void SetPlacedItemsToStartPostion ()
    {
        for (int i = 0; i < placedItemsList.Count; i++)
        {
            Item item = Inventory.instance.items.FirstOrDefault(x => x.ID == placedItemsList[i]);
            InventorySlot invSlot = (GUIManager.instance.usedSlots.FirstOrDefault(g=>g.Item.ID==item.ID));
            invSlot.transform.parent = invSlot.firstParent;
            invSlot.transform.localPosition = Vector3.zero;
        }
        placedItemsList.Clear();
    }

    /// <summary>
    /// Plays every particle system for about 5 seconds of accumulated frame time, stops them, waits
    /// one more second, then loads the prefab for idOfList from Resources and spawns it under
    /// placeForRewardModel.
    /// </summary>
    IEnumerator CraftEffect (int idOfList)
    {
        float timer = 0;
        float time = 5;

        for(int i = 0; i < particleList.Count; i++)
        {
            particleList[i].Play();
        }
        while (timer < time)
        {
            timer += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }

        for(int i = 0; i < particleList.Count; i++)
        {
            particleList[i].Stop();
        }

        yield return new WaitForSeconds(1f);

        if (idOfList != -1)
        {
            GameObject rewardGo = (GameObject)Resources.Load(craftReward[idOfList]);
            if (rewardGo != null)
            {
                rewardGo = Instantiate(rewardGo);
                rewardGo.transform.parent = placeForRewardModel;

                // Takes the anchor's first child, which is the new reward when the anchor had no
                // other children, zeroes its local position and unparents it so it sits in world
                // space.
                Transform model = placeForRewardModel.GetChild(0);
                model.localPosition = Vector3.zero;
                model.parent = null;

                Rigidbody rewardGoRB = rewardGo.GetComponent<Rigidbody>();
                if (rewardGoRB != null)
                {
                    // The reward gets one second of physics to fall or settle and is then frozen
                    // again.
                    rewardGoRB.isKinematic = false;
                    yield return new WaitForSeconds(1);
                    rewardGoRB.isKinematic = true;
                }
            }
        }
    }
}
