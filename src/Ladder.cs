/*
 * Lets a player with a Rigidbody climb while inside this trigger: entering turns off its gravity,
 * Update moves it up or down from the Vertical axis, and leaving turns gravity back on.
 */
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

public class Ladder : MonoBehaviour
{
    /// <summary>
    /// Set and cleared together with player by the triggers, so Update touches player only while it
    /// is assigned.
    /// </summary>
    private bool canClimb;
    private Transform player;
    public float speed = 5;

    void Update()
    {
        if (canClimb)
        {
            // Only the sign of the axis matters; with speed 5 the player moves 5 units per second
            // along its local up or down.
            if (CrossPlatformInputManager.GetAxis("Vertical") > 0) 
            { 
                player.Translate(new Vector3(0, 1, 0) * Time.deltaTime * speed);
            }
            if (CrossPlatformInputManager.GetAxis("Vertical") < 0)
            {
                player.Translate(new Vector3(0, -1, 0) * Time.deltaTime * speed);
            }
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.transform.tag == "Player")
        {
            var rb = other.GetComponent<Rigidbody>();
            if (rb)
            {
                // Without gravity the player does not slide down between inputs.
                rb.useGravity = false;
                player = other.transform;
                canClimb = true;
            }
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.transform.tag == "Player")
        {
            var rb = other.GetComponent<Rigidbody>();
            if (rb)
            {
                rb.useGravity = true;
                player = null;
                canClimb = false;
            }
        }
    }
}
