// The engine stand-in's player loop: it keeps the loaded objects, wakes scripts (Awake, OnEnable,
// Start), runs each frame's phases in Unity's order (FixedUpdate and physics, Update, Invoke and
// coroutines, engine components, LateUpdate, OnAnimatorIK, end of frame), destroys objects at the
// end of the frame and loads scenes. Messages are found by name through reflection, private ones too.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    // Engine components that do their own work each frame (animation, audio, navigation, UI fades).
    internal interface IFrameTick
    {
        void Tick();
    }

    internal static class Runtime
    {
        // 1/64 s: a binary fraction, so that times and their differences are exact in float (the bots
        // compare Time.timeSinceLevelLoad differences with the delays they waited for).
        internal const float FrameStep = 1f / 64;

        internal class InvokeCall
        {
            internal MonoBehaviour owner;
            internal string methodName;
            internal double at;
            internal int frame;
        }

        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Component> tickers = new List<Component>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<InvokeCall> invokes = new List<InvokeCall>();
        static readonly List<Object> toDestroy = new List<Object>();
        static readonly Dictionary<(Type, string, int), MethodInfo> methodCache = new Dictionary<(Type, string, int), MethodInfo>();
        static List<MonoBehaviour> ordered;

        internal static int building;
        internal static int frameCount;
        internal static double time, timeSinceLevelLoad;
        internal static float deltaTime, timeScale = 1f;
        internal static bool quitRequested;

        internal static readonly Dictionary<int, (string name, Action build)> scenes = new Dictionary<int, (string, Action)>();
        internal static Scene activeScene = new Scene(-1, "");
        static int pendingScene = -1;
        static AsyncOperation pendingOperation;

        internal static void Reset()
        {
            foreach (GameObject go in objects.ToArray()) DestroyNow(go, true);
            objects.Clear();
            behaviours.Clear();
            tickers.Clear();
            coroutines.Clear();
            invokes.Clear();
            toDestroy.Clear();
            ordered = null;
            frameCount = 0;
            time = timeSinceLevelLoad = 0;
            deltaTime = 0;
            timeScale = 1f;
            quitRequested = false;
            activeScene = new Scene(-1, "");
            pendingScene = -1;
            pendingOperation = null;
            SceneManager.ClearHandlers();
            Application.ClearHandlers();
            Physics.Reset();
        }

        // ---- objects and components

        internal static void ComponentAdded(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                behaviours.Add(mb);
                ordered = null;
            }
            if (c is IFrameTick) tickers.Add(c);
            if (c is Collider collider) Physics.colliders.Add(collider);
            if (c is Rigidbody body) Physics.bodies.Add(body);
        }

        internal static void MakeAsset(GameObject go)
        {
            go.isAsset = true;
            objects.Remove(go);
            foreach (Component c in go.components) Forget(c);
            foreach (Transform child in go.transform.children) MakeAsset(child.gameObject);
        }

        static bool Live(Component c)
        {
            return !c.isDestroyed && !c.go.isAsset && c.go.activeInHierarchy;
        }

        static IEnumerable<MonoBehaviour> BehavioursIn(GameObject go)
        {
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray()) yield return mb;
            foreach (Transform child in go.transform.children.ToArray())
            {
                foreach (MonoBehaviour mb in BehavioursIn(child.gameObject)) yield return mb;
            }
        }

        static IEnumerable<Component> ComponentsIn(GameObject go)
        {
            foreach (Component c in go.components.ToArray()) yield return c;
            foreach (Transform child in go.transform.children.ToArray())
            {
                foreach (Component c in ComponentsIn(child.gameObject)) yield return c;
            }
        }

        static int Order(MonoBehaviour mb)
        {
            DefaultExecutionOrder attribute = mb.GetType().GetCustomAttribute<DefaultExecutionOrder>();
            return attribute == null ? 0 : attribute.order;
        }

        static List<MonoBehaviour> Ordered()
        {
            if (ordered == null) ordered = behaviours.OrderBy(Order).ToList();
            return ordered;
        }

        // ---- waking: Awake once the object is first active, OnEnable when active and enabled

        static void Wake(IEnumerable<MonoBehaviour> list)
        {
            foreach (MonoBehaviour mb in list.OrderBy(Order).ToArray())
            {
                if (!Live(mb)) continue;
                if (!mb.awoken)
                {
                    mb.awoken = true;
                    Call(mb, "Awake");
                }
                if (mb.enabled && !mb.enableCalled && Live(mb))
                {
                    mb.enableCalled = true;
                    Call(mb, "OnEnable");
                }
            }
        }

        internal static void WakeAll()
        {
            if (building > 0) return;
            Wake(behaviours.ToArray());
        }

        internal static void WakeAdded(Component c)
        {
            if (building == 0 && c is MonoBehaviour mb) Wake(new[] { mb });
        }

        internal static void WakeClone(Object copy)
        {
            GameObject go = copy as GameObject ?? (copy as Component)?.gameObject;
            if (go != null && building == 0) Wake(BehavioursIn(go));
        }

        internal static void ActivationChanged(GameObject go, bool wasActive)
        {
            bool active = go.activeInHierarchy;
            if (active == wasActive || go.isAsset || building > 0) return;
            if (active)
            {
                foreach (Component c in ComponentsIn(go)) c.OnActiveChanged(true);
                Wake(BehavioursIn(go));
                return;
            }
            foreach (Component c in ComponentsIn(go))
            {
                c.OnActiveChanged(false);
                if (c is MonoBehaviour mb) Disable(mb);
            }
        }

        internal static void EnabledChanged(Behaviour b)
        {
            if (!(b is MonoBehaviour mb) || mb.go == null || building > 0) return;
            if (mb.enabled) Wake(new[] { mb });
            else Disable(mb);
        }

        static void Disable(MonoBehaviour mb)
        {
            if (!mb.go.activeInHierarchy || mb.isDestroyed) coroutines.RemoveAll(c => c.owner == (object)mb && Finish(c));
            if (!mb.enableCalled) return;
            mb.enableCalled = false;
            Call(mb, "OnDisable");
        }

        static bool Finish(Coroutine c)
        {
            c.finished = true;
            return true;
        }

        // ---- destroying

        internal static void ScheduleDestroy(Object obj)
        {
            if (obj is GameObject go && go.isAsset || obj is Component c && c.go.isAsset)
            {
                Debug.LogError("Destroying assets is not permitted to avoid data loss.");
                return;
            }
            if (!toDestroy.Contains(obj)) toDestroy.Add(obj);
        }

        static void DestroyNow(Object obj, bool notify)
        {
            if (obj.isDestroyed) return;
            if (obj is GameObject go)
            {
                if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
                DestroyTree(go, notify);
            }
            else if (obj is Component c)
            {
                if (c is MonoBehaviour mb && notify) Disable(mb);
                c.OnActiveChanged(false);
                c.isDestroyed = true;
                c.go.components.Remove(c);
                Forget(c);
            }
            else
            {
                obj.isDestroyed = true;
            }
        }

        static void DestroyTree(GameObject go, bool notify)
        {
            foreach (Transform child in go.transform.children.ToArray()) DestroyTree(child.gameObject, notify);
            foreach (Component c in go.components.ToArray())
            {
                if (c is MonoBehaviour mb && notify) Disable(mb);
                c.OnActiveChanged(false);
                c.isDestroyed = true;
                Forget(c);
            }
            go.isDestroyed = true;
            objects.Remove(go);
        }

        static void Forget(Component c)
        {
            if (c is MonoBehaviour mb)
            {
                behaviours.Remove(mb);
                ordered = null;
                coroutines.RemoveAll(co => co.owner == (object)mb && Finish(co));
                invokes.RemoveAll(i => i.owner == (object)mb);
            }
            tickers.Remove(c);
            if (c is Collider collider) Physics.colliders.Remove(collider);
            if (c is Rigidbody body) Physics.bodies.Remove(body);
        }

        // ---- messages

        internal static MethodInfo FindMethod(Type type, string name, int parameters)
        {
            if (methodCache.TryGetValue((type, name, parameters), out MethodInfo found)) return found;
            for (Type t = type; t != null && t.Assembly != typeof(Runtime).Assembly; t = t.BaseType)
            {
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == name && m.GetParameters().Length == parameters);
                if (found != null) break;
            }
            methodCache[(type, name, parameters)] = found;
            return found;
        }

        internal static object Call(MonoBehaviour mb, string message, params object[] args)
        {
            MethodInfo m = FindMethod(mb.GetType(), message, args.Length);
            if (m == null) return null;
            try
            {
                object result = m.Invoke(mb, args);
                if (result is IEnumerator routine) StartCoroutine(mb, routine, null);
                return result;
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }

        // Sends a message to every script on the object, as Unity's physics and animation events do.
        internal static void SendMessage(GameObject go, string message, params object[] args)
        {
            if (go == null || go.isDestroyed || !go.activeInHierarchy) return;
            if (!go.components.Any(c => c is MonoBehaviour && FindMethod(c.GetType(), message, args.Length) != null)) return;
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray())
            {
                if (!mb.isDestroyed) Call(mb, message, args);
            }
        }

        internal static void Broadcast(string message, params object[] args)
        {
            foreach (MonoBehaviour mb in Ordered().ToArray())
            {
                if (Live(mb)) Call(mb, message, args);
            }
        }

        static void RunPhase(Func<MonoBehaviour, Action> get, Action<MonoBehaviour, Action> set, string message)
        {
            foreach (MonoBehaviour mb in Ordered().ToArray())
            {
                if (!mb.started || !mb.enabled || !Live(mb)) continue;
                Action call = get(mb);
                if (call == null)
                {
                    MethodInfo m = FindMethod(mb.GetType(), message, 0);
                    call = m == null ? () => { } : (Action)Delegate.CreateDelegate(typeof(Action), mb, m);
                    set(mb, call);
                }
                try
                {
                    call();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        // ---- coroutines and Invoke

        internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
        {
            if (routine == null)
            {
                Debug.LogError("Coroutine couldn't be started because the routine is null!");
                return null;
            }
            if (!owner.go.activeInHierarchy || owner.go.isAsset)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            Coroutine c = new Coroutine { owner = owner, routine = routine, methodName = methodName };
            coroutines.Add(c);
            Step(c);
            return c;
        }

        internal static void StopCoroutine(Coroutine c)
        {
            c.finished = true;
            coroutines.Remove(c);
        }

        static void Step(Coroutine c)
        {
            c.steppedFrame = frameCount;
            bool more;
            try
            {
                more = c.routine.MoveNext();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
                more = false;
            }
            if (c.finished) return;
            if (!more)
            {
                StopCoroutine(c);
                return;
            }
            object current = c.routine.Current;
            if (current is IEnumerator nested) current = StartCoroutine(c.owner, nested, null);
            c.waitingFor = current;
            if (current is WaitForSeconds wait) c.resumeAt = time + wait.seconds;
        }

        static bool Ready(Coroutine c)
        {
            switch (c.waitingFor)
            {
                case WaitForEndOfFrame _:
                    return false;
                case WaitForSeconds _:
                    return time >= c.resumeAt - 1e-6;
                case Coroutine other:
                    return other.finished;
                case AsyncOperation operation:
                    return operation.isDone;
                default:
                    return true;
            }
        }

        static void RunCoroutines(bool endOfFrame)
        {
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (c.finished) continue;
                if (c.owner.isDestroyed || !c.owner.go.activeInHierarchy)
                {
                    StopCoroutine(c);
                    continue;
                }
                if (endOfFrame ? c.waitingFor is WaitForEndOfFrame : c.steppedFrame != frameCount && Ready(c)) Step(c);
            }
        }

        static void RunInvokes()
        {
            foreach (InvokeCall call in invokes.ToArray())
            {
                if (call.frame == frameCount || time < call.at - 1e-6 || !invokes.Contains(call)) continue;
                invokes.Remove(call);
                if (call.owner.isDestroyed) continue;
                MethodInfo m = FindMethod(call.owner.GetType(), call.methodName, 0);
                if (m == null)
                {
                    Debug.LogError("Trying to Invoke method: " + call.owner.GetType().Name + "." + call.methodName + " couldn't be called.");
                    continue;
                }
                Call(call.owner, call.methodName);
            }
        }

        // ---- the frame

        internal static void Frame()
        {
            frameCount++;
            // Each frame advances time by exactly FrameStep times timeScale, unlike Unity, which
            // measures real frame time. At timeScale 0.5 that is 1/128 s. FixedUpdate and
            // Physics.Step then run once per frame with this same deltaTime, not on Unity's
            // separate fixed timestep that can run them zero or several times per frame.
            deltaTime = FrameStep * timeScale;
            time += deltaTime;
            timeSinceLevelLoad += deltaTime;

            foreach (MonoBehaviour mb in Ordered().ToArray())
            {
                if (mb.started || !mb.awoken || !mb.enabled || !Live(mb)) continue;
                mb.started = true;
                Call(mb, "Start");
            }

            if (timeScale > 0)
            {
                RunPhase(mb => mb.fixedUpdateCall, (mb, a) => mb.fixedUpdateCall = a, "FixedUpdate");
                Physics.Step(deltaTime);
            }
            RunPhase(mb => mb.updateCall, (mb, a) => mb.updateCall = a, "Update");
            RunInvokes();
            RunCoroutines(false);
            foreach (Component c in tickers.ToArray())
            {
                if (!Live(c)) continue;
                try
                {
                    ((IFrameTick)c).Tick();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
            AdvanceLoading();
            RunPhase(mb => mb.lateUpdateCall, (mb, a) => mb.lateUpdateCall = a, "LateUpdate");
            // OnAnimatorIK is called here after LateUpdate, once per frame, with layer 0 for the
            // one-argument form, and regardless of any layer's IK setting. Unity calls it during
            // its animation update, before LateUpdate, once for each layer with IK Pass on.
            foreach (MonoBehaviour mb in Ordered().ToArray())
            {
                if (mb.started && mb.enabled && Live(mb) && mb.GetComponent<Animator>() != null)
                {
                    if (FindMethod(mb.GetType(), "OnAnimatorIK", 0) != null) Call(mb, "OnAnimatorIK");
                    else if (FindMethod(mb.GetType(), "OnAnimatorIK", 1) != null) Call(mb, "OnAnimatorIK", 0);
                }
            }
            RunCoroutines(true);

            foreach (Object obj in toDestroy.ToArray()) DestroyNow(obj, true);
            toDestroy.Clear();

            if (pendingScene >= 0)
            {
                int index = pendingScene;
                pendingScene = -1;
                LoadScene(index);
            }
            Input.EndFrame();
        }

        internal static void Quit()
        {
            if (quitRequested) return;
            quitRequested = true;
            Broadcast("OnApplicationQuit");
        }

        // ---- scenes

        internal static void RequestScene(int index)
        {
            pendingScene = index;
        }

        internal static AsyncOperation RequestSceneAsync(int index)
        {
            pendingOperation = new AsyncOperation();
            pendingOperation.sceneIndex = index;
            return pendingOperation;
        }

        // An asynchronous load's progress rises to 0.9 over a few frames, then the scene activates.
        static void AdvanceLoading()
        {
            if (pendingOperation == null) return;
            // Progress climbs a fixed 0.15 per frame, capped at 0.9, whatever the scene, unlike
            // Unity, where it follows the real loading. At 0.9 the scene is queued unless another
            // load is already pending, and LoadScene later sets progress to 1 and done.
            pendingOperation.progressValue = Math.Min(0.9f, pendingOperation.progressValue + 0.15f);
            if (pendingOperation.progressValue >= 0.9f && pendingScene < 0) pendingScene = pendingOperation.sceneIndex;
        }

        internal static void LoadScene(int index)
        {
            if (!scenes.TryGetValue(index, out var scene))
            {
                Debug.LogError("Scene with build index " + index + " couldn't be loaded because it has not been added to the build settings.");
                return;
            }
            foreach (GameObject go in objects.ToArray())
            {
                if (go.transform.parent == null && !go.dontDestroyOnLoad && !go.isDestroyed) DestroyNow(go, true);
            }
            activeScene = new Scene(index, scene.name);
            timeSinceLevelLoad = 0;
            Build(scene.build);
            AsyncOperation operation = pendingOperation;
            pendingOperation = null;
            SceneManager.RaiseSceneLoaded(activeScene);
            if (operation != null && operation.sceneIndex == index)
            {
                operation.progressValue = 1f;
                operation.done = true;
            }
        }

        // Runs a builder with waking held back, then wakes what it made, as a scene load does.
        internal static void Build(Action build)
        {
            building++;
            try
            {
                build();
            }
            finally
            {
                building--;
            }
            WakeAll();
        }
    }
}
