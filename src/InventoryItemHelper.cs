/*
 * Holds an integer ID on a UI object and has no behaviour.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class InventoryItemHelper : MonoBehaviour
{
    public int ID;
}
