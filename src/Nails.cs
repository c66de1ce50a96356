/*
 * A nail the player can pull off: PlayerHelper calls PullOffNails when the mouse clicks a nail
 * (tag "Nail") within reach, and the nail comes out of the wall, so it is gone from the scene.
 */
using UnityEngine;

public class Nails : MonoBehaviour
{
    public void PullOffNails()
    {
        gameObject.SetActive(false);
    }
}
