// Stand-in for Unity's UnityEngine.Object: names, Unity's null (a destroyed object equals null),
// Destroy at the end of the frame, DontDestroyOnLoad, Instantiate's deep copy and the Find functions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        [NonSerialized] internal bool isDestroyed;
        [NonSerialized] string objectName = "";

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        static bool IsNull(Object o)
        {
            return (object)o == null || o.isDestroyed;
        }

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = IsNull(x), yNull = IsNull(y);
            if (xNull || yNull) return xNull && yNull;
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public static implicit operator bool(Object exists)
        {
            return !IsNull(exists);
        }

        public override bool Equals(object other)
        {
            if (other == null) return isDestroyed;
            return ReferenceEquals(this, other);
        }

        public override int GetHashCode()
        {
            return RuntimeHelpers.GetHashCode(this);
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }

        public static void Destroy(Object obj)
        {
            if (IsNull(obj)) return;
            Runtime.ScheduleDestroy(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.dontDestroyOnLoad = true;
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            Object copy = Cloner.Clone(original);
            Transform t = (copy as GameObject)?.transform ?? (copy as Component)?.transform;
            if (t != null)
            {
                t.position = position;
                t.rotation = rotation;
            }
            Runtime.WakeClone(copy);
            return copy;
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            Object copy = Cloner.Clone(original);
            Runtime.WakeClone(copy);
            return (T)copy;
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Instantiate((Object)original, position, rotation);
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return FindObjectsOfType<T>().FirstOrDefault();
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> found = new List<T>();
            foreach (GameObject root in Runtime.objects.Where(o => o.transform.parent == null).Reverse().ToArray()) Collect(root, found);
            return found.ToArray();
        }

        // The search order: the newest root first, depth first inside a root; active objects only.
        static void Collect<T>(GameObject go, List<T> found)
        {
            if (go.isDestroyed || !go.activeSelf) return;
            if (go is T g) found.Add(g);
            foreach (Component c in go.components)
            {
                if (c is T t && !c.isDestroyed) found.Add(t);
            }
            foreach (Transform child in go.transform.children) Collect(child.gameObject, found);
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject, new()
        {
            // Unity's CreateInstance also runs the new instance's Awake and OnEnable. This stub
            // only calls the constructor, and it needs a new() constraint that Unity's version
            // does not have.
            return new T();
        }
    }

    // Instantiate's copy: the hierarchy with its components; serialized fields (public or
    // [SerializeField], not [NonSerialized], of a type Unity serializes) are copied, and references
    // to objects inside the copied hierarchy point at the copies.
    internal static class Cloner
    {
        internal static Object Clone(Object original)
        {
            Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            if (original is GameObject go) return CloneTree(go, map);
            if (original is Component c)
            {
                CloneTree(c.gameObject, map);
                return map[c];
            }
            if (original is ScriptableObject so)
            {
                Object copy = (Object)Activator.CreateInstance(so.GetType(), true);
                CopyFields(so, copy, map);
                copy.name = so.name + "(Clone)";
                return copy;
            }
            // Only GameObjects, Components and ScriptableObjects are copied here; any other Object
            // makes this stub throw ArgumentException. Unity also copies assets such as materials
            // and meshes.
            throw new ArgumentException("Instantiate: cannot copy " + original);
        }

        static GameObject CloneTree(GameObject original, Dictionary<Object, Object> map)
        {
            Runtime.building++;
            try
            {
                GameObject copy = CopyObjects(original, null, map);
                foreach (KeyValuePair<Object, Object> pair in map.ToArray())
                {
                    if (pair.Key is Component) CopyFields(pair.Key, pair.Value, map);
                }
                copy.name = original.name + "(Clone)";
                copy.transform.position = original.transform.position;
                copy.transform.rotation = original.transform.rotation;
                return copy;
            }
            finally
            {
                Runtime.building--;
            }
        }

        static GameObject CopyObjects(GameObject original, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject copy = new GameObject(original.name, original.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
            copy.tag = original.tag;
            copy.layer = original.layer;
            copy.activeSelfFlag = original.activeSelfFlag;
            if (parent != null) copy.transform.SetParent(parent, false);
            map[original] = copy;
            map[original.transform] = copy.transform;
            foreach (Component c in original.components)
            {
                if (c is Transform) continue;
                map[c] = copy.Attach(c.GetType());
            }
            foreach (Transform child in original.transform.children)
            {
                CopyObjects(child.gameObject, copy.transform, map);
            }
            return copy;
        }

        static bool IsEngineType(Type t)
        {
            return t.Assembly == typeof(Object).Assembly;
        }

        internal static void CopyFields(object source, object target, Dictionary<Object, Object> map)
        {
            for (Type t = source.GetType(); t != null && t != typeof(object); t = t.BaseType)
            {
                bool engine = IsEngineType(t);
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                    if (!engine && !(f.IsPublic || f.IsDefined(typeof(SerializeField), false))) continue;
                    if (!engine && !IsSerializable(f.FieldType)) continue;
                    f.SetValue(target, CopyValue(f.GetValue(source), map, engine));
                }
            }
        }

        static bool IsSerializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            // Arrays and Lists may nest to any depth here, so a jagged array or a List of arrays
            // counts as serialized and is copied. Unity's serializer skips nested containers.
            if (t.IsArray) return IsSerializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializable(t.GetGenericArguments()[0]);
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract) return false;
            return (t.IsValueType && IsEngineType(t)) || t.IsDefined(typeof(SerializableAttribute), false);
        }

        static object CopyValue(object value, Dictionary<Object, Object> map, bool engine)
        {
            if (value == null) return null;
            if (value is Object o) return map.TryGetValue(o, out Object mapped) ? mapped : o;
            Type t = value.GetType();
            // A struct is returned as it is, so a serializable struct's references to objects
            // inside the copied hierarchy still point at the originals. Unity's Instantiate remaps
            // those references too.
            if (t.IsPrimitive || t.IsEnum || value is string || t.IsValueType) return value;
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(t.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), map, engine), i);
                return copy;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)value) copy.Add(CopyValue(item, map, engine));
                return copy;
            }
            if (t.IsDefined(typeof(SerializableAttribute), false) && !(value is Delegate))
            {
                object copy = Activator.CreateInstance(t, true);
                CopyFields(value, copy, map);
                return copy;
            }
            return value;
        }
    }
}
