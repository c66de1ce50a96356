// Stand-in for Unity's Timeline player (UnityEngine.Playables.PlayableDirector): it plays nothing,
// only keeps its time while playing, with game time, and stops at its duration, raising `stopped`,
// so that cinematics end when Unity's would.
using System;

namespace UnityEngine.Playables
{
    public enum PlayState
    {
        Paused,
        Playing
    }

    public class PlayableDirector : Behaviour, IFrameTick
    {
        double durationValue;
        [NonSerialized] double timeValue;
        [NonSerialized] PlayState stateValue = PlayState.Paused;

        public event Action<PlayableDirector> stopped;

        // host: settable, the length of the timeline in seconds.
        public double duration
        {
            get { return durationValue; }
            set { durationValue = Math.Max(0.0, value); }
        }

        public double time
        {
            get { return timeValue; }
            set { timeValue = value; }
        }

        public PlayState state
        {
            get { return stateValue; }
        }

        // Plays from the current time (the start after a Stop).
        public void Play()
        {
            stateValue = PlayState.Playing;
        }

        // Stops and rewinds; raises `stopped` if it was playing.
        public void Stop()
        {
            bool wasPlaying = stateValue == PlayState.Playing;
            stateValue = PlayState.Paused;
            timeValue = 0.0;
            if (wasPlaying && stopped != null) stopped(this);
        }

        void IFrameTick.Tick()
        {
            if (!enabled || stateValue != PlayState.Playing) return;
            timeValue += Time.deltaTime;
            if (timeValue >= durationValue) Stop();
        }

        // Switching the object off stops the director, as in Unity.
        internal override void OnActiveChanged(bool active)
        {
            if (!active && stateValue == PlayState.Playing) Stop();
        }
    }
}
