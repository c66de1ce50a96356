/*
 * Security camera that waits until the game is running, then checks once a second whether the
 * player is within 130 degrees of its forward and reachable by a ray of up to 15 units. It raises
 * the parent Obstacle's alarm when the ray hits the player's hierarchy. Any collider whose root
 * has an InteractableItem breaks it: the broken animation and sparks play, and the scan ends at
 * its next check.
 */
using UnityEngine;
using System.Collections;

public class SecurityCamera : MonoBehaviour
{
    GameManager gManager;
    Animator anim;
    public bool isDisabled;
    ParticleSystem particle;
    Obstacle obstacle;
    bool initialize;
    float checkAngle = 130;

    void Start()
    {
        obstacle = transform.parent.GetComponent<Obstacle>();
        if (gManager == null)
        {
            gManager = GameManager.instance;
        }
    }

    void OnEnable()
    {
        // OnEnable runs before Start, so references are looked up here on the first enable.
        if (!initialize)
        {
            GetReference();
        }
        // Stopping by name first means a re-enable never leaves two scans running.
        this.StopCoroutine("CameraScan");
        this.StartCoroutine("CameraScan");
    }

    void GetReference()
    {
        if (gManager == null)
        {
            gManager = GameManager.instance;
        }

        if (anim == null)
        {
            anim = GetComponent<Animator>();
        }

        if (particle == null)
        {
            // Sparks come from a sibling object named Sparks Subtle under the parent.
            particle = transform.parent.Find("Sparks Subtle").GetComponent<ParticleSystem>();
        }
        initialize = true;
    }

    IEnumerator CameraScan()
    {
        while (!gManager.gameIsRuning)
        {
            yield return null;
        }

        while (gManager.gameIsRuning && !isDisabled)
        {
            yield return new WaitForSeconds(1.0f);
            Vector3 dir = gManager.player.transform.position - transform.position;

            float angle = Vector3.Angle(dir, transform.forward);
            // An angle below 130 degrees leaves out only a 100-degree cone behind the camera.
            if (angle < checkAngle)
            {
                RaycastHit hit;
                if (Physics.Raycast(transform.position, dir, out hit, 15))
                {
                    Debug.DrawLine(transform.position, hit.transform.position, Color.red);

                    // Checks the root's tag, so a hit on any child collider of the player counts.
                    if (hit.transform.root.tag == "Player")
                    {
                        obstacle.CallAllarmCome();
                    }
                }
            }
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.transform.root.GetComponent<InteractableItem>())
        {
            anim.SetBool("isBroken", true);
            isDisabled = true;
            particle.Play();
        }
    }
}
