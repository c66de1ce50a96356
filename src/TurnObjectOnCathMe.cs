/*
 * Each time a Player-tagged collider enters, turns on the parts in partsInts through the AllModels
 * found at Awake. Nothing here turns them off again.
 */
using UnityEngine;

public class TurnObjectOnCathMe : MonoBehaviour {

    public int[] partsInts;

    AllModels allModels;


    void Awake()
    {
        allModels = FindObjectOfType<AllModels>();
    }
    
    void OnTriggerEnter(Collider other)
    {
        if (other.transform.tag == "Player")
        {
            allModels.TerenOnParts(partsInts);
        }
    }


}
