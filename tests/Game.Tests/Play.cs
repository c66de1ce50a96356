using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Example;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    // One fresh game: new PlayerPrefs (empty, or the JSON given), the game's static state as at
    // start, the example's scenes and Resources, the given scene loaded; the player's commands as
    // the example takes them, and every log line.
    public sealed class Play
    {
        static readonly string PrefsFile = Path.Combine(Path.GetTempPath(), "game-tests-playerprefs-" + Environment.ProcessId + ".json");
        const string IntroWatched = "{\"IntroCinematicWatched\":1}";
        static Dictionary<FieldInfo, object> initialStatics;

        public readonly List<string> Log = new List<string>();
        readonly Commands commands = new Commands();

        public Play(int scene = 0, string prefs = "{}")
        {
            Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", PrefsFile);
            Host.Reset();
            // Written after the old game is torn down (its scripts may still save), then read afresh.
            File.WriteAllText(PrefsFile, prefs);
            Host.Reset();
            RestoreStatics();
            UnityEngine.Random.InitState(7);
            Application.logMessageReceived += (condition, stack, type) => Log.Add(type == LogType.Log ? condition : type + ": " + condition);
            World.Setup();
            Host.LoadScene(scene);
            Host.Frame();
        }

        // The level (1 the clown's, 2 the dinos'), its intro already watched, once the bots are out.
        public static Play Level(int scene = 1, string prefs = IntroWatched)
        {
            Play play = new Play(scene, prefs);
            play.Do("wait 5.1");
            return play;
        }

        // As a player starts: Play in the menu, then the level once the bots are out.
        public static Play FromMenu(string prefs = IntroWatched)
        {
            Play play = new Play(0, prefs);
            play.Do("click Canvas/pnlMainMenu/pnlMain/btnPlay", "wait 5.3");
            return play;
        }

        // Runs the commands, one a line, and returns what they print.
        public string Do(params string[] lines)
        {
            return string.Concat(lines.Select(commands.Run));
        }

        public string Screen
        {
            get { return Example.Screen.Show(); }
        }

        public bool Logged(string text)
        {
            return Log.Any(l => l.Contains(text));
        }

        public static GameObject Find(string pathOrName)
        {
            return Commands.FindObject(pathOrName);
        }

        // The scripts keep static state (instances, Constants, drag state); each test starts from
        // the values they had before any game code ran, with their collections emptied.
        static void RestoreStatics()
        {
            IEnumerable<FieldInfo> fields = typeof(GameManager).Assembly.GetTypes()
                .Where(t => !t.IsGenericTypeDefinition)
                .SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                .Where(f => !f.IsLiteral && !f.Name.Contains("<"));
            if (initialStatics == null) initialStatics = fields.ToDictionary(f => f, f => f.GetValue(null));
            foreach (KeyValuePair<FieldInfo, object> field in initialStatics)
            {
                if (field.Value is IList list) list.Clear();
                else if (field.Value is ICollection && field.Value.GetType().GetMethod("Clear") is MethodInfo clear) clear.Invoke(field.Value, null);
                else if (!field.Key.IsInitOnly) field.Key.SetValue(null, field.Value);
            }
            Prime31.IAP.answerPaid = false;
            // The ads stand-in's rewarded video lives as long as the process, as the plug-in's
            // does: forget the handlers earlier games subscribed.
            object video = GoogleMobileAds.Api.RewardBasedVideoAd.Instance;
            foreach (FieldInfo f in video.GetType().GetFields(BindingFlags.Instance | BindingFlags.NonPublic).Where(f => typeof(Delegate).IsAssignableFrom(f.FieldType)))
            {
                f.SetValue(video, null);
            }
        }
    }
}
