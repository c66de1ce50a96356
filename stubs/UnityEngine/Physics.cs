// Stand-in for Unity's physics, plainly: colliders have world bounds from their transforms;
// Physics.Raycast finds the nearest collider along the ray (triggers too; not one the ray starts
// in); each fixed step moves the non-kinematic Rigidbodies (gravity and forces; a falling body comes
// to rest on top of a solid collider below it, the only contact there is) and sends
// OnTriggerEnter/Stay/Exit for overlapping pairs where one is a trigger and one side has a Rigidbody.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum CollisionDetectionMode
    {
        Discrete,
        Continuous,
        ContinuousDynamic
    }

    public class Collider : Component
    {
        bool enabledFlag = true;
        bool trigger;
        [NonSerialized] int boundsStamp;
        [NonSerialized] Vector3 boundsMin, boundsMax;

        public bool enabled
        {
            get { return enabledFlag; }
            set { enabledFlag = value; }
        }

        public bool isTrigger
        {
            get { return trigger; }
            set { trigger = value; }
        }

        internal Rigidbody attachedRigidbody
        {
            get { return GetComponentInParent<Rigidbody>(); }
        }

        internal bool Live
        {
            get { return enabledFlag && !isDestroyed && !go.isAsset && go.activeInHierarchy; }
        }

        // The world bounds, worked out again only when the transform has moved or the shape changed.
        internal void Bounds(out Vector3 min, out Vector3 max)
        {
            transform.WorldPose(out Vector3 p, out Quaternion r, out Vector3 s);
            if (boundsStamp != transform.poseStamp)
            {
                GetBounds(out boundsMin, out boundsMax);
                boundsStamp = transform.poseStamp;
            }
            min = boundsMin;
            max = boundsMax;
        }

        internal void ShapeChanged()
        {
            boundsStamp = 0;
        }

        // World-space axis-aligned bounds of a local box.
        internal void BoxBounds(Vector3 center, Vector3 size, out Vector3 min, out Vector3 max)
        {
            transform.WorldPose(out Vector3 position, out Quaternion rotation, out Vector3 scale);
            Vector3 middle = position + rotation * Vector3.Scale(scale, center);
            Vector3 half = Vector3.Scale(scale, size) * 0.5f;
            Vector3 x = rotation * Vector3.right * Math.Abs(half.x), y = rotation * Vector3.up * Math.Abs(half.y), z = rotation * Vector3.forward * Math.Abs(half.z);
            // Every collider shape ends up as this world axis-aligned box. So a rotated, round or
            // capsule collider is hit and overlapped across its whole enclosing box, whereas Unity
            // tests the exact shape.
            Vector3 extent = new Vector3(Math.Abs(x.x) + Math.Abs(y.x) + Math.Abs(z.x), Math.Abs(x.y) + Math.Abs(y.y) + Math.Abs(z.y), Math.Abs(x.z) + Math.Abs(y.z) + Math.Abs(z.z));
            min = middle - extent;
            max = middle + extent;
        }

        internal virtual void GetBounds(out Vector3 min, out Vector3 max)
        {
            BoxBounds(Vector3.zero, Vector3.one, out min, out max);
        }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        Vector3 sizeValue = Vector3.one;

        public Vector3 size
        {
            get { return sizeValue; }
            set
            {
                sizeValue = value;
                ShapeChanged();
            }
        }

        internal override void GetBounds(out Vector3 min, out Vector3 max)
        {
            BoxBounds(center, sizeValue, out min, out max);
        }
    }

    public class SphereCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;

        internal override void GetBounds(out Vector3 min, out Vector3 max)
        {
            BoxBounds(center, Vector3.one * (2 * radius), out min, out max);
        }
    }

    public class CapsuleCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float height = 2f;

        internal override void GetBounds(out Vector3 min, out Vector3 max)
        {
            // The capsule always lies along the local y axis here and is sized as a box. Unity's
            // capsule has a direction setting and rounded ends.
            BoxBounds(center, new Vector3(2 * radius, Math.Max(height, 2 * radius), 2 * radius), out min, out max);
        }
    }

    public struct WheelHit
    {
        public Collider collider { get; set; }
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
    }

    public class WheelCollider : Collider
    {
        public Vector3 center;
        public float radius = 0.5f;
        public float suspensionDistance = 0.3f;

        internal override void GetBounds(out Vector3 min, out Vector3 max)
        {
            BoxBounds(center, Vector3.one * (2 * radius), out min, out max);
        }

        // The ground under the wheel: the nearest solid collider (not of this vehicle) within reach.
        public bool GetGroundHit(out WheelHit hit)
        {
            hit = new WheelHit();
            Vector3 origin = transform.TransformPoint(center);
            Transform vehicle = transform.root;
            RaycastHit found;
            // The ray points straight down in world space, whatever the wheel's rotation, and the
            // result comes from this cast at call time. In Unity the ground hit comes from the
            // last physics step and the suspension follows the wheel's own down direction.
            if (!Physics.Cast(new Ray(origin, Vector3.down), out found, radius + suspensionDistance, -1, c => !c.isTrigger && c.transform.root != vehicle)) return false;
            hit = new WheelHit { collider = found.collider, point = found.point, normal = found.normal };
            return true;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point { get; set; }
        public Vector3 normal { get; set; }
        public float distance { get; set; }
        public Collider collider { get; set; }

        public Transform transform
        {
            get { return collider == null ? null : collider.transform; }
        }
    }

    public class Rigidbody : Component
    {
        public float mass = 1f;
        bool gravity = true;
        bool kinematic;
        CollisionDetectionMode detection;
        [NonSerialized] Vector3 velocityValue;
        [NonSerialized] internal Vector3 pendingForce;

        public Vector3 velocity
        {
            get { return velocityValue; }
            set { velocityValue = value; }
        }

        public bool useGravity
        {
            get { return gravity; }
            set { gravity = value; }
        }

        public bool isKinematic
        {
            get { return kinematic; }
            set { kinematic = value; }
        }

        /// <summary>
        /// The mode is only stored; nothing in this stub's stepping reads it. In Unity the
        /// continuous modes keep fast bodies from passing through colliders.
        /// </summary>
        public CollisionDetectionMode collisionDetectionMode
        {
            get { return detection; }
            set { detection = value; }
        }

        // A force (ForceMode.Force) acts over the next physics step.
        public void AddForce(Vector3 force)
        {
            if (!kinematic) pendingForce += force;
        }

        public bool IsSleeping()
        {
            return velocityValue.sqrMagnitude < 1e-4f && pendingForce == Vector3.zero;
        }

        internal void Move(float dt, Lazy<List<(Collider collider, Vector3 min, Vector3 max)>> solids)
        {
            if (kinematic)
            {
                pendingForce = Vector3.zero;
                return;
            }
            velocityValue += pendingForce * (dt / mass);
            pendingForce = Vector3.zero;
            if (gravity) velocityValue += Physics.Gravity * dt;
            if (velocityValue == Vector3.zero) return;

            Collider own = GetComponents<Collider>().FirstOrDefault(c => c.Live && !c.isTrigger);
            float bottomBefore = 0;
            if (own != null)
            {
                own.Bounds(out Vector3 min, out Vector3 max);
                bottomBefore = min.y;
            }
            transform.position += velocityValue * dt;
            if (own == null || velocityValue.y >= 0) return;

            own.Bounds(out Vector3 ownMin, out Vector3 ownMax);
            foreach ((Collider solid, Vector3 min, Vector3 max) in solids.Value)
            {
                if (solid.attachedRigidbody == this) continue;
                bool overlaps = ownMin.x <= max.x && ownMax.x >= min.x && ownMin.z <= max.z && ownMax.z >= min.z && ownMin.y <= max.y && ownMax.y >= min.y;
                if (overlaps && bottomBefore >= max.y - 1e-4f)
                {
                    transform.position += new Vector3(0, max.y - ownMin.y, 0);
                    velocityValue = Vector3.zero;
                    return;
                }
            }
        }
    }

    public class Physics
    {
        /// <summary>
        /// Gravity is fixed at this value here. Unity exposes it as the settable Physics.gravity,
        /// with the same default.
        /// </summary>
        internal static readonly Vector3 Gravity = new Vector3(0, -9.81f, 0);
        const int DefaultRaycastLayers = ~(1 << 2);
        static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
        {
            return Raycast(ray, out hitInfo, maxDistance, DefaultRaycastLayers);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            return Cast(ray, out hitInfo, maxDistance, layerMask, c => true);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo)
        {
            return Raycast(new Ray(origin, direction), out hitInfo, float.PositiveInfinity);
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float maxDistance)
        {
            return Raycast(new Ray(origin, direction), out hitInfo, maxDistance);
        }

        // The scene's colliders and bodies, as the runtime adds and forgets them.
        internal static readonly List<Collider> colliders = new List<Collider>();
        internal static readonly List<Rigidbody> bodies = new List<Rigidbody>();

        static List<Collider> LiveColliders()
        {
            return colliders.Where(c => c.Live).ToList();
        }

        internal static bool Cast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask, Func<Collider, bool> accept)
        {
            hitInfo = new RaycastHit();
            Vector3 o = ray.origin, d = ray.direction.normalized;
            float best = float.PositiveInfinity;
            foreach (Collider c in LiveColliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0 || !accept(c)) continue;
                c.Bounds(out Vector3 min, out Vector3 max);
                if (!Intersect(o, d, min, max, out float t, out Vector3 normal) || t > maxDistance || t >= best) continue;
                best = t;
                hitInfo = new RaycastHit { point = o + d * t, normal = normal, distance = t, collider = c };
            }
            return hitInfo.collider != null;
        }

        // Slab test; a ray that starts inside the box does not hit it, as in Unity.
        static bool Intersect(Vector3 o, Vector3 d, Vector3 min, Vector3 max, out float t, out Vector3 normal)
        {
            float[] origin = { o.x, o.y, o.z }, dir = { d.x, d.y, d.z }, lo = { min.x, min.y, min.z }, hi = { max.x, max.y, max.z };
            float tEnter = float.NegativeInfinity, tExit = float.PositiveInfinity;
            int axis = 0;
            float sign = 0;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(dir[i]) < 1e-8f)
                {
                    if (origin[i] < lo[i] || origin[i] > hi[i])
                    {
                        t = 0;
                        normal = Vector3.zero;
                        return false;
                    }
                    continue;
                }
                float t1 = (lo[i] - origin[i]) / dir[i], t2 = (hi[i] - origin[i]) / dir[i];
                float near = Math.Min(t1, t2), far = Math.Max(t1, t2);
                if (near > tEnter)
                {
                    tEnter = near;
                    axis = i;
                    sign = dir[i] > 0 ? -1 : 1;
                }
                tExit = Math.Min(tExit, far);
            }
            t = tEnter;
            normal = new Vector3(axis == 0 ? sign : 0, axis == 1 ? sign : 0, axis == 2 ? sign : 0);
            return tEnter <= tExit && tEnter >= 0;
        }

        // One fixed step: bodies move, then trigger messages for the pairs that touch.
        internal static void Step(float dt)
        {
            List<Collider> live = LiveColliders();
            Lazy<List<(Collider, Vector3, Vector3)>> solids = new Lazy<List<(Collider, Vector3, Vector3)>>(() => live.Where(c => !c.isTrigger).Select(c =>
            {
                c.Bounds(out Vector3 min, out Vector3 max);
                return (c, min, max);
            }).ToList());
            foreach (Rigidbody body in bodies.ToArray())
            {
                if (!body.isDestroyed && body.gameObject.activeInHierarchy) body.Move(dt, solids);
            }

            int n = live.Count;
            Vector3[] mins = new Vector3[n], maxs = new Vector3[n];
            Rigidbody[] owners = new Rigidbody[n];
            for (int i = 0; i < n; i++)
            {
                live[i].Bounds(out mins[i], out maxs[i]);
                owners[i] = live[i].attachedRigidbody;
            }
            // A pair needs a Rigidbody on one side: each collider with one meets all the others
            // (two with bodies meet once), and one of the two must be a trigger.
            HashSet<(Collider, Collider)> now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < n; i++)
            {
                if ((object)owners[i] == null) continue;
                Collider a = live[i];
                Vector3 aMin = mins[i], aMax = maxs[i];
                for (int j = 0; j < n; j++)
                {
                    if (i == j || (object)owners[j] != null && (j < i || ReferenceEquals(owners[i], owners[j]))) continue;
                    Collider b = live[j];
                    if (!a.isTrigger && !b.isTrigger) continue;
                    if (aMin.x > maxs[j].x || aMax.x < mins[j].x || aMin.y > maxs[j].y || aMax.y < mins[j].y || aMin.z > maxs[j].z || aMax.z < mins[j].z) continue;
                    now.Add(a.isTrigger ? (a, b) : (b, a));
                }
            }
            foreach ((Collider, Collider) pair in now)
            {
                bool stay = touching.Remove(pair) || touching.Remove((pair.Item2, pair.Item1));
                Send(pair.Item1, pair.Item2, stay ? "OnTriggerStay" : "OnTriggerEnter");
            }
            foreach ((Collider, Collider) pair in touching) Send(pair.Item1, pair.Item2, "OnTriggerExit");
            touching.Clear();
            touching.UnionWith(now);
        }

        // The message goes to each collider's object, and to its Rigidbody's object when that differs.
        static void Send(Collider a, Collider b, string message)
        {
            Deliver(a, b, message);
            Deliver(b, a, message);
        }

        static void Deliver(Collider to, Collider other, string message)
        {
            if (to.isDestroyed) return;
            Runtime.SendMessage(to.gameObject, message, other);
            Rigidbody body = to.attachedRigidbody;
            if (body != null && body.gameObject != to.gameObject) Runtime.SendMessage(body.gameObject, message, other);
        }

        internal static void Reset()
        {
            touching.Clear();
            colliders.Clear();
            bodies.Clear();
        }
    }
}
