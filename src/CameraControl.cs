/*
 * Turns touch drags into first-person look: horizontal movement yaws the player and vertical
 * movement pitches the camera. OnPointerDown records a finger that presses inside this UI
 * rectangle but outside the joystick rectangle. LateUpdate then follows that finger only, and
 * OnPointerUp or an application pause releases it. Start fetches the references from Camera.main
 * and GameManager, and LateUpdate keeps calling Start until all three references are present.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;

[RequireComponent(typeof(Camera))]
public class CameraControl : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {

    public Transform player;
    /// <summary>
    /// -1 means no finger is being tracked.
    /// </summary>
    private int fingerId = -1;
    private Transform camera;
    /// <summary>
    /// Recomputed in Start as the screen aspect ratio, so vertical drags scale by width over
    /// height; at 1920x1080 that is about 1.78.
    /// </summary>
    private float rotationYIncrement = 1.3f;
    public enum RotationAxes { MouseXAndY = 0, MouseX = 1, MouseY = 2 }
    public RotationAxes axes = RotationAxes.MouseXAndY;
    private bool move;

    private float rotationY, rotationX;
    private float minimumY = -90F, maximumY = 90F;
    [Range(0.1f, 2)]
    public float sensitivityTouch = 0.2f;

    private Vector2 mPos = Vector2.zero;
    public RectTransform joystickRect;

    /// <summary>
    /// The setter adds to the stored pitch instead of replacing it, then clamps to between -90 and
    /// 90. For example, 85 plus an assigned 10 gives 95, which is clamped to 90.
    /// </summary>
    public float RotationY
    {
        get { return rotationY; }
        set
        {
            rotationY += value;
            rotationY = Mathf.Clamp(rotationY, minimumY, maximumY);
        }
    }

    /// <summary>
    /// The setter also saves the value to PlayerPrefs under "Sensitivity".
    /// </summary>
    public float Sensitivity
    {
        get { return sensitivityTouch; }
        set
        {
            sensitivityTouch = value;
            PlayerPrefs.SetFloat("Sensitivity", sensitivityTouch);
        }
    }

    // Use this for initialization
    void Start () {
        rotationYIncrement = (float)Screen.width / Screen.height;
        // Any exception, for example when GameManager.instance is not ready yet, is swallowed;
        // LateUpdate then calls Start again on a later frame.
        try
        {
            camera = Camera.main.transform;
            player = GameManager.instance.player.transform;
            if (joystickRect == null)
            {
                Debug.LogError("joystick of cameraControl is missing. drag joystick on " + transform.name + " object");
            }

            if (camera == null)
            {
                Debug.LogError("camera of cameraControl is missing. drag MainCamera to " + transform.name + " object");
            }

            if (player == null)
            {
                Debug.LogError("player of cameraControl is missing. drag fpsController to " + transform.name + " object" +
                               " or set tag Player to controller");
            }
        }
        catch (Exception e)
        {
            
        }
    }


    public void OnMouseDownX(int fingerID)
    {
        move = true;
        fingerId = fingerID;
        Debug.Log("Setting fingerID to " + fingerId);
    }
    // Update is called once per frame
    void LateUpdate () {
    

        // While any reference is missing, Start is retried every frame and no rotation is applied.
        if (player == null || camera == null || joystickRect == null)
        {
            Start();
            return;
        }
       

        if (move)
        {
           
                // Only the touch whose fingerId matches the tracked one is used; other touches,
                // such as a joystick finger, are ignored.
                for (int i = 0; i < Input.touchCount; i++)
                {
                    var touch = Input.GetTouch(i);


                    if (touch.fingerId == fingerId)
                    {
                        if (touch.phase == TouchPhase.Moved || touch.phase == TouchPhase.Stationary)
                        {
                            // Both axes are applied only when both deltas are non-zero. If only x
                            // moved, just the yaw changes; otherwise just the pitch path runs, and
                            // it adds nothing when y is also zero.
                            if (touch.deltaPosition.y != 0 && touch.deltaPosition.x != 0)
                            {
                                // The new yaw builds on the player's current yaw, so any rotation
                                // made elsewhere is kept.
                                rotationX = player.localEulerAngles.y + FixTouchDelta(touch).x * sensitivityTouch;
                                RotationY = FixTouchDelta(touch).y * sensitivityTouch * rotationYIncrement;

                                player.localEulerAngles = new Vector3(0, rotationX, 0);
                                // Pitch is negated so that dragging up raises the view.
                                camera.localEulerAngles = new Vector3(-RotationY, 0, 0);
                            }
                            else if (touch.deltaPosition.x != 0)
                            {
                                rotationX = player.localEulerAngles.y + FixTouchDelta(touch).x * sensitivityTouch;
                                player.localEulerAngles = new Vector3(0, rotationX, 0);
                            }
                            else
                            {
                                RotationY = FixTouchDelta(touch).y * sensitivityTouch * rotationYIncrement;
                                camera.localEulerAngles = new Vector3(-RotationY, 0, 0);
                            }
                        }
                    }
                }
        }
    }


    /// <summary>
    /// Scales the touch delta to this frame's duration. For a frame of 0.016 s and a touch delta
    /// time of 0.032 s, the factor is 0.5, halving the movement. A touch delta time of zero gives
    /// infinity, and the factor falls back to 1.
    /// </summary>
    private Vector2 FixTouchDelta(Touch aT)
    {
        float f = Time.deltaTime / aT.deltaTime;
        if (float.IsInfinity(f)) f = 1f;
        return aT.deltaPosition * f;
    }

    /// <summary>
    /// Every active touch is checked, so when several qualify the last one in the loop becomes the
    /// tracked finger.
    /// </summary>
    public void OnPointerDown(PointerEventData eventData)
    {
        for (int i = 0; i < Input.touchCount; i++)
        {
            var isThis = RectTransformUtility.RectangleContainsScreenPoint(GetComponent<RectTransform>(), Input.GetTouch(i).position, eventData.pressEventCamera);
            var cancelLook = RectTransformUtility.RectangleContainsScreenPoint(joystickRect, Input.GetTouch(i).position, eventData.pressEventCamera);

            if (isThis && !cancelLook)
            {
                OnMouseDownX(Input.GetTouch(i).fingerId);
            }
        }
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        for (int i = 0; i < Input.touchCount; i++)
        {
            if (RectTransformUtility.RectangleContainsScreenPoint(GetComponent<RectTransform>(), Input.GetTouch(i).position, eventData.pressEventCamera))
            {
                if (!RectTransformUtility.RectangleContainsScreenPoint(joystickRect, Input.GetTouch(i).position, eventData.pressEventCamera))
                {
                    // Releases tracking only when a touch sits at exactly the event's position
                    // inside this rectangle and outside the joystick rectangle.
                    if (Input.GetTouch(i).position == eventData.position)
                    {
                        move = false;
                        fingerId = -1;
                        break;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Drops the tracked finger when the application pauses, so an old fingerId is not followed
    /// after resume.
    /// </summary>
    void OnApplicationPause(bool pauseStatus)
    {
        if (pauseStatus)
        {
            move = false;
            fingerId = -1;
        }
    }
}
