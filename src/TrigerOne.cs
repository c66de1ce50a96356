/*
 * Tells the TriggerTerenParts on the parent whether the player is inside this zone by setting its
 * trigerOneEnter on enter and clearing it on exit.
 */
using UnityEngine;

public class TrigerOne : MonoBehaviour {

    public bool trigerOneEnter;
    TriggerTerenParts triggerTerenParts;

    void OnTriggerEnter(Collider other)
    {
        if (other.transform.tag == "Player")
        {
            triggerTerenParts.trigerOneEnter  = true;

        }
    }



    void OnTriggerExit(Collider other)
    {
        if (other.transform.tag == "Player")
        {
            triggerTerenParts.trigerOneEnter = false;

        }
    }

    void Start () {
        // The parent must carry TriggerTerenParts, or the trigger handlers throw.
        triggerTerenParts = transform.parent.GetComponent<TriggerTerenParts>();
    }
	
	
}
