/*
 * While the player's root object overlaps this trigger, breakObject is handed to the bot as its
 * BreakNearest target; leaving clears both BreakNearest and BreakNearestOld.
 */
using UnityEngine;

public class BotHelper : MonoBehaviour
{
    public GameObject breakObject;

    private void Start()
    {
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.transform.root.tag == "Player" && breakObject != null)
        {
            GameManager.instance.bot.BreakNearest = breakObject;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.transform.root.tag == "Player")
        {
            GameManager.instance.bot.BreakNearestOld = null;
            GameManager.instance.bot.BreakNearest = null;
        }
    }
}
