/*
 * Combines the side triggers in allSides into one contact state for the bot: a change on any side
 * re-scans every side and writes none, front, back or booth to the bot's SideCollides.
 */
using UnityEngine;

public class ClownSlideManager : MonoBehaviour
{
    public ClownSideCollider[] allSides;

    public ClownSideCollides sideCollides { get; set;}

    private void Start()
    {
        for (int i = 0; i < allSides.Length; i++)
        {
            allSides[i].onSideChanged += TriggerSideChanged;
        }
    }

    private void TriggerSideChanged(ClownSideCollider side)
    {
        // The argument is ignored and the state is rebuilt from all sides, so one colliding front
        // collider is enough to mark the front.
        ClownSideCollides front = ClownSideCollides.none;
        ClownSideCollides back = ClownSideCollides.none;

        for (int i = 0; i < allSides.Length; i++)
        {
            if (allSides[i].sideCollider == ClownSideCollides.front)
            {
                if (allSides[i].changedSideCollider != ClownSideCollides.none)
                {
                    front = ClownSideCollides.front;
                }
            }
            else if (allSides[i].sideCollider == ClownSideCollides.back)
            {
                if (allSides[i].changedSideCollider != ClownSideCollides.none)
                {
                    back = ClownSideCollides.back;
                }
            }
        }

        // front can only be none or front, and back only none or back, so they are equal only when
        // neither side touches anything. Example: one active front collider and no back collider
        // gives front.
        if(front == back)
        {
            GameManager.instance.bot.SideCollides = ClownSideCollides.none;
        }
        else if(front == ClownSideCollides.front && back == ClownSideCollides.back)
        {
            GameManager.instance.bot.SideCollides = ClownSideCollides.booth;
        }
        else if (front == ClownSideCollides.front)
        {
            GameManager.instance.bot.SideCollides = ClownSideCollides.front;
        }
        else if (back == ClownSideCollides.back)
        {
            GameManager.instance.bot.SideCollides = ClownSideCollides.back;
        }
    }
}
