/*
 * Orbits this transform around the point that the main camera sees at screen centre, driven by
 * horizontal touch drags. With one touch that touch drives the orbit; with exactly two, only the
 * second touch does. The pivot is an empty GameObject created in Awake and moved to each raycast
 * hit. The turn angle comes from the difference between the touch delta stored when the touch
 * began and the current delta.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class CameraRotationControl : MonoBehaviour
{

    public float speed = 10f;
    private float heightOffset = 2f;
    private float heightDamping = 2f;
    private float rotationDamping = 3f;
    private float defaultHeight;

    /// <summary>
    /// Degrees of turn per unit of viewport x offset.
    /// </summary>
    const float turnSpeed = 10;
    const float zoomSpeed = 15;
    Touch initTouch = new Touch();
    [HideInInspector]
    public bool isRotating;
    bool isZooming;

    Vector3 initOrigin;
    /// <summary>
    /// Pivot for RotateAround; it keeps its last position when a raycast hits nothing.
    /// </summary>
    Transform targetTransform;

    Camera cam;

    private bool isfixedCamera;
    // Use this for initialization
    void Awake()
    {

        // The camera used to convert drag offsets is expected on the first child.
        cam = transform.GetChild(0).GetComponent<Camera>();
        Height = 9;
        Distance = 13;

        GameObject g = new GameObject();
        targetTransform = g.transform;
    }

    public float Distance
    {
        get;
        set;
    }

    public float Height
    {
        get;
        set;
    }

    /// <summary>
    /// Setting this also sets rotationDamping to 3 when fixed and to 0 otherwise.
    /// </summary>
    public bool IsFixedCamera
    {
        get
        {
            return isfixedCamera;
        }
        set
        {
            isfixedCamera = value;
            rotationDamping = isfixedCamera ? 3 : 0;
        }
    }

// Update is called once per frame
void Update()
    {

        if (Input.touchCount > 0)
        {
            if (Input.touchCount == 1)
            {


                foreach (var touch in Input.touches)
                {
                    if (touch.phase == TouchPhase.Began)
                    {
                        initTouch = touch;
                        isRotating = true;
                        isZooming = true;

                    }
                    else if (touch.phase == TouchPhase.Moved)
                    {

                        if (isRotating)
                        {
                            Ray ray = Camera.main.ScreenPointToRay(new Vector2(Screen.width / 2, Screen.height / 2));
                            RaycastHit hit;
                            // The mask covers every layer except the one named "IgnoreRaycast";
                            // hits are searched up to 900 units.
                            int layerMask = 1 << LayerMask.NameToLayer("IgnoreRaycast");
                            layerMask = ~layerMask;

                            if (Physics.Raycast(ray, out hit, 900, layerMask))
                            {
                                targetTransform.position = hit.point;
                            }
                            // For example, with a stored delta of (0,0) and a current delta x of
                            // -4 px, initOrigin.x is 4. Times 25 that is 100 px, which is 0.1 of a
                            // 1000 px wide viewport, giving a 1 degree turn around -up.
                            initOrigin = initTouch.deltaPosition - touch.deltaPosition;
                            var dir = cam.ScreenToViewportPoint(initOrigin * 25);
                            transform.RotateAround(targetTransform.position, -Vector3.up, dir.x * turnSpeed);
                        }

                    }
                    else if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Stationary)
                    {
                        // Ending or holding still resets the stored touch to a default Touch,
                        // whose delta is zero.
                        initTouch = new Touch();
                    }
                }
            }
            else if (Input.touchCount == 2)
            {
                // Only the second touch is read, so the first finger can stay still while the
                // second one drags.
                if (Input.touches[1].phase == TouchPhase.Began)
                {
                    initTouch = Input.touches[1];
                    isRotating = true;
                    isZooming = true;

                }
                else if (Input.touches[1].phase == TouchPhase.Moved)
                {

                    if (isRotating)
                    {

                        Ray ray = Camera.main.ScreenPointToRay(new Vector2(Screen.width / 2, Screen.height / 2));
                        RaycastHit hit;

                        int layerMask = 1 << LayerMask.NameToLayer("IgnoreRaycast");
                        layerMask = ~layerMask;

                        if (Physics.Raycast(ray, out hit, 900, layerMask))
                        {
                            targetTransform.position = hit.point;
                        }

                        initOrigin = initTouch.deltaPosition - Input.touches[1].deltaPosition;

                        var dir = cam.ScreenToViewportPoint(initOrigin*25);
                        transform.RotateAround(targetTransform.position, -Vector3.up, dir.x * turnSpeed);
                    }

                }
                else if (Input.touches[1].phase == TouchPhase.Ended || Input.touches[1].phase == TouchPhase.Stationary)
                {
                    initTouch = new Touch();
                }
            }
        }
    }
}
