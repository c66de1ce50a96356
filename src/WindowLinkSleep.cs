/*
 * Trigger that switches off the parent's NavMeshLink when a clown enters it and switches it back
 * on when the player enters, so it can block or open the clown's path across the link.
 */
using UnityEngine;
using UnityEngine.AI;

public class WindowLinkSleep : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Clown")
        {
           transform.parent.GetComponent<NavMeshLink>().enabled = false;
        }
        else if (other.tag == "Player")
        {
            transform.parent.GetComponent<NavMeshLink>().enabled = true;
        }
    }

}
