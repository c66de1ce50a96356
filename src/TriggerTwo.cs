/*
 * Tells the TriggerTerenParts on the parent whether the player is inside this zone by setting its
 * trigerTwoEnter on enter and clearing it on exit.
 */
using UnityEngine;

public class TriggerTwo : MonoBehaviour {

    public bool trigerTwoEnter;

    TriggerTerenParts triggerTerenParts;
    void OnTriggerEnter(Collider other)
    {
        if (other.transform.tag == "Player")
        {
            triggerTerenParts.trigerTwoEnter = true;

        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.transform.tag == "Player")
        {
            triggerTerenParts.trigerTwoEnter = false;

        }
    }

    void Start()
    {
        // The parent must carry TriggerTerenParts, or the trigger handlers throw.
        triggerTerenParts = transform.parent.GetComponent<TriggerTerenParts>();
    }

}
