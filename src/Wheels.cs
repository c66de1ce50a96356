/*
 * Per-wheel tyre tracks and dust. Each physics step it checks whether the car qualifies, reads the
 * WheelCollider's ground hit and picks a branch by surface tag. On Terrain or Fields it plays dust
 * and adds a full-strength segment to the shared Trails manager. On Road it fades the track
 * strength toward zero. lastTrail holds the index returned by Trails.AddTrail so that consecutive
 * segments link, and setting it to -1 starts a new track. Trail is a plain record of one segment,
 * and AnimSpriteSet pairs a name with sprites.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class AnimSpriteSet
{
    public string AnimationName;
    public Sprite[] Anim_Sprites;
}

public class Trail : IEnumerable
{
    public Vector3 Position = Vector3.zero;
    public Vector3 Normal = Vector3.zero;
    public Vector4 Tangent = Vector4.zero;
    public Vector3 PositionL = Vector3.zero;
    public Vector3 PositionR = Vector3.zero;

    public float Intensity;
    public int LastIndex;

    public Trail()
    {

    }

    public Trail(Vector3 position, Vector3 normal, Vector4 tangent, Vector3 positionL, Vector3 positionR, float intesity, int lastIndex)
    {
        Position = position;
        Normal = normal;
        Tangent = tangent;
        PositionL = positionL;
        PositionR = positionR;
        Intensity = intesity;
        LastIndex = lastIndex;
    }
    /// <summary>
    /// Yields nothing, so a foreach over a Trail runs zero times.
    /// </summary>
    public System.Collections.IEnumerator GetEnumerator()
    {
        yield break;
    }
}
public class Wheels : MonoBehaviour
{
    bool OnVehicle;

    private CarController carController;
    private Rigidbody rBody;
    private Trails trails;
    private WheelCollider wheel_col;

    private float trailWidth;

    private GameObject wheelDustParticle;
    private ParticleSystem wheelDustParticleSystem;

    /// <summary>
    /// Full track strength; tempIntensity fades from this value on roads and is restored to it on
    /// terrain.
    /// </summary>
    const float intensity = 0.5f;
    int lastTrail = -1;

    float tParam;
    float startSlipValue = 0.25f;

    /// <summary>
    /// The fade parameter grows by 0.2 per second, so it reaches 1 after 5 seconds on road.
    /// </summary>
    const float speed = 0.2f;
    float tempIntensity = intensity;

    void Start()
    {
        OnVehicle = true;

        if (OnVehicle)
        {
            // The CarController must be on the root object of the wheel's hierarchy.
            carController = transform.root.GetComponent<CarController>();
            rBody = carController.GetComponent<Rigidbody>();
        }

        wheel_col = gameObject.GetComponent<WheelCollider>();

        // Loads the Particles/Trail prefab from Resources and places a child copy at the wheel.
        wheelDustParticle = Resources.Load<GameObject>("Particles/Trail");
        wheelDustParticle = GameObject.Instantiate(wheelDustParticle, transform.position, transform.rotation);
        wheelDustParticle.transform.parent = transform;
        wheelDustParticle.transform.localScale = new Vector3(1, 1, 1);
        wheelDustParticleSystem = wheelDustParticle.GetComponent<ParticleSystem>();

        // Track width is the wheel's local x scale minus 0.2; a scale of 0.6 gives 0.4.
        trailWidth = transform.localScale.x - 0.2f;
        // Requires a scene object named TrailsManager with a Trails component.
        trails = (Trails)GameObject.Find("TrailsManager").GetComponent(typeof(Trails));
    }

    private void FixedUpdate()
    {
        if (OnVehicle)
        {
            // AI-driven cars never leave tracks or dust.
            if (carController.AI) return;

            if (carController.canControl || carController.SteeringType == SteeringType.AutoPilot)
            {
                // Tracks are laid only while the car is controllable or on autopilot and moving
                // faster than 5.
                if (trails && carController.speed > 5)
                {
                    UpdateTrail();
                }
                else
                {
                    if (!wheelDustParticleSystem.isStopped)
                    {
                        wheelDustParticleSystem.Stop();
                    }
                    if (lastTrail == -1) return;
                    // With lastTrail at -1, the next AddTrail starts a new track that is not
                    // linked to the old one.
                    lastTrail = -1;
                }
            }
            else
            {
                if (!wheelDustParticleSystem.isStopped)
                {
                    wheelDustParticleSystem.Stop();
                }
                if (lastTrail == -1) return;
                lastTrail = -1;
            }
        }
        else
        {
            if (trails && rBody.velocity.magnitude * 3.0f > 5)
            {
                UpdateTrail();
            }
            else
            {
                if (!wheelDustParticleSystem.isStopped)
                {
                    wheelDustParticleSystem.Stop();
                }
                if (lastTrail == -1) return;
                lastTrail = -1;
            }
        }
    }

    private void UpdateTrail()
    {
        WheelHit hit;
        wheel_col.GetGroundHit(out hit);

        if (hit.collider)
        {
            // Shifts the mark ahead of the contact by two physics steps of travel; at 20 m/s with
            // 0.02 s steps that is 0.8 m.
            Vector3 position = hit.point + 2.0f * rBody.velocity * Time.deltaTime;

            if (hit.collider.tag == "Terrain" || hit.collider.tag == "Fields")
            {
                if (!wheelDustParticleSystem.isPlaying)
                {
                    wheelDustParticleSystem.Play();
                }

                // Resets the road fade, so leaving terrain again starts fading from the beginning.
                if (tParam != 0)
                {
                    tParam = 0;
                }

                if (tempIntensity != intensity)
                {
                    tempIntensity = intensity;
                }

                // The strength passed is tempIntensity times 0.9 (one half plus 1/2.5); at full
                // strength 0.5 that is 0.45.
                lastTrail = trails.AddTrail(position, hit.normal, tempIntensity / 2 + tempIntensity / 2.5f, lastTrail, trailWidth);
            }
            else if (hit.collider.tag == "Road" && tempIntensity > 0)
            {
                if (!wheelDustParticleSystem.isStopped)
                {
                    wheelDustParticleSystem.Stop();
                }

                // Each step tParam grows by deltaTime*0.2, and the strength is multiplied by 1 -
                // tParam. With 0.02 s steps, 0.5 becomes 0.498 and then 0.494. Once tParam reaches
                // 1 the strength is exactly 0, and later road hits fall through to the branch that
                // ends the track.
                if (tParam < 1)
                {
                    tParam += Time.deltaTime * speed;
                    tempIntensity = Mathf.Lerp(tempIntensity, 0.0f, tParam);

                }

                lastTrail = trails.AddTrail(position, hit.normal, tempIntensity / 2 + tempIntensity / 2.5f, lastTrail, trailWidth);
            }
            else
            {
                if (!wheelDustParticleSystem.isStopped)
                {
                    wheelDustParticleSystem.Stop();
                }
                // Any other surface stops the dust and ends the track.
                if (lastTrail == -1) return;
                lastTrail = -1;
            }
        }
        else
        {
            if (!wheelDustParticleSystem.isStopped)
            {
                wheelDustParticleSystem.Stop();
            }
            if (lastTrail == -1) return;
            lastTrail = -1;
        }
    }
}
