/*
 * Animates a door-like object between two stored poses, either local position or world rotation,
 * over half a second on each PlayAnimation call. The open flag flips at the start of each run.
 * canOpen blocks a new run while one is playing or while the player or another interactable is in
 * the trigger. The four save helpers record the current transform as the start or end pose.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MovingInteractableItems : MonoBehaviour
{
    public MovingObjectType movingObjectType;
    public Vector3 startRotation;
    public Vector3 endRotation;

    public Vector3 startPosition;
    public Vector3 endPosition;

    /// <summary>
    /// Cleared during an animation and while something is in the trigger; PlayAnimation does
    /// nothing while it is false.
    /// </summary>
    public bool canOpen = true;
    private Coroutine coroutine = null;


    /// <summary>
    /// Flipped at the start of each animation, so it names the state being moved toward.
    /// </summary>
    public bool open;

    #region Needed functions for saving game
   /// <summary>
   /// Rotation is stored in world space and position in local space, matching how
   /// AnimationCoroutine applies them.
   /// </summary>
   public void StartRot()
	{
		startRotation = transform.rotation.eulerAngles;
	}
	public void EndRot()
	{
		endRotation = transform.rotation.eulerAngles;
	}
	public void StartPos()
	{
		startPosition = transform.localPosition;
	}
	public void EndPos()
	{
		endPosition = transform.localPosition;
	}
    #endregion

    public void PlayAnimation()
    {
        if (canOpen)
        {
            // A tracked run is stopped before a new one starts, so two runs never drive the
            // transform at once.
            if (coroutine != null)
            {
                StopCoroutine(coroutine);
            }
            coroutine = StartCoroutine("AnimationCoroutine");
        }
    }

    private IEnumerator AnimationCoroutine()
    {
        open = !open;
        canOpen = false;
        float time = 0.5f;
        float timer = 0;
        switch (movingObjectType)
        {
            case MovingObjectType.Translation:
                if (open)
                {
                    while (timer < time)
                    {
                        // timer advances before the lerp, so the last step uses t of 1 or more,
                        // which Lerp clamps, landing exactly on the end pose; at 60 fps the move
                        // takes about 30 frames.
                        timer += Time.deltaTime;
                        transform.localPosition = Vector3.Lerp(startPosition, endPosition, timer / time);
                        yield return new WaitForEndOfFrame();
                    }
                }
                else
                {
                    while (timer < time)
                    {
                        timer += Time.deltaTime;
                        transform.localPosition = Vector3.Lerp(endPosition, startPosition, timer / time);
                        yield return new WaitForEndOfFrame();
                    }
                }
                break;
            // Opening and closing build the same two quaternions; closing only swaps the ends
            // given to Slerp.
            case MovingObjectType.Rotation:
                if (open)
                {
                    Quaternion startRot = Quaternion.Euler(startRotation);
                    Quaternion endRot = Quaternion.Euler(endRotation);
                    while (timer < time)
                    {
                        timer += Time.deltaTime;
                        transform.rotation = Quaternion.Slerp(startRot, endRot, timer / time);
                        yield return new WaitForEndOfFrame();
                    }
                }
                else
                {
                    Quaternion startRot = Quaternion.Euler(startRotation);
                    Quaternion endRot = Quaternion.Euler(endRotation);
                    while (timer < time)
                    {
                        timer += Time.deltaTime;
                        transform.rotation = Quaternion.Slerp(endRot, startRot, timer / time);
                        yield return new WaitForEndOfFrame();
                    }
                }
                break;
            default:
                break;
        }
        // Set again only when a run finishes; a stopped run leaves both fields as they were.
        canOpen = true;
        coroutine = null;
    }

    private void OnTriggerEnter(Collider other)
    {
        // A player or interactable inside the trigger blocks PlayAnimation until it leaves.
        if (other.transform.GetComponent<InteractableItem>() || other.transform.tag == "Player")
        {
            canOpen = false;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.transform.GetComponent<InteractableItem>() || other.transform.tag == "Player")
        {
            // Any such exit allows toggling again.
            canOpen = true;
        }
    }
}
