/*
 * Editor-created asset holding two string arrays, made from the Erase/Firebase menu.
 */
using UnityEngine;
[CreateAssetMenu(fileName = "New item", menuName = "Erase/Firebase")]
public class EraseFirebase : ScriptableObject
{
    public string[] allItemsForDelete;
    public string[] allItemsNotFoldersForDelete;
}
