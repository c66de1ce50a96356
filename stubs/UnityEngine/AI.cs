// Stand-in for Unity's navigation (UnityEngine.AI), plainly: there is no navmesh. NavMeshAgent walks
// straight toward its destination at its speed each frame, turning to face where it goes, and
// crosses NavMeshLinks (from the NavMeshComponents package) whose start it passes on the way;
// NavMesh.FindClosestEdge answers the point it is given; NavMeshBuildSource and OffMeshLinkData are
// plain data.
using System;

namespace UnityEngine.AI
{
    public static class NavMesh
    {
        public const int AllAreas = -1;

        // Without a navmesh the closest edge is the point itself.
        public static bool FindClosestEdge(Vector3 sourcePosition, out NavMeshHit hit, int areaMask)
        {
            hit = new NavMeshHit();
            hit.position = sourcePosition;
            return true;
        }
    }

    public struct NavMeshHit
    {
        Vector3 positionValue;

        public Vector3 position
        {
            get { return positionValue; }
            set { positionValue = value; }
        }
    }

    public struct OffMeshLinkData
    {
        internal Vector3 start, end;

        public Vector3 endPos
        {
            get { return end; }
        }
    }

    // The agent's transform sits baseOffset above its position on the ground; the destination,
    // links and the 0.1 m stopping distance are measured from that ground position.
    public class NavMeshAgent : Behaviour, IFrameTick
    {
        const float StoppingDistance = 0.1f;
        const float LinkReach = 0.3f;

        float speedValue = 3.5f;
        float baseOffsetValue;
        bool autoTraverse = true;
        [NonSerialized] bool hasPath;
        [NonSerialized] Vector3 target;
        [NonSerialized] bool onLink;
        [NonSerialized] OffMeshLinkData link;

        public float speed
        {
            get { return speedValue; }
            set { speedValue = value; }
        }

        public float baseOffset
        {
            get { return baseOffsetValue; }
            set { baseOffsetValue = value; }
        }

        // Off: the agent stops on a link (isOnOffMeshLink) until CompleteOffMeshLink is called.
        public bool autoTraverseOffMeshLink
        {
            get { return autoTraverse; }
            set { autoTraverse = value; }
        }

        // Where the agent is going; its own position while it has no path.
        public Vector3 destination
        {
            get { return hasPath ? target : GroundPosition; }
            set { SetDestination(value); }
        }

        public Vector3 pathEndPosition
        {
            get { return destination; }
        }

        public bool isOnOffMeshLink
        {
            get { return onLink; }
        }

        public OffMeshLinkData currentOffMeshLinkData
        {
            get { return onLink ? link : new OffMeshLinkData(); }
        }

        Vector3 GroundPosition
        {
            get { return transform.position - Vector3.up * baseOffsetValue; }
            set { transform.position = value + Vector3.up * baseOffsetValue; }
        }

        public bool SetDestination(Vector3 target)
        {
            if (!isActiveAndEnabled)
            {
                Debug.LogError("\"SetDestination\" can only be called on an active agent that has been placed on a NavMesh.");
                return false;
            }
            this.target = target;
            hasPath = true;
            return true;
        }

        // Ends the link the agent waits on by placing it at the link's end.
        public void CompleteOffMeshLink()
        {
            if (!onLink) return;
            onLink = false;
            GroundPosition = link.end;
        }

        void IFrameTick.Tick()
        {
            if (!enabled)
            {
                ClearPath();
                return;
            }
            if (!hasPath || onLink) return;
            Vector3 position = GroundPosition;
            Vector3 toTarget = target - position;
            if (toTarget.magnitude <= StoppingDistance) return;
            float step = speedValue * Time.deltaTime;
            if (step <= 0f) return;
            Vector3 flat = new Vector3(toTarget.x, 0f, toTarget.z);
            if (flat.sqrMagnitude > 1e-8f) transform.rotation = Quaternion.LookRotation(flat);
            position = Vector3.MoveTowards(position, target, step);
            GroundPosition = position;
            NavMeshLink reached = LinkAt(position);
            if (reached == null) return;
            link.start = reached.transform.TransformPoint(reached.startPoint);
            link.end = reached.transform.TransformPoint(reached.endPoint);
            if (autoTraverse) GroundPosition = link.end;
            else onLink = true;
        }

        // An enabled link in the scene whose start is within reach and whose end brings the agent
        // nearer its destination (the link lies on its way).
        NavMeshLink LinkAt(Vector3 position)
        {
            float distanceLeft = Vector3.Distance(position, target);
            foreach (GameObject go in Runtime.objects.ToArray())
            {
                if (go.isDestroyed || go.isAsset || !go.activeInHierarchy) continue;
                foreach (Component c in go.components)
                {
                    if (!(c is NavMeshLink candidate) || candidate.isDestroyed || !candidate.enabled) continue;
                    Vector3 start = candidate.transform.TransformPoint(candidate.startPoint);
                    Vector3 end = candidate.transform.TransformPoint(candidate.endPoint);
                    if (Vector3.Distance(position, start) <= LinkReach && Vector3.Distance(end, target) < distanceLeft) return candidate;
                }
            }
            return null;
        }

        void ClearPath()
        {
            hasPath = false;
            onLink = false;
        }

        // Unity drops an agent's path when it is switched off.
        internal override void OnActiveChanged(bool active)
        {
            if (!active) ClearPath();
        }
    }

    // The NavMeshComponents package's link between two points, given as offsets from its object.
    public class NavMeshLink : MonoBehaviour
    {
        // host: the link's ends, local to its object.
        public Vector3 startPoint = new Vector3(0f, 0f, -2.5f);
        public Vector3 endPoint = new Vector3(0f, 0f, 2.5f);
    }

    public enum NavMeshBuildSourceShape
    {
        Mesh = 0,
        Terrain = 1
    }

    public struct NavMeshBuildSource
    {
        Matrix4x4 transformValue;
        NavMeshBuildSourceShape shapeValue;
        int areaValue;
        Object sourceObjectValue;

        public Matrix4x4 transform
        {
            get { return transformValue; }
            set { transformValue = value; }
        }

        public NavMeshBuildSourceShape shape
        {
            get { return shapeValue; }
            set { shapeValue = value; }
        }

        public int area
        {
            get { return areaValue; }
            set { areaValue = value; }
        }

        public Object sourceObject
        {
            get { return sourceObjectValue; }
            set { sourceObjectValue = value; }
        }
    }
}
