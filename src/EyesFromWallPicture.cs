/*
 * While watchHim is set by the player entering or staying in this trigger, moves Eyes' local
 * position between leftLookBound and rightLookBound on a sine of Time.time. One full sweep takes
 * 2π/speed seconds. Leaving the trigger clears the flag and the eyes stay where they stopped.
 */
using UnityEngine;

public class EyesFromWallPicture : MonoBehaviour
{
    public Transform Eyes;
    public float speed = 1f;
    public Vector3 leftLookBound, rightLookBound;

    public bool watchHim;

    bool lookRight = true;
    private float startTime;

    private void Update()
    {
        if (watchHim)
        {
            if (lookRight)
            {
                print("Gledaj desno");
                // (sin + 1) / 2 maps -1..1 onto 0..1. For example, sin = 0 puts the eyes midway
                // and sin = 1 puts them at rightLookBound.
                Eyes.localPosition = Vector3.Lerp(leftLookBound, rightLookBound, (Mathf.Sin(speed * Time.time) + 1)/2);
            }
            
            if (!lookRight || Eyes.localPosition.x >= rightLookBound.x)
            {
                lookRight = false;

                Eyes.localPosition = Vector3.Lerp(rightLookBound, leftLookBound, (Mathf.Sin(speed * Time.time) + 1)/2);
            }
        }
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.tag == "Player")
        {
            print("U vidokrugu");
            startTime = Time.time;
            watchHim = true;
        }
    }

    private void OnTriggerStay(Collider other)
    {
        if (other.tag == "Player")
        {
            print("U vidokrugu stoji");
            // Stay keeps the flag set even if the player was already inside when the trigger
            // became active.
            watchHim = true;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if(other.tag == "Player")
        {
            watchHim = false;
        }
    }
}
