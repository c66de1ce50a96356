/*
 * Rotates this object with one-finger touch drags. Absolute pitch and yaw come from the drag since
 * the touch began, added to the angles held at that moment.
 */
using UnityEngine;

public class KeyHoleCameraRotation : MonoBehaviour
{
    private Vector3 firstpoint;
    private Vector3 secondpoint;
    private float xAngle = 0.0f;
    private float yAngle = 0.0f;
    private float xAngTemp = 0.0f;
    private float yAngTemp = 0.0f;
    
    void Start()
    {
        firstpoint = new Vector3(0f, 0f, 0f);
        secondpoint = new Vector3(0f, 0f, 0f);
        xAngle = 0.0f;
        yAngle = 0.0f;
    }

    void Update()
    {
        if (Input.touchCount > 0)
        {
            if (Input.GetTouch(0).phase == TouchPhase.Began)
            {
                firstpoint = Input.GetTouch(0).position;
                xAngTemp = xAngle;
                yAngTemp = yAngle;
            }
            if (Input.GetTouch(0).phase == TouchPhase.Moved)
            {
                secondpoint = Input.GetTouch(0).position;
                // A full screen-height swipe changes pitch by 90 degrees, and upward swipes lower
                // it. For example, 540 px up on a 1080 px screen gives 0 - 45 = -45, which wraps
                // to 315.
                yAngle = yAngTemp - (secondpoint.y - firstpoint.y) * 90.0f / Screen.height;

                if (yAngle < 0.0f)
                    yAngle += 360.0f;
                if (yAngle > 360.0f)
                    yAngle -= 360.0f;

                // Between 90 and 270 degrees of pitch the view is upside down, so the yaw sign
                // flips to keep horizontal drags turning the same way on screen. A full-width
                // swipe is 180 degrees.
                if (yAngle > 90.0f && yAngle < 270.0f)
                    xAngle = xAngTemp - (secondpoint.x - firstpoint.x) * 180.0f / Screen.width;
                else
                    xAngle = xAngTemp + (secondpoint.x - firstpoint.x) * 180.0f / Screen.width;

                if (xAngle < 0.0f)
                    xAngle += 360.0f;
                if (xAngle > 360.0f)
                    xAngle -= 360.0f;

                transform.rotation = Quaternion.Euler(yAngle, xAngle, 0.0f);
            }
        }
    }
}
