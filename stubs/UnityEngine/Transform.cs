// Stand-in for Unity's Transform and RectTransform: the hierarchy and local/world placement.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// A node in a hierarchy: each Transform keeps its parent and an ordered list of children, and
    /// stores its local position, rotation and scale. WorldPose works out the world pose from the
    /// parent's pose and caches it until a local setter or a reparent clears it for the whole
    /// subtree through Moved. The world setters convert to local values through the parent.
    /// SetParent keeps the world pose unless told otherwise, then reports the activation change to
    /// Runtime.
    /// </summary>
    public class Transform : Component
    {
        [NonSerialized] internal Transform parentTransform;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();
        Vector3 localPositionValue;
        Quaternion localRotationValue = Quaternion.identity;
        Vector3 localScaleValue = Vector3.one;
        // The world placement is kept until this transform or a parent moves; the stamp changes
        // each time it is worked out again. (A valid pose always has a valid parent pose.)
        [NonSerialized] bool poseValid;
        [NonSerialized] Vector3 worldPositionValue, worldScaleValue;
        [NonSerialized] Quaternion worldRotationValue;
        [NonSerialized] internal int poseStamp;

        internal Transform()
        {
        }

        public Vector3 localPosition
        {
            get { return localPositionValue; }
            set
            {
                localPositionValue = value;
                Moved();
            }
        }

        public Quaternion localRotation
        {
            get { return localRotationValue; }
            set
            {
                localRotationValue = value;
                Moved();
            }
        }

        public Vector3 localScale
        {
            get { return localScaleValue; }
            set
            {
                localScaleValue = value;
                Moved();
            }
        }

        void Moved()
        {
            if (!poseValid) return;
            poseValid = false;
            foreach (Transform child in children) child.Moved();
        }

        internal void WorldPose(out Vector3 worldPosition, out Quaternion worldRotation, out Vector3 worldScale)
        {
            if (!poseValid)
            {
                if (parentTransform == null)
                {
                    worldPositionValue = localPositionValue;
                    worldRotationValue = localRotationValue;
                    worldScaleValue = localScaleValue;
                }
                else
                {
                    parentTransform.WorldPose(out Vector3 p, out Quaternion r, out Vector3 s);
                    // Scale is combined per axis and no shear is kept. Once a child is rotated
                    // under a non-uniformly scaled parent, its lossyScale and everything placed
                    // below it differ from Unity, whose world matrix is the product of the
                    // parents' matrices and can be skewed.
                    worldPositionValue = p + r * Vector3.Scale(s, localPositionValue);
                    worldRotationValue = r * localRotationValue;
                    worldScaleValue = Vector3.Scale(s, localScaleValue);
                }
                poseValid = true;
                poseStamp++;
            }
            worldPosition = worldPositionValue;
            worldRotation = worldRotationValue;
            worldScale = worldScaleValue;
        }

        internal Vector3 lossyScale
        {
            get
            {
                WorldPose(out Vector3 p, out Quaternion r, out Vector3 s);
                return s;
            }
        }

        public Vector3 position
        {
            get
            {
                WorldPose(out Vector3 p, out Quaternion r, out Vector3 s);
                return p;
            }
            set { localPosition = parent == null ? value : parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get
            {
                WorldPose(out Vector3 p, out Quaternion r, out Vector3 s);
                return r;
            }
            set { localRotation = parent == null ? value : Quaternion.Inverse(parent.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 localEulerAngles
        {
            get { return localRotationValue.eulerAngles; }
            set { localRotation = Quaternion.Euler(value); }
        }

        public Vector3 forward
        {
            get { return rotation * Vector3.forward; }
            set { rotation = Quaternion.LookRotation(value); }
        }

        public Vector3 right
        {
            get { return rotation * Vector3.right; }
        }

        public Matrix4x4 localToWorldMatrix
        {
            get { return Matrix4x4.TRS(position, rotation, lossyScale); }
        }

        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value, true); }
        }

        public Transform root
        {
            get { return parent == null ? this : parent.root; }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public int GetSiblingIndex()
        {
            // A root gives 0 here and SetSiblingIndex does nothing for it, unlike Unity, which
            // orders root objects within their scene.
            return parent == null ? 0 : parent.children.IndexOf(this);
        }

        public void SetSiblingIndex(int index)
        {
            if (parent == null) return;
            parent.children.Remove(this);
            parent.children.Insert(Math.Max(0, Math.Min(index, parent.children.Count)), this);
        }

        public void SetParent(Transform p)
        {
            SetParent(p, true);
        }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if (parent == parentTransform) return;
            Vector3 worldPosition = position;
            Quaternion worldRotation = rotation;
            Vector3 worldScale = lossyScale;
            bool wasActive = gameObject.activeInHierarchy;
            if (parentTransform != null) parentTransform.children.Remove(this);
            parentTransform = parent;
            if (parent != null) parent.children.Add(this);
            Moved();
            if (worldPositionStays)
            {
                position = worldPosition;
                rotation = worldRotation;
                Vector3 parentScale = parent == null ? Vector3.one : parent.lossyScale;
                localScale = new Vector3(worldScale.x / parentScale.x, worldScale.y / parentScale.y, worldScale.z / parentScale.z);
            }
            Runtime.ActivationChanged(gameObject, wasActive);
        }

        // Finds a child, including inactive ones, by name or by a path of names separated by '/'.
        public Transform Find(string n)
        {
            Transform current = this;
            foreach (string part in n.Split('/'))
            {
                Transform next = null;
                foreach (Transform child in current.children)
                {
                    if (child.name == part && !child.isDestroyed)
                    {
                        next = child;
                        break;
                    }
                }
                if (next == null) return null;
                current = next;
            }
            return current;
        }

        public Vector3 TransformPoint(Vector3 point)
        {
            WorldPose(out Vector3 p, out Quaternion r, out Vector3 s);
            return p + r * Vector3.Scale(s, point);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            WorldPose(out Vector3 p, out Quaternion r, out Vector3 s);
            Vector3 local = Quaternion.Inverse(r) * (point - p);
            return new Vector3(local.x / s.x, local.y / s.y, local.z / s.z);
        }

        public Vector3 TransformDirection(Vector3 direction)
        {
            return rotation * direction;
        }

        public Vector3 InverseTransformDirection(Vector3 direction)
        {
            return Quaternion.Inverse(rotation) * direction;
        }

        public void SetPositionAndRotation(Vector3 position, Quaternion rotation)
        {
            this.position = position;
            this.rotation = rotation;
        }

        public void LookAt(Transform target)
        {
            LookAt(target.position);
        }

        public void LookAt(Vector3 worldPosition)
        {
            Vector3 direction = worldPosition - position;
            if (direction != Vector3.zero) rotation = Quaternion.LookRotation(direction);
        }

        public void Rotate(Vector3 eulers)
        {
            localRotation = localRotation * Quaternion.Euler(eulers);
        }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }

        public void Translate(Vector3 translation)
        {
            position += TransformDirection(translation);
        }

        public void Translate(float x, float y, float z)
        {
            Translate(new Vector3(x, y, z));
        }
    }

    public class RectTransform : Transform
    {
        Vector2 anchoredPositionValue;
        Vector2 sizeDeltaValue = new Vector2(100, 100);

        /// <summary>
        /// The value is only stored and copied into localPosition's x and y, with anchors and pivot
        /// ignored. Moving the transform any other way leaves it unchanged, unlike Unity, which
        /// works it out from the position and anchors.
        /// </summary>
        public Vector2 anchoredPosition
        {
            get { return anchoredPositionValue; }
            set
            {
                anchoredPositionValue = value;
                localPosition = new Vector3(value.x, value.y, localPosition.z);
            }
        }

        public Vector2 sizeDelta
        {
            get { return sizeDeltaValue; }
            set { sizeDeltaValue = value; }
        }
    }
}
