// The player's commands: the host's input (taps, drags, sliders, keys, mouse, axes, touches, walking
// and looking), time passing, and the screen printed as text. Each input command runs one frame.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// Reads one command line and acts on the running game, giving back the printed text (empty
    /// when there is nothing to report); the static helpers below find objects, the player and the
    /// handlers that UI events go to.
    /// </summary>
    public class Commands
    {
        static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;

        /// <summary>
        /// The first word picks the command; bad arguments end as "cannot do: ..." instead of
        /// failing. For example, "drag a" has no words[2], so the IndexOutOfRangeException becomes
        /// a message. Exceptions of any other kind are not caught here.
        /// </summary>
        public string Run(string line)
        {
            string[] words = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0) return "";
            // The rest is cut from the trimmed line, so names with spaces stay whole: "find Main
            // Camera" looks for "Main Camera".
            string rest = line.Trim().Substring(words[0].Length).Trim();
            try
            {
                switch (words[0])
                {
                    case "click": return Click(rest);
                    case "down": return Pointer(rest, true);
                    case "up": return Pointer(rest, false);
                    case "drag": return Drag(words[1], words[2]);
                    case "slide": return Slide(words[1], Number(words[2]));
                    case "key": return Input(() => Host.PressKey(Key(words[1])));
                    case "hold": return Input(() => Host.HoldKey(Key(words[1])));
                    case "release": return Input(() => Host.ReleaseKey(Key(words[1])));
                    case "mouse": return Input(() => Host.ClickMouse(new Vector3(UnityEngine.Screen.width / 2f, UnityEngine.Screen.height / 2f, 0)));
                    // All words between the first and the last make the axis name, and the last
                    // word is its value: "axis Mouse X 0.5" sets "Mouse X" to 0.5.
                    case "axis": return Input(() => Host.SetAxis(string.Join(" ", words, 1, words.Length - 2), Number(words[words.Length - 1])));
                    case "touch": return Touch(words);
                    case "goto": return Goto(words);
                    case "look": return Look(rest);
                    case "pause": return Input(() => Host.Pause(words[1] == "on"));
                    case "wait": Host.Run(Number(words[1])); return "";
                    // A count of zero or less runs no frame.
                    case "frames": for (int i = 0; i < int.Parse(words[1]); i++) Host.Frame(); return "";
                    case "scene": Host.LoadScene(int.Parse(words[1])); Host.Frame(); return "";
                    case "show": return Screen.Show();
                    case "find": return Screen.Describe(FindObject(rest));
                    // One "key = value" line for each entry, sorted by key; with no entries the
                    // result is empty.
                    case "prefs": return string.Concat(Host.PlayerPrefsEntries.OrderBy(e => e.Key).Select(e => e.Key + " = " + e.Value + "\n"));
                    case "quit": Host.Quit(); return "";
                    default: return "unknown command: " + words[0] + "\n";
                }
            }
            catch (Exception e) when (e is IndexOutOfRangeException || e is FormatException || e is ArgumentException)
            {
                return "cannot do: " + line.Trim() + " (" + e.Message + ")\n";
            }
        }

        public static string FormatLog(string condition, string stackTrace, LogType type)
        {
            switch (type)
            {
                case LogType.Log: return condition;
                // An exception keeps at most the first four lines of its stack trace, each trimmed
                // and indented by four spaces.
                case LogType.Exception: return "Exception: " + condition + "\n" + string.Join("\n", stackTrace.Split('\n').Take(4).Select(l => "    " + l.Trim()));
                default: return type + ": " + condition;
            }
        }

        static float Number(string s)
        {
            // The invariant culture makes "0.5" mean one half whatever the machine's locale is.
            return float.Parse(s, Invariant);
        }

        static KeyCode Key(string name)
        {
            // Case is ignored, so "space" gives KeyCode.Space; an unknown name throws
            // ArgumentException, which Run reports.
            return (KeyCode)Enum.Parse(typeof(KeyCode), name, true);
        }

        static string Input(Action set)
        {
            set();
            // The input is set before the frame runs, so the game's scripts see it in that frame.
            Host.Frame();
            return "";
        }

        // ---- finding objects

        // A scene path from a root object, like Canvas/pnlMainMenu/pnlMain/btnPlay; name[i] picks the
        // i-th of the children of that name (slot[2]).
        public static GameObject FindPath(string path)
        {
            string[] parts = path.Split('/');
            // Roots come with the active ones first (OrderBy keeps the order of equal keys), so if
            // an active and an inactive root share a name, the active one wins.
            IEnumerable<Transform> current = Host.Objects.Where(o => o.transform.parent == null).OrderBy(o => o.activeSelf ? 0 : 1).Select(o => o.transform);
            for (int p = 0; p < parts.Length; p++)
            {
                string part = parts[p], name = part;
                int index = -1;
                if (part.EndsWith("]") && part.Contains("["))
                {
                    name = part.Substring(0, part.IndexOf('['));
                    // "slot[2]" gives name "slot" and index 2.
                    index = int.Parse(part.Substring(part.IndexOf('[') + 1).TrimEnd(']'));
                }
                List<Transform> named = current.Where(t => t.name == name).ToList();
                // An index past the matches leaves the list empty, which ends in the throw below.
                if (index >= 0) named = index < named.Count ? new List<Transform> { named[index] } : new List<Transform>();
                if (named.Count == 0) throw new ArgumentException("no object at " + path);
                // The next part is searched among the children of every match, so a repeated name
                // without an index still reaches all of its subtrees; the last part returns its
                // first match.
                current = named.SelectMany(t => Enumerable.Range(0, t.childCount).Select(t.GetChild)).ToList();
                if (p == parts.Length - 1) return named[0].gameObject;
            }
            throw new ArgumentException("no object at " + path);
        }

        // An object by name (an active one first) or by path.
        public static GameObject FindObject(string name)
        {
            if (name.Contains("/")) return FindPath(name);
            // GameObject.Find sees active objects only; the search through Host.Objects can also
            // find inactive ones.
            GameObject found = GameObject.Find(name) ?? Host.Objects.FirstOrDefault(o => o.name == name);
            if (found == null) throw new ArgumentException("no object named " + name);
            return found;
        }

        public static GameObject Player()
        {
            // GameManager's own player comes first; otherwise the first active root tagged
            // "Player".
            GameObject player = GameManager.instance != null ? GameManager.instance.player : null;
            if (player == null) player = Host.Objects.FirstOrDefault(o => o.transform.parent == null && o.tag == "Player" && o.activeInHierarchy);
            if (player == null) throw new ArgumentException("there is no player now");
            return player;
        }

        // ---- pointer events

        static PointerEventData EventAt(GameObject target)
        {
            return new PointerEventData { position = target.transform.position };
        }

        // Each handler gets the event; one that throws is logged and the rest go on, as Unity's event system does.
        static void Send<T>(IEnumerable<T> handlers, Action<T> send)
        {
            foreach (T h in handlers)
            {
                try
                {
                    send(h);
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        // The first object from the target up that handles the event gets it, as Unity's event system does.
        static GameObject Handler<T>(GameObject target, Func<GameObject, bool> alsoStopsAt = null)
        {
            // The walk goes up the parents. alsoStopsAt lets an object such as a Button or
            // Selectable take the event even when it has no handler of that type, as Unity does.
            for (Transform t = target.transform; t != null; t = t.parent)
            {
                if (t.GetComponents<T>().Length > 0 || (alsoStopsAt != null && alsoStopsAt(t.gameObject))) return t.gameObject;
            }
            return null;
        }

        static GameObject Shown(string path)
        {
            GameObject target = FindPath(path);
            if (!target.activeInHierarchy) throw new ArgumentException(path + " is not shown");
            return target;
        }

        static string Click(string path)
        {
            GameObject target = Shown(path);
            PointerEventData data = EventAt(target);
            // A click is a press, a release sent to the same object that took the press, and then
            // the click itself.
            GameObject pressed = PointerDown(target, data);
            if (pressed != null)
            {
                Send(pressed.GetComponents<IPointerUpHandler>(), h => h.OnPointerUp(data));
            }
            GameObject clicked = Handler<IPointerClickHandler>(target, g => g.GetComponent<Button>() != null);
            string result = "";
            if (clicked != null)
            {
                Button button = clicked.GetComponent<Button>();
                if (button != null)
                {
                    // onClick runs only for an enabled, interactable, shown button; otherwise the
                    // result tells why nothing happened, and the click handlers below still get
                    // the event.
                    if (button.enabled && button.interactable && clicked.activeInHierarchy) Send(new[] { button }, b => b.onClick.Invoke());
                    else result = path + " cannot be clicked now\n";
                }
                Send(clicked.GetComponents<IPointerClickHandler>(), h => h.OnPointerClick(data));
            }
            Host.Frame();
            return result;
        }

        static GameObject PointerDown(GameObject target, PointerEventData data)
        {
            // The press goes to the first object up the parents that has a down handler or a
            // Selectable; that object is returned so Click can send it the release.
            GameObject pressed = Handler<IPointerDownHandler>(target, g => g.GetComponent<Selectable>() != null);
            if (pressed != null)
            {
                Send(pressed.GetComponents<IPointerDownHandler>(), h => h.OnPointerDown(data));
            }
            return pressed;
        }

        static string Pointer(string path, bool down)
        {
            GameObject target = Shown(path);
            PointerEventData data = EventAt(target);
            if (down)
            {
                PointerDown(target, data);
            }
            else
            {
                // A release found separately, without an earlier press, goes to the first object
                // up from the target with an up handler or a Selectable.
                GameObject pressed = Handler<IPointerUpHandler>(target, g => g.GetComponent<Selectable>() != null);
                if (pressed != null)
                {
                    Send(pressed.GetComponents<IPointerUpHandler>(), h => h.OnPointerUp(data));
                }
            }
            Host.Frame();
            return "";
        }

        static string Drag(string from, string to)
        {
            GameObject source = Shown(from), target = Shown(to);
            // The object that gets the drag is the first up from the source that handles dragging;
            // failing that, the first that handles a drag start.
            GameObject dragged = Handler<IDragHandler>(source) ?? Handler<IBeginDragHandler>(source);
            if (dragged == null) return from + " cannot be dragged\n";
            PointerEventData data = new PointerEventData { position = source.transform.position, pointerDrag = dragged };
            // The order is begin at the source, drag with the position moved to the target, drop
            // on the first drop handler up from the target, then end. Each step gets the same
            // event data.
            Send(dragged.GetComponents<IBeginDragHandler>(), h => h.OnBeginDrag(data));
            data.position = target.transform.position;
            Send(dragged.GetComponents<IDragHandler>(), h => h.OnDrag(data));
            GameObject dropped = Handler<IDropHandler>(target);
            if (dropped != null)
            {
                Send(dropped.GetComponents<IDropHandler>(), h => h.OnDrop(data));
            }
            Send(dragged.GetComponents<IEndDragHandler>(), h => h.OnEndDrag(data));
            Host.Frame();
            return "";
        }

        static string Slide(string path, float value)
        {
            Slider slider = Shown(path).GetComponent<Slider>();
            if (slider == null) throw new ArgumentException(path + " is not a slider");
            // Slider's value setter clamps to the slider's range and fires onValueChanged when the
            // value changes.
            slider.value = value;
            Host.Frame();
            return "";
        }

        static string Touch(string[] words)
        {
            // Words are the phase, then x and y, then an optional delta x and y: "touch moved 100
            // 200 5 0" gives delta (5, 0). With only one delta word the delta stays zero.
            UnityEngine.Touch touch = new UnityEngine.Touch
            {
                fingerId = 0,
                phase = (TouchPhase)Enum.Parse(typeof(TouchPhase), words[1], true),
                position = new Vector2(Number(words[2]), Number(words[3])),
                deltaPosition = words.Length > 5 ? new Vector2(Number(words[4]), Number(words[5])) : Vector2.zero,
                deltaTime = Host.FrameTime
            };
            Host.SetTouches(touch);
            PointerEventData data = new PointerEventData { position = touch.position };
            // Only Began and Ended reach the UI handlers; other phases just set the touch.
            if (touch.phase == TouchPhase.Began)
            {
                Send(UnderTouch<IPointerDownHandler>(touch.position), h => h.OnPointerDown(data));
            }
            else if (touch.phase == TouchPhase.Ended)
            {
                Send(UnderTouch<IPointerUpHandler>(touch.position), h => h.OnPointerUp(data));
            }
            Host.Frame();
            return "";
        }

        // A touch that begins or ends over the UI presses or releases the last shown object whose
        // rectangle holds the point and that handles it, as Unity's input module does.
        static T[] UnderTouch<T>(Vector2 point)
        {
            // The null camera treats each rectangle as if it were on a screen-space overlay
            // canvas.
            GameObject under = Host.Objects.LastOrDefault(o => o.activeInHierarchy && o.transform is RectTransform rect
                && RectTransformUtility.RectangleContainsScreenPoint(rect, point, null) && o.GetComponents<T>().Length > 0);
            return under == null ? new T[0] : under.GetComponents<T>();
        }

        // ---- walking and looking

        static string Goto(string[] words)
        {
            int n = words.Length;
            // An offset is read only when there are more than four words and the last three are
            // numbers. "goto Toy Box 0 1 0" goes to "Toy Box" plus (0, 1, 0); "goto Box 1 2" looks
            // for an object named "Box 1 2".
            bool hasOffset = n > 4 && words.Skip(n - 3).All(w => float.TryParse(w, NumberStyles.Float, Invariant, out _));
            GameObject target = FindObject(string.Join(" ", words, 1, hasOffset ? n - 4 : n - 1));
            Vector3 offset = hasOffset ? new Vector3(Number(words[n - 3]), Number(words[n - 2]), Number(words[n - 1])) : Vector3.zero;
            // The player's root is moved directly.
            Player().transform.position = target.transform.position + offset;
            Host.Frame();
            return "";
        }

        static string Look(string name)
        {
            GameObject player = Player();
            Vector3 target = FindObject(name).transform.position;
            // Child 0 is the eye camera; with no children, the root aims by itself.
            Transform eye = player.transform.childCount > 0 ? player.transform.GetChild(0) : player.transform;
            Vector3 direction = target - eye.position;
            float yaw = Mathf.Atan2(direction.x, direction.z) * Mathf.Rad2Deg;
            // Pitch is negated because a positive x rotation tilts the view down in Unity. A
            // target 1 up and 1 ahead gives yaw 0 and pitch -45, which looks up.
            float pitch = -Mathf.Atan2(direction.y, new Vector2(direction.x, direction.z).magnitude) * Mathf.Rad2Deg;
            // The body takes only the yaw and the eye takes only the pitch, so the body stays
            // upright.
            player.transform.rotation = Quaternion.Euler(0, yaw, 0);
            if (eye != player.transform) eye.localRotation = Quaternion.Euler(pitch, 0, 0);
            Host.Frame();
            return "";
        }
    }
}
