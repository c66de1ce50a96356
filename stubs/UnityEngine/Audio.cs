// Stand-in for Unity's audio: AudioClip (a name and a length), AudioSource (clip, volume, loop,
// Play, Stop, PlayOneShot; isPlaying while a clip plays, for its length or forever when looping)
// and AudioListener. No sound is made: a source only keeps time, in real time as Unity's audio does
// (it runs on while Time.timeScale is 0), and remembers the last clip it started so the host can
// print it.
using System;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        float lengthValue;

        // host: a clip of that name lasting that many seconds.
        public AudioClip(string name, float length)
        {
            this.name = name;
            lengthValue = Math.Max(0f, length);
        }

        public float length
        {
            get { return lengthValue; }
        }
    }

    public sealed class AudioSource : Behaviour, IFrameTick
    {
        AudioClip clipValue;
        float volumeValue = 1f;
        bool loopValue;
        [NonSerialized] AudioClip mainClip;
        [NonSerialized] float mainTime;
        [NonSerialized] float oneShotLeft;
        [NonSerialized] AudioClip lastClip;

        public AudioClip clip
        {
            get { return clipValue; }
            set { clipValue = value; }
        }

        public float volume
        {
            get { return volumeValue; }
            set { volumeValue = Mathf.Clamp01(value); }
        }

        public bool loop
        {
            get { return loopValue; }
            set { loopValue = value; }
        }

        public bool isPlaying
        {
            get { return enabled && (mainClip != null || oneShotLeft > 0f); }
        }

        // host: the last clip this source started (Play or PlayOneShot), for printing sounds.
        public AudioClip lastPlayed
        {
            get { return lastClip; }
        }

        // Plays the clip from its start (again if it was playing).
        public void Play()
        {
            if (!isActiveAndEnabled)
            {
                Debug.LogWarning("Can not play a disabled audio source");
                return;
            }
            if (clipValue == null) return;
            mainClip = clipValue;
            mainTime = 0f;
            lastClip = clipValue;
        }

        // Stops the clip and the one-shots.
        public void Stop()
        {
            mainClip = null;
            mainTime = 0f;
            oneShotLeft = 0f;
        }

        public void PlayOneShot(AudioClip clip)
        {
            PlayOneShot(clip, 1f);
        }

        // Plays the clip once over whatever plays; the source's clip is left as it is.
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (clip == null)
            {
                Debug.LogError("PlayOneShot was called with a null AudioClip.");
                return;
            }
            if (!isActiveAndEnabled)
            {
                Debug.LogWarning("Can not play a disabled audio source");
                return;
            }
            oneShotLeft = Math.Max(oneShotLeft, clip.length);
            lastClip = clip;
        }

        void IFrameTick.Tick()
        {
            if (!enabled)
            {
                Stop();
                return;
            }
            float step = Host.FrameTime;
            if (oneShotLeft > 0f) oneShotLeft = Math.Max(0f, oneShotLeft - step);
            if (mainClip == null) return;
            mainTime += step;
            if (mainTime < mainClip.length) return;
            if (loopValue && mainClip.length > 0f) mainTime %= mainClip.length;
            else if (!loopValue) mainClip = null;
        }

        internal override void OnActiveChanged(bool active)
        {
            if (!active) Stop();
        }
    }

    public sealed class AudioListener : Behaviour
    {
    }
}
