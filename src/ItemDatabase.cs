/*
 * Stores the list of every ItemClass record, loaded as the itemDatabase asset by Inventory, which
 * looks records up by ID and uses NameStatic to find a prefab under Resources/Items.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemDatabase : ScriptableObject
{
    [SerializeField]
    public List<ItemClass> allItems = new List<ItemClass>(); //Database (List of all items that we create)

    /// <summary>
    /// Appends hard-coded records without clearing the list, so calling it twice duplicates every
    /// entry, and lookups by ID then return the first copy. No record is created with ID 3, so
    /// GetItemClassByItemId(3) logs an error and returns null.
    /// </summary>
    public void Populate()
    {
        // Arguments are ID, display Name, NameStatic and Description. NameStatic must match a
        // prefab file name under Resources/Items for the item to respawn from a save.
        ItemClass item = new ItemClass(0, "Key", "Key", "Key description");
        allItems.Add(item);

        item = new ItemClass(1, "Flashlight", "Flashlight", "Flashlight description");
        allItems.Add(item);

        item = new ItemClass(2, "Doll Head", "Doll Head", "Doll Head description");
        allItems.Add(item);

        item = new ItemClass(4, "Toothbrush", "Toothbrush", "Toothbrush description");
        allItems.Add(item);

        item = new ItemClass(5, "Brush key", "Brush key", "Brush key description");
        allItems.Add(item);

        item = new ItemClass(6, "Wire", "Wire", "Wire description");
        allItems.Add(item);

        item = new ItemClass(7, "Front door key", "Front door key", "Front door key description");
        allItems.Add(item);

        item = new ItemClass(8, "Kitchen key", "Kitchen key", "Kitchen key description");
        allItems.Add(item);

        item = new ItemClass(9, "Terrace key", "Terrace key", "Terrace key description");
        allItems.Add(item);

        item = new ItemClass(10, "Second floor key", "Second floor key", "Second floor key description");
        allItems.Add(item);

        item = new ItemClass(11, "Bear gun", "Bear gun", "Bear gun description");
        allItems.Add(item);

        item = new ItemClass(12, "Bear poison", "Bear poison", "Bear poison description");
        allItems.Add(item);

        item = new ItemClass(13, "Bushel", "Bushel", "Bushel description");
        allItems.Add(item);

        item = new ItemClass(14, "Hamer", "Hamer", "Hamer description");
        allItems.Add(item);

        item = new ItemClass(15, "Bear sleep sun", "Bear sleep gun", "Bear sleep gun description");
        allItems.Add(item);

        item = new ItemClass(16, "Tnt", "Tnt", "Tnt description");
        allItems.Add(item);

        item = new ItemClass(17, "Teddy bear", "Teddy bear", "Teddy bear description");
        allItems.Add(item);

        item = new ItemClass(18, "Matches", "Matches", "Matches description");
        allItems.Add(item);

        item = new ItemClass(19, "Cookie", "Cookie", "Cookie description");
        allItems.Add(item);

        item = new ItemClass(20, "Basemant key", "Basemant key", "Basemant key description");
        allItems.Add(item);
    }
}
