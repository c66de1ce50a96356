// Stand-in for Unity's Component, Behaviour and MonoBehaviour (coroutines, Invoke, print) and the
// yield instructions coroutines wait on.
using System;
using System.Collections;
using System.Reflection;

namespace UnityEngine
{
    public class Component : Object
    {
        [NonSerialized] internal GameObject go;

        public GameObject gameObject
        {
            get { return go; }
        }

        public Transform transform
        {
            get { return go.transform; }
        }

        public string tag
        {
            get { return go.tag; }
            set { go.tag = value; }
        }

        public override string name
        {
            get { return go.name; }
            set { go.name = value; }
        }

        public bool CompareTag(string tag)
        {
            return go.CompareTag(tag);
        }

        public Component GetComponent(Type type)
        {
            return go.GetComponent(type);
        }

        public T GetComponent<T>()
        {
            return go.GetComponent<T>();
        }

        public T[] GetComponents<T>()
        {
            return go.GetComponents<T>();
        }

        public T GetComponentInChildren<T>()
        {
            return go.GetComponentInChildren<T>();
        }

        public T GetComponentInParent<T>()
        {
            return go.GetComponentInParent<T>();
        }

        // Engine components that need to act when their object is switched on or off.
        internal virtual void OnActiveChanged(bool active)
        {
        }
    }

    public class Behaviour : Component
    {
        bool enabledFlag = true;

        public bool enabled
        {
            get { return enabledFlag; }
            set
            {
                if (enabledFlag == value) return;
                enabledFlag = value;
                Runtime.EnabledChanged(this);
            }
        }

        public bool isActiveAndEnabled
        {
            get { return enabledFlag && go.activeInHierarchy; }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool awoken;
        [NonSerialized] internal bool enableCalled;
        [NonSerialized] internal bool started;
        [NonSerialized] internal Action updateCall, fixedUpdateCall, lateUpdateCall;

        public static void print(object message)
        {
            Debug.Log(message);
        }

        public void Invoke(string methodName, float time)
        {
            Runtime.invokes.Add(new Runtime.InvokeCall { owner = this, methodName = methodName, at = Runtime.time + time, frame = Runtime.frameCount });
        }

        public void CancelInvoke(string methodName)
        {
            Runtime.invokes.RemoveAll(i => i.owner == (object)this && i.methodName == methodName);
        }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            return Runtime.StartCoroutine(this, routine, null);
        }

        public Coroutine StartCoroutine(string methodName)
        {
            MethodInfo m = Runtime.FindMethod(GetType(), methodName, 0);
            if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
            {
                Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
                return null;
            }
            return Runtime.StartCoroutine(this, (IEnumerator)m.Invoke(this, null), methodName);
        }

        public void StopCoroutine(Coroutine routine)
        {
            if (routine != null && routine.owner == (object)this) Runtime.StopCoroutine(routine);
        }

        // Stops only the coroutine started with this very enumerator: a fresh one stops nothing.
        public void StopCoroutine(IEnumerator routine)
        {
            foreach (Coroutine c in Runtime.coroutines.ToArray())
            {
                if (c.owner == (object)this && c.routine == routine) Runtime.StopCoroutine(c);
            }
        }

        public void StopCoroutine(string methodName)
        {
            foreach (Coroutine c in Runtime.coroutines.ToArray())
            {
                if (c.owner == (object)this && c.methodName == methodName) Runtime.StopCoroutine(c);
            }
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal string methodName;
        internal bool finished;
        internal object waitingFor;
        internal double resumeAt;
        internal int steppedFrame;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }
}
