/*
 * Keeps the player's carried Items as a singleton and raises onInventoryChanged on each add and
 * remove. It separately tracks itemsInMyHouse, the ItemClass records of items left inside the
 * house trigger, which are saved to PlayerPrefs as JSON and respawned on load. InventoryTrigger
 * adds and removes house records while canChangeItemsList is true, and CallInvokeItemsFlag closes
 * that gate for half a second around changes. Picking up an item that has a house record drops the
 * record. InstantiateItems separately scatters items over registered ItemPositions when the stored
 * difficulty is not Normal.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Inventory : MonoBehaviour
{
    /// <summary>
    /// Listeners get the item, whether it was removed, and the unParent flag passed through from
    /// Remove.
    /// </summary>
    public delegate void OnInventoryChanged(Item item, bool remove, bool unParent);
    public event OnInventoryChanged onInventoryChanged;
    public static Inventory instance;

    private GUIManager guiManager;
    public ItemDatabase itemDatabase;
    public bool canChangeItemsList;
    public bool useSaveTriggerPart; // if i need to use backpack and save items and instantiate them at load game

    public List<Item> items = new List<Item>();
    /// <summary>
    /// CanAddThisItem caps items at this count, and InventoryTrigger uses the same cap for
    /// itemsInMyHouse.
    /// </summary>
    public int itemsLength = 4;
    public List<ItemClass> itemsInMyHouse = new List<ItemClass>();
    /// <summary>
    /// Filled in Awake from the children of the SpawnPositionsForItems object, in child order.
    /// Index i holds the spawn point for itemsInMyHouse[i].
    /// </summary>
    private List<Transform> spawnPositionsForItems = new List<Transform>();

    private List<ItemPositions> allPositions = new List<ItemPositions>();
    
    private void Awake()
    {
        // Only the first Inventory to wake becomes instance; later ones keep running but are not
        // reachable through it.
        if (instance == null)
        {
            instance = this;
        }

        if (itemDatabase == null)
        {
            itemDatabase = (ItemDatabase)Resources.Load("itemDatabase");
        }

        if (useSaveTriggerPart)
        {
            GameObject spawnObject = GameObject.Find("SpawnPositionsForItems");
            Transform spawnTransform = spawnObject != null ? spawnObject.transform : null;

            if (spawnTransform != null)
            {
                for (int i = 0; i < spawnTransform.childCount; i++)
                {
                    spawnPositionsForItems.Add(spawnTransform.GetChild(i));
                }
            }
        }
    }

    private void Start()
    {
        guiManager = GUIManager.instance;
    }

    public void Add(Item item)
    {
        items.Add(item);
        Debug.Log("Dodajem u inventory " + item.name);

        if (onInventoryChanged != null)
        {
            onInventoryChanged.Invoke(item, false, false);
        }

        // If the picked-up item has a house record, the gate closes for 0.5 s before the record is
        // dropped, so trigger events raised in the next half second are ignored.
        ItemClass itemClass = GetItemClassByItemId(item.ID);

        if (itemClass != null)
        {
            if (HasThisItemInList(itemClass.ID))
            {
                CallInvokeItemsFlag();
                RemoveItemFromList(itemClass);
            }
        }
    }

    public void Remove(Item item, bool unParent = false)
    {
        // Items not held are ignored and raise no event.
        if (items.Contains(item))
        {
            items.Remove(item);

            if (onInventoryChanged != null)
            {
                onInventoryChanged.Invoke(item, true, unParent);
            }
        }
    }

    public bool CanAddThisItem()
    {
        // With the default itemsLength of 4, this returns false once 4 items are held.
        return items.Count < itemsLength;
    }

    public bool ItemIsAlreadyInInventory(Item item)
    {
        // Matches by ID, so a different Item asset with the same ID counts as present.
        for (int i = 0; i < items.Count; i++)
        {
            if (items[i].ID == item.ID)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Call after Awake has collected spawn points. When useSaveTriggerPart is set, either branch
    /// ends with canChangeItemsList true (InstanciateItems sets it), and the deserialized list
    /// replaces whatever itemsInMyHouse held.
    /// </summary>
    public void CheckItemsInMyHouse()
    {
        if (!useSaveTriggerPart) return;

        if (PlayerPrefs.HasKey("DroppedItemsInMyHouse"))
        {
            string s = PlayerPrefs.GetString("DroppedItemsInMyHouse");

            itemsInMyHouse = JsonConvert.DeserializeObject<List<ItemClass>>(s);
                        
            InstanciateItems();
        }
        else
        {
            canChangeItemsList = true;
            Debug.LogError("Nema nista u playerprefsu");
        }
    }

    public ItemClass GetItemClassByItemId(int id)
    {
        ItemClass item = null;

        // Linear search over the database, where the first entry with a matching ID wins. A miss
        // logs an error and returns null, which callers check.
        for (int i = 0; i < itemDatabase.allItems.Count; i++)
        {
            if (itemDatabase.allItems[i].ID == id)
            {
                item = itemDatabase.allItems[i];
                return item;
            }
        }
        Debug.LogError("ItemClass is null");

        return null;
    }

    public void SaveItemsDataToPlayerPrefs()
    {
        // An empty list deletes the key, so the next CheckItemsInMyHouse takes the nothing-saved
        // branch instead of loading an empty list.
        if (itemsInMyHouse.Count != 0)
        {
            var s = JsonConvert.SerializeObject(itemsInMyHouse);
            PlayerPrefs.SetString("DroppedItemsInMyHouse", s);
        }
        else
        {
            PlayerPrefs.DeleteKey("DroppedItemsInMyHouse");
        }
    }

    private void InstanciateItems()
    {
        // If there are more records than spawn points, nothing is spawned and the records stay in
        // the list. For example, 3 records and 5 points spawn at children 0, 1 and 2.
        if (itemsInMyHouse.Count <= spawnPositionsForItems.Count)
        {
            for (int i = 0; i < itemsInMyHouse.Count; i++)
            {
                // The prefab path is Items/ plus NameStatic, so a prefab must sit under a
                // Resources/Items folder with exactly that name. A missing prefab is skipped and
                // its spawn point stays empty.
                GameObject prefab = (GameObject)Resources.Load("Items/" + itemsInMyHouse[i].NameStatic);
                
                if (prefab != null)
                {
                    Instantiate(prefab, spawnPositionsForItems[i].position, Quaternion.identity);
                }
            }
        }

        canChangeItemsList = true;
    }

    public void CallInvokeItemsFlag()
    {
        canChangeItemsList = false;
        // Invoke looks the method up by name, so renaming InvokeItemsFlag breaks the reset without
        // a compile error.
        Invoke("InvokeItemsFlag", 0.5f);
    }

    void InvokeItemsFlag()
    {
        canChangeItemsList = true;
    }

    public bool HasThisItemInList(int id)
    {
        for (int i = 0; i < itemsInMyHouse.Count; i++)
        {
            if (itemsInMyHouse[i].ID == id)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Matches by ID rather than by reference, so a record deserialized from PlayerPrefs is found
    /// through a database ItemClass.
    /// </summary>
    public void RemoveItemFromList(ItemClass item)
    {
        for (int i = 0; i < itemsInMyHouse.Count; i++)
        {
            if(itemsInMyHouse[i].ID == item.ID)
            {
                itemsInMyHouse.Remove(itemsInMyHouse[i]);
            }
        }
    }

    public void RemoveItemFromList(int itemID)
    {
        for (int i = 0; i < itemsInMyHouse.Count; i++)
        {
            if (itemsInMyHouse[i].ID == itemID)
            {
                itemsInMyHouse.Remove(itemsInMyHouse[i]);
            }
        }
    }
    
    public void RemoveItemsFromList() {

        // Walks backwards because each Remove shrinks items; every removal raises
        // onInventoryChanged with unParent true.
        for (int i = items.Count - 1; i >= 0; i--)
        {
            Remove(items[i], true);
        }

        GameManager.instance.CollectedItems.Clear();
        GameManager.instance.ItemInUse = null;
    }

    public void AddItemPositions(ItemPositions itemPos)
    {
        // Duplicates are ignored, so a position that registers twice is still considered once.
        if (!allPositions.Contains(itemPos)) allPositions.Add(itemPos);
    }

    /// <summary>
    /// A position with an empty itemsCanBeStored accepts any id; otherwise it must list the id, and
    /// taken positions are skipped. If the id appears twice in one position's list, that position
    /// is added twice and is twice as likely to be picked.
    /// </summary>
    List<ItemPositions> GetAllPositionsForId(List<ItemPositions> canNotPoster ,int id)
    {
        List<ItemPositions> itemPositions = new List<ItemPositions>();

        for (int i = 0; i < canNotPoster.Count; i++)
        {            
            if (canNotPoster[i].itemsCanBeStored.Length == 0 && !canNotPoster[i].Taken)
            {
                itemPositions.Add(canNotPoster[i]);
            }
            else
            {
                for (int j = 0; j < canNotPoster[i].itemsCanBeStored.Length; j++)
                {
                    if (canNotPoster[i].itemsCanBeStored[j] == id && !canNotPoster[i].Taken)
                        itemPositions.Add(canNotPoster[i]);
                }
            }
        }
        
        return itemPositions;
    }

    public void InstantiateItems()
    {        
        // PlayerPrefs.GetInt returns 0 when Difficulty is unset, and that 0 is cast to Hardnes.
        Constants.DIFFICULTY = (Hardnes)PlayerPrefs.GetInt("Difficulty");
                
        if (Constants.DIFFICULTY != Hardnes.Normal)
        {
            List<ItemPositions> listOfTempNormal = new List<ItemPositions>();
            List<ItemPositions> listOfTempPoster = new List<ItemPositions>();
            List<ItemPositions> listOfTempCanNotPoster = new List<ItemPositions>();

            //Sort all item positions
            for (int i = 0; i < allPositions.Count; i++)
            {
                // isNormal and canPoster are tested separately, so a normal position also lands in
                // the poster or non-poster pool.
                if (allPositions[i].isNormal)
                {
                    listOfTempNormal.Add(allPositions[i]);
                }
                
                if (allPositions[i].canPoster)
                {
                    listOfTempPoster.Add(allPositions[i]);
                }
                else
                {
                    listOfTempCanNotPoster.Add(allPositions[i]);
                }
            }

            //Random item placement
            for (int i = 0; i < listOfTempNormal.Count; i++)
            {
                //Instantiate on position if it's poster
                if (listOfTempNormal[i].poster)
                {                    
                    // Random.Range with ints excludes the upper bound, giving 0 to Count-1. The
                    // chosen poster spot is removed so no two poster items share it, and the item
                    // is lifted 0.025 units above it.
                    int index = Random.Range(0, listOfTempPoster.Count);
                    listOfTempNormal[i].ifNormalWhatObject.position = listOfTempPoster[index].underObject.position + 0.025f * Vector3.up;
                    listOfTempPoster.RemoveAt(index);
                }
                else
                {
                    //Get all the positions for this item 
                    List<ItemPositions> tempObjectsList = GetAllPositionsForId(listOfTempCanNotPoster, listOfTempNormal[i].normalDiffItem);
                    //pick one position rrandomly
                    int index = Random.Range(0, tempObjectsList.Count);

                    // Unlike the poster branch, the chosen spot stays in listOfTempCanNotPoster;
                    // later picks skip it only if it reports Taken when the candidate list is
                    // rebuilt.
                    listOfTempNormal[i].ifNormalWhatObject.position = tempObjectsList[index].underObject.position;
                    listOfTempNormal[i].ifNormalWhatObject.rotation = tempObjectsList[index].underObject.rotation;
                    // Parenting makes the item follow underObject, and making its Rigidbody
                    // kinematic stops physics from moving it off the spot.
                    listOfTempNormal[i].ifNormalWhatObject.parent = tempObjectsList[index].underObject;

                    Rigidbody rb = listOfTempNormal[i].ifNormalWhatObject.GetComponent<Rigidbody>();

                    if (rb != null)
                    {
                        rb.isKinematic = true;
                    }

                    //Place the item there
                    tempObjectsList[index].PlaceItem(listOfTempNormal[i].normalDiffItem);
                }
            }
        }               
    }
}
