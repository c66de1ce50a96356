/*
 * In Awake, moves a UI element toward a corner by adding the root canvas's sizeDelta, shifted left
 * for topLeft or right for topRight, to a position; any other StartingPosition leaves the element
 * where it is.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Cinematic startingPosition helper. this script help gui elements to be placed on a specific place
/// </summary>
public class CinematicStartingPosHelper : MonoBehaviour 
{

    public StartingPosition startingPosition;

    RectTransform canvas;
   
	// Use this for initialization
	void Awake () 
    {
        canvas = transform.root.GetComponent<RectTransform>();
        Vector3 canvasSize = canvas.sizeDelta;
        Vector3 itemPos = transform.position;

        switch (startingPosition)
        {
            case StartingPosition.topLeft:
                transform.position = canvas.position;
                // topLeft re-reads the position after the snap, so its offset starts from the
                // canvas: a canvas at (400,300) with sizeDelta (800,600) gives (-400,900).
                itemPos = transform.position;
                itemPos.x += -canvasSize.x;
                itemPos.y += canvasSize.y;
                transform.position = itemPos;
                break;
            case StartingPosition.topRight:
                transform.position = canvas.position;
                // topRight re-reads the position after the snap, so its offset starts from the
                // canvas: a canvas at (400,300) with sizeDelta (800,600) gives (1200,900).
                itemPos = transform.position;
                itemPos.x += (canvasSize.x);
                itemPos.y += canvasSize.y;
                transform.position = itemPos;
                break;
            default:
                break;
        }

	}
}
