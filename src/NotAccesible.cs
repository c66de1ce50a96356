/*
 * Marks an area the player enters as the bot's current NotAccesible and, for street areas, adds it
 * to the bot's street list; on leaving, it becomes NotAccesibleJump and is removed from that list.
 */
using UnityEngine;

public class NotAccesible : MonoBehaviour
{
    public bool jumpDeath = false;

    public bool onStreet = false;
    public GameObject mySpot = null;

	// Use this for initialization
	void Start ()
    {
	}

    public void OnTriggerEnter(Collider other)
    {
        if (other.transform.tag == "Player")
        {
            GameManager.instance.bot.NotAccesible = this;
            if(onStreet)
            {
                GameManager.instance.bot.AddOnStreetNotAccesible(this);
            }
        }
    }

    public void OnTriggerExit(Collider other)
    {
        if (other.transform.tag == "Player")
        {
            // Only the current area is moved, so leaving an older overlapping area does not clear
            // a newer one.
            if (GameManager.instance.bot.NotAccesible == this)
            {
                GameManager.instance.bot.NotAccesibleJump = this;
                GameManager.instance.bot.NotAccesible = null;
            }

            if (onStreet)
            {
                GameManager.instance.bot.RemoveOnStreetNotAccesible(this);
            }
        }
    }
}
