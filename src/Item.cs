/*
 * Item asset type created from the Inventory/Item menu. Use, virtual so subclasses can replace it,
 * finds the collected object with this ID and hands it to GameManager.TurnOffAllObjectInHand.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "New item", menuName = "Inventory/Item")]
public class Item : ScriptableObject
{
    public int ID;
    public string Name;
    public GameObject refObject;
    public ItemType itemType;
    public string Description;        
    public Vector3 posInHand = Vector3.zero;
    public Vector3 rotInHand = Vector3.zero;
    public float force = 100f;    
    
    public virtual void Use()
    {
        //use the item
        Debug.LogError("Set " + this.name + " item as current weapon");
        GameManager.instance.TurnOffAllObjectInHand(GameManager.instance.FindCollectedObjectByID(this.ID));
    }
}
