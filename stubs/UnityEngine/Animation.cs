// Stand-in for Unity's animation: AnimationClip (a name, a length and timed events), the legacy
// Animation component (plays a clip it was given and fires its events on time), Animator (keeps its
// parameters and look-at settings; clips the host ties to parameter values play and fire their
// events the same way) and AnimationCurve (no keys: 0 everywhere). Nothing is moved or posed here:
// only the timing and the events the scripts rely on.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    [Serializable]
    public sealed class AnimationEvent
    {
        public float time;
        public string functionName = "";
        public string stringParameter = "";
        public float floatParameter;
        public int intParameter;
    }

    public sealed class AnimationClip : Object
    {
        float lengthValue;
        readonly List<AnimationEvent> eventList = new List<AnimationEvent>();

        public AnimationClip()
        {
        }

        // host: the clip's length in seconds.
        public float length
        {
            get { return lengthValue; }
            set { lengthValue = Math.Max(0f, value); }
        }

        public AnimationEvent[] events
        {
            get { return eventList.ToArray(); }
        }

        public void AddEvent(AnimationEvent evt)
        {
            eventList.Add(evt);
        }
    }

    // One clip playing on an object: advances with game time, fires the events it passes and ends
    // after the clip's length.
    internal sealed class ClipPlayback
    {
        readonly AnimationClip clip;
        readonly AnimationEvent[] events;
        float time;
        int nextEvent;
        internal bool cancelled;

        internal ClipPlayback(AnimationClip clip)
        {
            this.clip = clip;
            events = clip.events.OrderBy(e => e.time).ToArray();
        }

        internal AnimationClip Clip
        {
            get { return clip; }
        }

        // Returns false once the clip has ended.
        internal bool Advance(GameObject go, float step)
        {
            time += step;
            float until = Math.Min(time, clip.length);
            while (nextEvent < events.Length && events[nextEvent].time <= until + 1e-6f)
            {
                AnimationEvent e = events[nextEvent++];
                Fire(go, e, clip);
                if (cancelled || go.isDestroyed) return false;
            }
            return time < clip.length;
        }

        // Calls the event's method on every script of the object: one taking the event's string,
        // float, int or the event itself, or one taking nothing.
        static void Fire(GameObject go, AnimationEvent e, AnimationClip clip)
        {
            if (go == null || go.isDestroyed || !go.activeInHierarchy) return;
            bool received = false;
            foreach (MonoBehaviour mb in go.components.OfType<MonoBehaviour>().ToArray())
            {
                if (mb.isDestroyed) continue;
                MethodInfo one = Runtime.FindMethod(mb.GetType(), e.functionName, 1);
                if (one != null)
                {
                    Type p = one.GetParameters()[0].ParameterType;
                    object arg;
                    if (p == typeof(string)) arg = e.stringParameter;
                    else if (p == typeof(float)) arg = e.floatParameter;
                    else if (p == typeof(int)) arg = e.intParameter;
                    else if (p == typeof(AnimationEvent)) arg = e;
                    else continue;
                    received = true;
                    Runtime.Call(mb, e.functionName, arg);
                    continue;
                }
                if (Runtime.FindMethod(mb.GetType(), e.functionName, 0) != null)
                {
                    received = true;
                    Runtime.Call(mb, e.functionName);
                }
            }
            if (!received)
            {
                Debug.LogError("AnimationEvent '" + e.functionName + "' on animation '" + clip.name + "' has no receiver! Are you missing a component?");
            }
        }
    }

    public sealed class Animation : Behaviour, IFrameTick
    {
        List<AnimationClip> clips = new List<AnimationClip>();
        List<string> clipNames = new List<string>();
        [NonSerialized] ClipPlayback playing;
        [NonSerialized] string playingName;

        // host: gives the component a clip it can play under that name.
        public void AddClip(AnimationClip clip, string newName)
        {
            int index = clipNames.IndexOf(newName);
            if (index >= 0)
            {
                clips[index] = clip;
                return;
            }
            clips.Add(clip);
            clipNames.Add(newName);
        }

        // Starts the named clip from its beginning, unless it is already playing; false if the
        // component has no clip of that name.
        public bool Play(string animation)
        {
            int index = clipNames.IndexOf(animation);
            if (index < 0 || clips[index] == null) return false;
            if (playing != null && playingName == animation) return true;
            Cancel();
            playing = new ClipPlayback(clips[index]);
            playingName = animation;
            return true;
        }

        // host: whether a clip is playing, for printing.
        public bool isPlaying
        {
            get { return playing != null; }
        }

        void Cancel()
        {
            if (playing != null) playing.cancelled = true;
            playing = null;
            playingName = null;
        }

        void IFrameTick.Tick()
        {
            if (!enabled || playing == null) return;
            ClipPlayback current = playing;
            if (!current.Advance(gameObject, Time.deltaTime) && playing == current)
            {
                playing = null;
                playingName = null;
            }
        }

        internal override void OnActiveChanged(bool active)
        {
            if (!active) Cancel();
        }
    }

    public class Animator : Behaviour, IFrameTick
    {
        // A clip the host ties to a parameter value; a null value matches any (triggers match always).
        [Serializable]
        class StateClip
        {
            public string parameter;
            public object value;
            public AnimationClip clip;
        }

        List<StateClip> stateClips = new List<StateClip>();
        [NonSerialized] Dictionary<string, bool> bools = new Dictionary<string, bool>();
        [NonSerialized] Dictionary<string, int> ints = new Dictionary<string, int>();
        [NonSerialized] Dictionary<string, float> floats = new Dictionary<string, float>();
        [NonSerialized] Vector3 lookAtPosition;
        [NonSerialized] float lookAtWeight, lookAtBodyWeight, lookAtHeadWeight, lookAtEyesWeight, lookAtClampWeight;
        [NonSerialized] ClipPlayback playing;

        // host: when the parameter is set to this value, the clip starts.
        public void AddStateClip(string parameter, object value, AnimationClip clip)
        {
            stateClips.Add(new StateClip { parameter = parameter, value = value, clip = clip });
        }

        // host: the parameters as set, for printing.
        public string parameters
        {
            get
            {
                return string.Join(", ", bools.Select(p => p.Key + " = " + p.Value).Concat(ints.Select(p => p.Key + " = " + p.Value))
                    .Concat(floats.Select(p => p.Key + " = " + p.Value.ToString(CultureInfo.InvariantCulture))));
            }
        }

        public void SetBool(string name, bool value)
        {
            bools[name] = value;
            Enter(name, value, false);
        }

        public bool GetBool(string name)
        {
            return bools.TryGetValue(name, out bool value) && value;
        }

        public void SetInteger(string name, int value)
        {
            ints[name] = value;
            Enter(name, value, false);
        }

        public int GetInteger(string name)
        {
            return ints.TryGetValue(name, out int value) ? value : 0;
        }

        public void SetLookAtPosition(Vector3 lookAtPosition)
        {
            this.lookAtPosition = lookAtPosition;
        }

        public void SetLookAtWeight(float weight, float bodyWeight, float headWeight, float eyesWeight, float clampWeight)
        {
            lookAtWeight = weight;
            lookAtBodyWeight = bodyWeight;
            lookAtHeadWeight = headWeight;
            lookAtEyesWeight = eyesWeight;
            lookAtClampWeight = clampWeight;
        }

        // Starts the clip tied to this parameter value; a state already playing goes on (a trigger
        // starts its clip again).
        bool Enter(string parameter, object value, bool trigger)
        {
            foreach (StateClip state in stateClips)
            {
                if (state.parameter != parameter || state.clip == null) continue;
                if (!trigger && !Matches(state.value, value)) continue;
                if (!trigger && playing != null && playing.Clip == state.clip) return true;
                if (playing != null) playing.cancelled = true;
                playing = new ClipPlayback(state.clip);
                return true;
            }
            return false;
        }

        static bool Matches(object expected, object actual)
        {
            if (expected == null) return true;
            if (expected is bool || actual is bool) return expected.Equals(actual);
            try
            {
                return Convert.ToDouble(expected) == Convert.ToDouble(actual);
            }
            catch (Exception)
            {
                return Equals(expected, actual);
            }
        }

        void IFrameTick.Tick()
        {
            if (!enabled || playing == null) return;
            ClipPlayback current = playing;
            if (!current.Advance(gameObject, Time.deltaTime) && playing == current) playing = null;
        }

        internal override void OnActiveChanged(bool active)
        {
            if (active || playing == null) return;
            playing.cancelled = true;
            playing = null;
        }
    }

    // The curves the scripts make have no keys: one evaluates to 0 everywhere, as in Unity.
    [Serializable]
    public class AnimationCurve
    {
        public float Evaluate(float time)
        {
            return 0f;
        }
    }
}
