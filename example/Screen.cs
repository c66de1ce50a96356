// The screen as text: the scene, the UI texts shown with their paths, the buttons and panels
// shown, the inventory, the item in hand, lives, where the player is and what the bots do; and one
// object described with its components and their public fields.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

namespace Example
{
    /// <summary>
    /// Renders the running game as text, either as a whole screen or one object at a time. Show
    /// reads the host's object list once and keeps only the objects active in the hierarchy. It
    /// then prints panels, images, buttons, texts and sliders by their full paths, followed by the
    /// music and the game state held by the AudioManager, Inventory and GameManager singletons.
    /// Describe uses reflection to list every component of one object with its values, and Format
    /// and Safe turn each value into text.
    /// </summary>
    public static class Screen
    {
        public static string PathOf(Transform t)
        {
            // The path is built root-first by recursion, for example
            // "Canvas/pnlMainMenu/pnlMain/btnPlay".
            return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
        }

        static string Place(Vector3 p)
        {
            // Uses one decimal in the invariant culture, so (2.04, 0, -3) prints as "(2.0, 0.0,
            // -3.0)" on any locale.
            return string.Format(CultureInfo.InvariantCulture, "({0:0.0}, {1:0.0}, {2:0.0})", p.x, p.y, p.z);
        }

        static bool IsUi(GameObject o)
        {
            return o.transform is RectTransform;
        }

        public static string Show()
        {
            StringBuilder s = new StringBuilder();
            // Every section below uses this filtered list, so children of an inactive panel never
            // appear.
            List<GameObject> shown = Host.Objects.Where(o => o.activeInHierarchy).ToList();
            s.AppendFormat(CultureInfo.InvariantCulture, "scene {0} ({1}), time {2:0.00} s{3}\n", Host.ActiveScene.buildIndex, Host.ActiveScene.name,
                Time.timeSinceLevelLoad, Time.timeScale == 0 ? ", paused" : "");
            // Panels are recognized only by the "pnl" name prefix on a UI object.
            foreach (GameObject o in shown.Where(o => IsUi(o) && o.name.StartsWith("pnl")))
            {
                s.Append("panel  ").Append(PathOf(o.transform)).Append('\n');
            }
            // Only "img" names and the three named objects count as images, and only while their
            // Image is enabled, so plain backgrounds are left out.
            foreach (GameObject o in shown.Where(o => IsUi(o) && (o.name.StartsWith("img") || o.name == "Crosshair" || o.name == "BloodScreen" || o.name == "Checkmark") && o.GetComponent<Image>() is Image i && i.enabled))
            {
                s.Append("image  ").Append(PathOf(o.transform)).Append('\n');
            }
            foreach (GameObject o in shown)
            {
                Button b = o.GetComponent<Button>();
                // A Button whose component is disabled is skipped. One that is enabled but not
                // interactable is still listed, marked "(disabled)".
                if (b != null && b.enabled) s.Append("button ").Append(PathOf(o.transform)).Append(b.interactable ? "" : " (disabled)").Append('\n');
            }
            foreach (GameObject o in shown)
            {
                Text t = o.GetComponent<Text>();
                // Empty or disabled texts are skipped. Sliders are printed whatever their state,
                // with up to two decimals, so 0.333 shows as 0.33.
                if (t != null && t.enabled && !string.IsNullOrEmpty(t.text)) s.Append("text   ").Append(PathOf(o.transform)).Append(" = \"").Append(t.text).Append("\"\n");
                Slider sl = o.GetComponent<Slider>();
                if (sl != null) s.AppendFormat(CultureInfo.InvariantCulture, "slider {0} = {1:0.##}\n", PathOf(o.transform), sl.value);
            }
            if (AudioManager.instance != null)
            {
                // The first AudioSource on the AudioManager is taken as the music source.
                AudioSource music = AudioManager.instance.GetComponents<AudioSource>().FirstOrDefault();
                if (music != null && music.isPlaying && music.clip != null) s.Append("music  ").Append(music.clip.name).Append('\n');
            }
            if (Inventory.instance != null)
            {
                // Empty inventory slots print as "-", so each slot keeps its place.
                s.Append("inventory ").Append(string.Join(", ", Inventory.instance.items.Select(i => i == null ? "-" : i.Name))).Append('\n');
            }
            GameManager gm = GameManager.instance;
            if (gm != null)
            {
                s.Append("in hand ").Append(gm.itemInHand == null ? "nothing" : gm.itemInHand.Name).Append('\n');
                s.Append("lives  ").Append(gm.leftLives).Append('\n');
                if (gm.player != null)
                {
                    s.Append("player ").Append(Place(gm.player.transform.position)).Append(gm.player.activeInHierarchy ? "" : " (hidden)")
                        .Append(", room ").Append(gm.playerSector).Append('\n');
                }
                // Uses allBots when it has any entries, then the single bot, and otherwise an
                // empty list.
                IEnumerable<BotInterface> bots = gm.allBots != null && gm.allBots.Count > 0 ? gm.allBots : gm.bot != null ? new[] { gm.bot } : new BotInterface[0];
                foreach (BotInterface bot in bots)
                {
                    // Skips entries that are not MonoBehaviours or that compare equal to null
                    // under Unity's equality, as destroyed objects do.
                    if (!(bot is MonoBehaviour mb) || mb == null) continue;
                    string state = mb is BotClown clown ? clown.clownLogicState.ToString() : mb is BotDino dino ? dino.dinoState.ToString() : "";
                    s.Append("bot    ").Append(mb.name).Append(' ').Append(Place(mb.transform.position)).Append(' ').Append(state).Append('\n');
                }
            }
            return s.ToString();
        }

        public static string Describe(GameObject o)
        {
            StringBuilder s = new StringBuilder();
            // "inactive parent" means the object is switched on itself but an ancestor is off.
            s.Append(PathOf(o.transform)).Append(o.activeInHierarchy ? " (active)" : o.activeSelf ? " (inactive parent)" : " (inactive)")
                .Append(" at ").Append(Place(o.transform.position)).Append(", tag ").Append(o.tag).Append(", layer ").Append(o.layer).Append('\n');
            foreach (Component c in o.GetComponents<Component>())
            {
                s.Append("  ").Append(c.GetType().Name).Append('\n');
                // Game scripts are MonoBehaviours from assemblies other than the engine's, and
                // they list their public fields. Engine components instead list their public
                // properties, leaving out indexers and those declared on Component or Object.
                bool script = c is MonoBehaviour && c.GetType().Assembly != typeof(Component).Assembly;
                IEnumerable<(string, object)> members = script
                    ? c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public).Select(f => (f.Name, f.GetValue(c)))
                    : c.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public)
                        .Where(p => p.DeclaringType != typeof(Component) && p.DeclaringType != typeof(UnityEngine.Object) && p.GetIndexParameters().Length == 0)
                        .Select(p => (p.Name, Safe(() => p.GetValue(c))));
                foreach ((string name, object value) in members) s.Append("    ").Append(name).Append(" = ").Append(Format(value)).Append('\n');
            }
            return s.ToString();
        }

        /// <summary>
        /// A getter that throws is printed as its exception's type. Reflection wraps that
        /// exception, so the inner one is named when there is one.
        /// </summary>
        static object Safe(Func<object> get)
        {
            try
            {
                return get();
            }
            catch (Exception e)
            {
                return "(" + (e.InnerException ?? e).GetType().Name + ")";
            }
        }

        static string Format(object value)
        {
            switch (value)
            {
                case null: return "null";
                // A destroyed Unity object compares equal to null, so it prints differently from a
                // live one, which prints its name.
                case UnityEngine.Object o: return o == null ? "null (destroyed)" : o.name;
                // Strings are matched before IEnumerable because a string is itself enumerable.
                case string str: return "\"" + str + "\"";
                // Lists show at most their first 8 elements, each formatted through this same
                // method.
                case System.Collections.IEnumerable list: return "[" + string.Join(", ", list.Cast<object>().Take(8).Select(Format)) + "]";
                default: return Convert.ToString(value, CultureInfo.InvariantCulture);
            }
        }
    }
}
