/*
 * Holds the settings for one step of a routine: a level number, an interactable, enter and exit
 * animation states for two characters, a duration, and a legacy Animation with a start clip.
 */
using UnityEngine;

public class Point : MonoBehaviour
{
    public int level;
    [Header("Point")]
    public InteractableItem interact;
    public ClownAnimState animationNameOnClown;
    public ClownAnimState animationNameOnClownExit;
    public DinoAnim animationNameOnDino;
    public DinoAnim animationNameOnDinoExit;
    public string animationNameStart;
    public bool animBased;
    public float duration = 1;
    public Animation anim;

    /// <summary>
    /// Plays the clip named by animationNameStart, and only when anim is assigned.
    /// </summary>
    public void AnimStart()
    {
        if (anim != null)
        {
            anim.Play(this.animationNameStart);
        }
    }
}
