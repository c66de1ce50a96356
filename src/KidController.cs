/*
 * Calls GameManager's Victory when an object tagged Player enters this trigger.
 */
using UnityEngine;

public class KidController : MonoBehaviour
{
    private void OnTriggerEnter(Collider other)
    {
        if (other.transform.tag == "Player")
        {
            GameManager.instance.Victory();
        }
    }
}
