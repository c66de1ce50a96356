using UnityEngine;

public class ItemPositions : MonoBehaviour
{
    public bool isNormal;
    public int normalDiffItem = -1;
    public Transform ifNormalWhatObject;

    public bool poster;
    public string posterName = string.Empty; //ime objekta
    public bool Taken { get; set; }
    //za ove koji nisu normalni
    [Header("------------------------")]
    public int[] itemsCanBeStored; //values imaju itemID sve sto moze da bude stavljeno na ovaj itempos
    public bool canPoster;

    public int TakenID;
    public Transform underObject;

    void Start()
    {
        Inventory.instance.AddItemPositions(this);
    }

    public void PlaceItem(int id)
    {
        Taken = true;
        TakenID = id;
    }
}
