/*
 * Registers itself with GameManager on Start and switches its own GameObject off once the player
 * leaves the trigger.
 */
using UnityEngine;

public class FirstTimeTrigger : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
        GameManager.instance.firstTimeTrigger = this;
    }

    public void OnTriggerExit(Collider other)
    {
        if (other.transform.tag == "Player")
        {
            gameObject.SetActive(false);
        }
    }
}
