// The host's side of the engine stand-in: what Unity's player does around the scripts. The example
// program (and the tests) use it to register scenes and assets, run frames, set the player's input
// and quit. It is not part of Unity's API.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class Host
    {
        public const float FrameTime = Runtime.FrameStep;

        public static void RegisterScene(int buildIndex, string name, Action build)
        {
            Runtime.scenes[buildIndex] = (name, build);
        }

        // Runs the builder with waking held back, then wakes the scene objects it made.
        public static void Build(Action build)
        {
            Runtime.Build(build);
        }

        // Adds an asset under a Resources path; a GameObject becomes a prefab, outside the scene.
        public static void AddResource(string path, Object asset)
        {
            Resources.Add(path, asset);
        }

        // Makes a GameObject a prefab that is not in the scene and is not under Resources.
        public static T MakePrefab<T>(T go) where T : Object
        {
            GameObject g = go as GameObject ?? (go as Component)?.gameObject;
            Runtime.MakeAsset(g);
            return go;
        }

        // Loads a scene at once, as pressing Play on it in the editor does.
        public static void LoadScene(int buildIndex)
        {
            Runtime.LoadScene(buildIndex);
        }

        public static Scene ActiveScene
        {
            get { return Runtime.activeScene; }
        }

        public static void Frame()
        {
            Runtime.Frame();
        }

        public static void Run(float seconds)
        {
            int frames = (int)Math.Ceiling(seconds / FrameTime - 1e-6);
            for (int i = 0; i < frames && !Runtime.quitRequested; i++) Runtime.Frame();
        }

        public static void PressKey(KeyCode key)
        {
            Input.pressed.Add(key);
        }

        public static void HoldKey(KeyCode key)
        {
            Input.pressed.Add(key);
            Input.held.Add(key);
        }

        public static void ReleaseKey(KeyCode key)
        {
            Input.held.Remove(key);
        }

        public static void ClickMouse(Vector3 position)
        {
            Input.mouse = position;
            Input.mouseDown = true;
        }

        public static void SetTouches(params Touch[] touches)
        {
            Input.frameTouches = touches;
        }

        public static void SetAxis(string name, float value)
        {
            Input.axes[name] = value;
        }

        public static float GetAxis(string name)
        {
            return Input.axes.TryGetValue(name, out float value) ? value : 0f;
        }

        public static bool QuitRequested
        {
            get { return Runtime.quitRequested; }
        }

        public static void Quit()
        {
            Runtime.Quit();
        }

        public static void Pause(bool paused)
        {
            Runtime.Broadcast("OnApplicationPause", paused);
        }

        // PlayerPrefs as stored, for printing.
        public static IEnumerable<KeyValuePair<string, string>> PlayerPrefsEntries
        {
            get { return PlayerPrefs.All.Select(e => new KeyValuePair<string, string>(e.Key, e.Value.ToString())); }
        }

        // Every loaded object, for printing the screen.
        public static IEnumerable<GameObject> Objects
        {
            get { return Runtime.objects.Where(o => !o.isDestroyed).ToArray(); }
        }

        // Ends everything: objects (kept ones too), assets, scenes, time and input, and reads the
        // PlayerPrefs file again; so that a test starts from nothing.
        public static void Reset()
        {
            Runtime.Reset();
            Resources.Clear();
            Runtime.scenes.Clear();
            Input.Reset();
            PlayerPrefs.Reload();
        }
    }
}
