// Stand-in for Unity's Input and Screen: keys, mouse, touches and axes that the host sets, for one
// frame or until released, and a fixed screen size.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        Escape,
        E, G, Q, T,
        LeftShift
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public TouchPhase phase { get; set; }
    }

    public class Input
    {
        internal static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
        internal static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
        internal static bool mouseDown;
        internal static Vector3 mouse;
        internal static Touch[] frameTouches = new Touch[0];

        public static bool GetKey(KeyCode key)
        {
            return held.Contains(key) || pressed.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return pressed.Contains(key);
        }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && mouseDown;
        }

        public static Vector3 mousePosition
        {
            get { return mouse; }
        }

        public static int touchCount
        {
            get { return frameTouches.Length; }
        }

        public static Touch[] touches
        {
            get { return (Touch[])frameTouches.Clone(); }
        }

        public static Touch GetTouch(int index)
        {
            return frameTouches[index];
        }

        internal static void EndFrame()
        {
            pressed.Clear();
            mouseDown = false;
            frameTouches = new Touch[0];
        }

        internal static void Reset()
        {
            EndFrame();
            held.Clear();
            axes.Clear();
            mouse = Vector3.zero;
        }
    }

    public sealed class Screen
    {
        public static int width
        {
            get { return 1920; }
        }

        public static int height
        {
            get { return 1080; }
        }
    }
}
