// Small helpers the scene builders use to make objects as a designer does in the editor: plain and
// UI objects, buttons, labels, images, sliders, colliders, and the assets (clips, sprites,
// animation clips) that stand in for the art.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// Builds objects for the scene builders in the same few steps each time. Go and Ui make an
    /// object and parent it, and the other helpers add and set components on it. Most helpers
    /// return the object or component they were given, so one expression can chain several of them.
    /// Clip and Sprite register their placeholder with the host under its path through Asset; Anim
    /// only makes a clip and does not register it.
    /// </summary>
    internal static class Make
    {
        /// <summary>
        /// The parent is set with worldPositionStays false and the position only after that, so x,
        /// y and z are local to the parent. With a null parent the object stays at the root.
        /// </summary>
        public static GameObject Go(string name, Transform parent, float x = 0, float y = 0, float z = 0)
        {
            GameObject go = new GameObject(name);
            if (parent != null) go.transform.SetParent(parent, false);
            go.transform.localPosition = new Vector3(x, y, z);
            return go;
        }

        /// <summary>
        /// The object is made with a RectTransform from the start, which the cast in At relies on.
        /// No position is set here.
        /// </summary>
        public static GameObject Ui(string name, Transform parent)
        {
            GameObject go = new GameObject(name, typeof(RectTransform));
            if (parent != null) go.transform.SetParent(parent, false);
            return go;
        }

        /// <summary>
        /// The setter runs right after AddComponent, before anything else touches the component.
        /// The component is returned, not the object.
        /// </summary>
        public static T Add<T>(this GameObject go, Action<T> set = null) where T : Component
        {
            T c = go.AddComponent<T>();
            set?.Invoke(c);
            return c;
        }

        // Inactive at load.
        public static GameObject Off(this GameObject go)
        {
            go.SetActive(false);
            return go;
        }

        public static GameObject Tagged(this GameObject go, string tag)
        {
            go.tag = tag;
            return go;
        }

        public static GameObject OnLayer(this GameObject go, int layer)
        {
            go.layer = layer;
            return go;
        }

        public static BoxCollider Box(this GameObject go, float sx, float sy, float sz, bool trigger = false)
        {
            return go.Add<BoxCollider>(b =>
            {
                b.size = new Vector3(sx, sy, sz);
                b.isTrigger = trigger;
            });
        }

        /// <summary>
        /// A kinematic body gets no gravity and a moving one does, so the two flags always
        /// disagree.
        /// </summary>
        public static Rigidbody Body(this GameObject go, bool kinematic = true)
        {
            return go.Add<Rigidbody>(r =>
            {
                r.isKinematic = kinematic;
                r.useGravity = !kinematic;
            });
        }

        public static Image Image(string name, Transform parent)
        {
            return Ui(name, parent).Add<Image>();
        }

        public static Text Label(string name, Transform parent, string text = "")
        {
            return Ui(name, parent).Add<Text>(t => t.text = text);
        }

        // A button with its image and, when given, a label child named "Text".
        public static Button Button(string name, Transform parent, string label = null)
        {
            GameObject go = Ui(name, parent);
            go.Add<Image>();
            Button button = go.Add<Button>();
            if (label != null) Label("Text", go.transform, label);
            return button;
        }

        public static Slider Slider(string name, Transform parent, float min = 0, float max = 1, float value = 0)
        {
            return Ui(name, parent).Add<Slider>(s =>
            {
                s.minValue = min;
                s.maxValue = max;
                s.value = value;
            });
        }

        // Placed on the screen: the UI event and touch code read screen positions.
        public static T At<T>(this T c, float x, float y, float width = 100, float height = 100) where T : Component
        {
            // The explicit cast throws InvalidCastException unless the object has a RectTransform,
            // as objects made by Ui do.
            RectTransform rect = (RectTransform)c.transform;
            // This sets the world position, not the local one, so x and y are screen coordinates
            // whatever the parent is.
            rect.position = new Vector3(x, y, 0);
            rect.sizeDelta = new Vector2(width, height);
            return c;
        }

        // ---- assets: blank placeholders for the art, under their Resources paths

        public static T Asset<T>(string path, T asset) where T : UnityEngine.Object
        {
            // Host.AddResource stores the asset under its path, and the same asset is handed back
            // so the caller can keep it.
            Host.AddResource(path, asset);
            return asset;
        }

        static string LastPart(string path)
        {
            // For "Audio/Music/menu", LastIndexOf gives 11, and 11 + 1 takes "menu". For a path
            // without '/', -1 + 1 = 0 keeps the whole string.
            return path.Substring(path.LastIndexOf('/') + 1);
        }

        public static AudioClip Clip(string path, float length = 2f)
        {
            return Asset(path, new AudioClip(LastPart(path), length));
        }

        public static Sprite Sprite(string path)
        {
            return Asset(path, new Sprite(LastPart(path)));
        }

        public static AnimationClip Anim(string name, float length, params (float time, string function)[] events)
        {
            AnimationClip clip = new AnimationClip { name = name, length = length };
            // Each event is added in the order given, with only its time and function name set.
            foreach ((float time, string function) in events) clip.AddEvent(new AnimationEvent { time = time, functionName = function });
            return clip;
        }
    }
}
