using UnityEngine;

[System.Serializable] //if you want to show on unity editor
public class ItemClass //Class that represents 1 item
{    
    public int ID;
    public string Name;
    public string NameStatic;
    public string Description;

    public ItemClass(int id, string name, string nameStatic, string desc)
    {
        this.ID = id;
        this.Name = name;
        this.NameStatic = nameStatic;
        this.Description = desc;
    }
}
