/*
 * Calls the bot's GroundDeath whenever an object tagged Player enters this trigger.
 */
using UnityEngine;

public class GroundJump : MonoBehaviour
{
    public void OnTriggerEnter(Collider other)
    {
        if (other.transform.tag == "Player")
        {
            GameManager.instance.bot.GroundDeath();
        }
    }
}
