/*
 * Third-person follow camera for a vehicle. ChangeVehicle must be called first: until it sets the
 * target transform and rigidbody, Update and LateUpdate return early. Update reads touch drags
 * while the HUD is shown and both slider flags are false, orbiting the camera around the vehicle
 * and changing Distance and Height. LateUpdate then places the camera Distance behind the vehicle
 * at a damped yaw and height, looking at a point above it.
 */
using UnityEngine;

public class CarCameraControl : MonoBehaviour  {

    //-----------------------------------
    public float Distance { get; set; }
    public float Height { get; set; }
    public bool SldSteering { get; set; }
    public bool SldGasBrake { get; set; }

    public bool IsFixedCamera {
        get {
            return isfixedCamera;
        }
        set {
            isfixedCamera = value;
            // A damping of 0 makes LerpAngle in LateUpdate keep the current yaw, so a non-fixed
            // camera holds the angle that touch orbiting gave it instead of swinging behind the
            // car.
            rotationDamping = isfixedCamera ? 3.0f : 0.0f;
        }
    }
    //-----------------------------------

    private float heightOffset = 2.0f;
    private float heightDamping = 2.0f;
    private float rotationDamping = 3.0f;

    private float defaultHeight;

    private const float turnSpeed = 20.0f;
    private const float zoomSpeed = 15.0f;

    private bool isRotating = false;
    private bool isZooming = false;
    private bool isfixedCamera = true;

    private Vector3 initOrigin;
    /// <summary>
    /// A default Touch has zero deltaPosition, so after a touch is cleared the drag math uses only
    /// the current touch's delta.
    /// </summary>
    private Touch initTouch = new Touch();

    private Transform playerVehicle;
    private Rigidbody playerRigid;
    private Camera cam;
    private CarGUI carGUI;


    void Awake() {
        cam = GetComponent<Camera>();
        // Needs GameManager.instance to be set before this Awake runs.
        carGUI = GameManager.instance.GetComponent<CarGUI>();
    }

	// Update is called once per frame
	void Update () {
        if (!carGUI.IsOnHud) {
            return;
        }

        if (!playerVehicle) {
            return;
        }

        if (Input.touchCount>0)
        {
            foreach (Touch touch in Input.touches)
            {

                if(touch.phase == TouchPhase.Began)
                {
                        // With several fingers, each newly begun touch overwrites the stored one.
                        initTouch = touch;
                  // A touch that begins while a slider flag is set turns off both orbit and zoom,
                  // so slider drags do not move the camera.
                  if(!SldSteering && !SldGasBrake)  
                  {
                         isRotating = true;
                        isZooming = true;
                    }
                   else
                    {
                        isRotating = false;
                        isZooming = false;
                    }
                }

                if (touch.phase == TouchPhase.Moved)
                {
                        if (isRotating) {
                            initOrigin = initTouch.deltaPosition - touch.deltaPosition;


                            // A delta difference of 4 pixels times 25 is 100; on a 1000-pixel-wide
                            // full-screen camera that is viewport x 0.1, orbiting 0.1 × 20 = 2
                            // degrees.
                            Vector3 position = cam.ScreenToViewportPoint(initOrigin*25);

                            transform.RotateAround(playerVehicle.position, -Vector3.up, position.x * turnSpeed);
                        }
                        if (isZooming) {
                        initOrigin = initTouch.deltaPosition - touch.deltaPosition;


                        Vector3 position = cam.ScreenToViewportPoint(initOrigin*5f);

                        // forward is unit length, so the step size is |position.y| × 15 whatever
                        // the drag direction.
                        Vector3 change = position.y * zoomSpeed * transform.forward;

                        // Bounds are checked before stepping, so Distance can overshoot: 9.5 minus
                        // a step of 2 gives 7.5, snapped back to 9 on the next zoom-in frame.
                        if (position.y < 0)
                        {
                            if (Distance > 9)
                            {
                                Distance -= change.magnitude;
                            }
                            else
                            {
                                Distance =  9;
                            }
                            // Height tracks Distance: 5 at Distance 9, and 20 at Distance 22 when
                            // zooming out.
                            Height = Distance - 4;
                        }
                        else
                        {
                            if (Distance <22)
                            {
                                Distance += change.magnitude;
                            }
                            else
                            {
                                Distance = 22;
                            }
                            Height = Distance - 2;


                        }
                    }
                }
                if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Stationary)
                {
                    // Stationary fingers are cleared as well, so a paused drag resumes from a zero
                    // reference delta.
                    initTouch = new Touch();

                }
            }

        }
    }
	void LateUpdate() {

        if (!playerVehicle || !playerRigid) {
            return;
        }

        // Forward speed along the vehicle's own z, tripled; below -2, reversing faster than about
        // 0.67 units per second, the camera turns to face the car's front.
        float _dir = playerRigid.transform.InverseTransformDirection(playerRigid.velocity).z  * 3.0f;

        float targetAngle = playerVehicle.eulerAngles.y;
		float targetHeight = playerVehicle.position.y + Height;

		float currentAngle = transform.eulerAngles.y;
		float currentHeight = transform.position.y;

        if (_dir < -2)
        {
            targetAngle = playerVehicle.eulerAngles.y + 180;
        }
        // Damp the rotation around the y-axis
        currentAngle = Mathf.LerpAngle (currentAngle, targetAngle, rotationDamping * Time.deltaTime);

		// Damp the height
		currentHeight = Mathf.Lerp(currentHeight, targetHeight, heightDamping * Time.deltaTime);
		
		// Convert the angle into a rotation
		Quaternion currentRotation = Quaternion.Euler(0, currentAngle, 0);
		
		// Set the position of the camera on the x-z plane to:
		// distance meters behind the target
		transform.position = playerVehicle.position;
		// Places the camera Distance units behind the vehicle along the damped heading; the height
		// is replaced on the next step.
		transform.position -= currentRotation * Vector3.forward * Distance;
		
		// Set the height of the camera

		transform.position = new Vector3 (transform.position.x, currentHeight + defaultHeight, transform.position.z);
		// Always look at the target
		transform.LookAt(new Vector3(playerVehicle.position.x, playerVehicle.position.y + heightOffset, playerVehicle.position.z ) );

	}

	public void ChangeVehicle(float d, float h, CarController carControl) {
		playerVehicle = carControl.transform;
		// Parenting carries the camera with the vehicle, while LateUpdate still sets its world
		// position every frame.
		transform.parent = playerVehicle;

        playerRigid = carControl.GetComponent<Rigidbody>();

		// These are only starting values; the 9 to 22 range is applied once a zoom drag begins.
		Distance = d;
		Height = h;

	}

}
