/*
 * Trigger zone that sets the footstep ground type. While the player or a clown is inside, it uses
 * this zone's ground; on exit it uses defaultGround. The player is found by the root object's tag
 * and the clown by the collider's own tag. Each component is fetched from the collider itself and
 * cached after the first successful lookup.
 */
using UnityEngine;
using UnityStandardAssets.Characters.FirstPerson;

public class ChangeWalkingSoundEffect : MonoBehaviour
{
    FirstPersonController controller;
    BotClown clown;
    public Ground ground;
    public Ground defaultGround;

    private void OnTriggerEnter(Collider other)
    {
        // The tag is checked on the root, but the controller is read from the collider's own
        // object, so it must be on that object.
        if (other.transform.root.tag == "Player")
        {
            if(controller == null)
            {
                controller = other.GetComponent<FirstPersonController>();
            }
            if (controller != null)
            {
                controller.ground = ground;
            }
           
        }
        if (other.transform.tag == "Clown")
        {
            if (clown == null)
            {
                clown = other.GetComponent<BotClown>();
            }
            if (clown != null)
            {
                clown.ChangeSoundEnter(ground);
            }

        }
    }

    /// <summary>
    /// Applies the ground again while the player stays inside. This restores it if another zone's
    /// exit switched it to default while the player is still within this zone.
    /// </summary>
    private void OnTriggerStay(Collider other)
    {
        if (other.transform.root.tag == "Player")
        {
            if (controller == null)
            {
                controller = other.GetComponent<FirstPersonController>();
            }
            // Assigns only when the value differs, so the field is not rewritten on every physics
            // step.
            if (controller != null && controller.ground != ground)
            {
                controller.ground = ground;
            }

        }
    }

    /// <summary>
    /// Clowns are told through ChangeSoundExit, while the player's ground is set directly.
    /// </summary>
    private void OnTriggerExit(Collider other)
    {
        if (other.transform.root.tag == "Player")
        {
            if (controller == null)
            {
                controller = other.GetComponent<FirstPersonController>();
            }
            if (controller != null)
            {
                controller.ground = defaultGround;
            }
        }
        if (other.transform.tag == "Clown")
        {
            if (clown == null)
            {
                clown = other.GetComponent<BotClown>();
            }
            if (clown != null)
            {
                clown.ChangeSoundExit(defaultGround);
            }

        }
    }
}
