/*
 * The RC vehicle, on the root of the car with its Rigidbody. CarGUI sets its type and calls
 * InitVehicle, which fits the car HUD and the roof camera to this car and picks the horn. While
 * canControl, each physics step drives the Rigidbody: the HUD's gas/brake slider sets the speed it
 * heads for (forward above 0, braking and then reverse below), SteerInput (which PointerEvents eases
 * toward the steering slider) turns the car the more the faster it goes, and a held HandBrake or a
 * Brake call stops it. Then the speed in km/h, a simple engine RPM and the gear go to the dashboard.
 * The wheels read speed, canControl, SteeringType and AI; the side sensors set the obstacle flags.
 */
using UnityEngine;

public class CarController : MonoBehaviour
{
    public VehicleType VehicleType;
    public SteeringType SteeringType;
    public bool canControl;
    public bool AI;
    public bool DashBoard = true;
    public Camera camOnRoof;
    public float maxEngineRPM = 6000;

    [HideInInspector] public float speed;
    [HideInInspector] public float SteerInput;
    [HideInInspector] public bool HandBrake;
    [HideInInspector] public bool ObsticleLeft;
    [HideInInspector] public bool ObsticleRight;

    /// <summary>
    /// Top speed at full gas, in m/s (36 km/h); reverse goes at most half of it.
    /// </summary>
    const float topSpeed = 10f;
    /// <summary>
    /// Share of the way to the wanted speed covered per second.
    /// </summary>
    const float acceleration = 1.5f;
    /// <summary>
    /// Degrees per second turned at full steering and top speed.
    /// </summary>
    const float turnSpeed = 90f;

    const float idleRPM = 800f;
    const int gears = 4;
    const float kmhPerGear = 10f;

    const float cameraDistance = 9f;
    const float cameraHeight = 5f;

    Rigidbody rb;
    CarGUI carGui;
    AudioSource source;
    AudioClip hornClip;

    public void InitVehicle()
    {
        rb = GetComponent<Rigidbody>();
        carGui = GameManager.instance.GetComponent<CarGUI>();

        source = GetComponent<AudioSource>();
        if (source == null)
        {
            source = gameObject.AddComponent<AudioSource>();
        }
        // The RC car is a small tractor, so it sounds the small tractor's horn.
        hornClip = AudioManager.instance.hornTractorSmallClip;

        carGui.ShowHideUi(this);
        carGui.ShowHideDashBoard(this);
        camOnRoof.GetComponent<CarCameraControl>().ChangeVehicle(cameraDistance, cameraHeight, this);
    }

    void FixedUpdate()
    {
        if (!canControl)
        {
            return;
        }

        // Speed along the car's own forward axis, negative when it rolls backwards.
        float forwardSpeed = transform.InverseTransformDirection(rb.velocity).z;

        if (HandBrake)
        {
            forwardSpeed = 0;
        }
        else
        {
            float gas = carGui.sldGasBrake.value;
            float wantedSpeed = gas > 0 ? gas * topSpeed : gas * topSpeed / 2;
            forwardSpeed = Mathf.Lerp(forwardSpeed, wantedSpeed, acceleration * Time.deltaTime);

            float turn = SteerInput * turnSpeed * Mathf.Clamp(forwardSpeed / topSpeed, -1, 1) * Time.deltaTime;
            transform.Rotate(new Vector3(0, turn, 0));
        }

        rb.velocity = transform.forward * forwardSpeed + new Vector3(0, rb.velocity.y, 0);

        ReportToDashboard(forwardSpeed);
    }

    void ReportToDashboard(float forwardSpeed)
    {
        speed = Mathf.Abs(forwardSpeed) * 3.6f;

        // Reverse is gear -1 ("R"); forward gears change every kmhPerGear km/h.
        float gear = forwardSpeed < -0.1f ? -1 : Mathf.Clamp(Mathf.Floor(speed / kmhPerGear), 0, gears - 1);
        float speedInGear = gear > 0 ? speed - gear * kmhPerGear : speed;
        float rpm = Mathf.Clamp(idleRPM + speedInGear / kmhPerGear * (maxEngineRPM - idleRPM), idleRPM, maxEngineRPM);

        carGui.ChangeValuesOnDashboard(speed, rpm, gear);
    }

    public void Brake()
    {
        rb.velocity = new Vector3(0, rb.velocity.y, 0);
    }

    public void PlayHorn()
    {
        source.PlayOneShot(hornClip, AudioManager.instance.SoundFX);
    }
}
