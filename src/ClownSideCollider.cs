/*
 * Reports contact on one side trigger of the clown by storing that side in changedSideCollider, or
 * none on exit, and raising onSideChanged so a listener such as ClownSlideManager can recompute
 * the overall contact.
 */
using UnityEngine;

public class ClownSideCollider : MonoBehaviour
{
    public delegate void SideChanged(ClownSideCollider side);
    public SideChanged onSideChanged;
    public ClownSideCollides sideCollider;

    [HideInInspector]
    public ClownSideCollides changedSideCollider;
    public bool canTrigger = true;
    private void Start()
    {
        
    }

    private void OnTriggerEnter(Collider other)
    {
        // With a DontFallWhenHit present, its counter tracks open overlaps, and every entry turns
        // canTrigger back on.
        if (GetComponent<DontFallWhenHit>() != null)
        {
            DontFallWhenHit dwh = GetComponent<DontFallWhenHit>();
            dwh.counter++;
            canTrigger = true;
        }

        if (canTrigger)
        {
            // Layers 2 and 4 are Unity's built-in Ignore Raycast and Water layers; only objects
            // with an untagged root count as contact.
            if (other.gameObject.layer != 2 && other.gameObject.layer != 4 && other.transform.root.tag == "Untagged")
            {
                changedSideCollider = sideCollider;
                if (onSideChanged != null)
                {
                    onSideChanged(this);
                }
            }
        }
        else
        {
            // When canTrigger is false, the contact goes to the bot directly as booth.
            GameManager.instance.bot.SideCollides = ClownSideCollides.booth;
        }

    }

    private void OnTriggerExit(Collider other)
    {
        if (GetComponent<DontFallWhenHit>() != null)
        {
            DontFallWhenHit dwh = GetComponent<DontFallWhenHit>();
            dwh.counter--;
            // Once the counter drops to zero, canTrigger is cleared before the check below, so
            // that final exit raises no none change.
            if(dwh.counter <= 0)
            {
                canTrigger = false;
            }
        }
        if (canTrigger)
        {
            if (other.gameObject.layer != 2 && other.gameObject.layer != 4 && other.transform.root.tag == "Untagged")
            {
                changedSideCollider = ClownSideCollides.none;
                if (onSideChanged != null)
                {
                    onSideChanged(this);
                }
            }
        }
    }
}
