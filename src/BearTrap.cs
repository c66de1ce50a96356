/*
 * Leg trap trigger. When a Player-tagged collider enters, it plays the snap sound and the close
 * animation. If that collider has a FirstPersonController, it also freezes the player's movement,
 * raises the obstacle alarm and schedules release after five seconds.
 */
using UnityEngine;
using UnityStandardAssets.Characters.FirstPerson;


public class BearTrap : MonoBehaviour
{
    private FirstPersonController playerController;
    private Animator anim;
    private Obstacle obstacle;

    void Start ()
    {
        anim = GetComponent<Animator>();
        obstacle = GetComponent<Obstacle>();
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            FirstPersonController controller = other.GetComponent<FirstPersonController>();
            if (controller != null)
            {
                playerController = controller;
                playerController.m_canMove = false;
                obstacle.CallAllarmCome();
                Invoke("InvokeTurnOffTrap", 5f);
            }
            AudioManager.instance.PlayEffectFromFolder("zamka sklapanje");
            anim.SetBool("BearTrap", true);
        }
    }

    /// <summary>
    /// Reopens only if a controller was caught; a trap sprung without one stays closed.
    /// </summary>
    void InvokeTurnOffTrap()
    {
        if (playerController != null)
        {
            playerController.m_canMove = true;
            anim.SetBool("BearTrap", false);
        }
    }
}
