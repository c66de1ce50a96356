/*
 * Gives a thrown item a trigger box 0.02 larger on each axis than its own box collider. Touching
 * the clown calls the bot's HitByThrowable once and removes the trigger and this component.
 * Touching a Podloga surface first stops the item and removes the trigger, after which it can no
 * longer hit the clown.
 */
using UnityEngine;

public class ThrowableOnClown : MonoBehaviour
{
    private BoxCollider collider;

	// Use this for initialization
	void Start ()
    {
        BoxCollider c = gameObject.GetComponent<BoxCollider>();

        if (c != null)
        {
             collider = gameObject.AddComponent<BoxCollider>();

            collider.isTrigger = true;
            collider.size = new Vector3(c.size.x + 0.02f, c.size.y + 0.02f, c.size.z + 0.02f);
        }
        else
        {
            Debug.Log("Item is throwable&doesn't have box");
        }
	}

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Clown" && collider)
        {
            Destroy(collider);
            GameManager.instance.bot.HitByThrowable();
            Destroy(this);
        }

        if (other.tag == "Podloga" && collider)
        {
            Rigidbody rb = GetComponent<Rigidbody>();
            rb.velocity = Vector3.zero;
            Destroy(collider);
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.tag == "Podloga")
        {
        }
    }
}
