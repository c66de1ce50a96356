// Stand-in for Unity's Resources: a registry the host fills with assets by path (prefabs,
// ScriptableObjects, clips, sprites); Load finds one, LoadAll everything under a folder.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class Resources
    {
        static readonly List<KeyValuePair<string, Object>> assets = new List<KeyValuePair<string, Object>>();

        internal static void Add(string path, Object asset)
        {
            if (asset is GameObject go) Runtime.MakeAsset(go);
            assets.Add(new KeyValuePair<string, Object>(path, asset));
        }

        internal static void Clear()
        {
            assets.Clear();
        }

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            return assets.FirstOrDefault(a => a.Key == path && systemTypeInstance.IsInstanceOfType(a.Value)).Value;
        }

        public static T Load<T>(string path) where T : Object
        {
            return (T)Load(path, typeof(T));
        }

        public static Object[] LoadAll(string path, Type systemTypeInstance)
        {
            string folder = path.TrimEnd('/');
            // Only keys under path + "/" match, so an asset's own path finds nothing, while Unity
            // returns that asset.
            return assets.Where(a => (folder.Length == 0 || a.Key.StartsWith(folder + "/")) && systemTypeInstance.IsInstanceOfType(a.Value))
                .Select(a => a.Value).ToArray();
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            return LoadAll(path, typeof(T)).Cast<T>().ToArray();
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            // Unloads nothing and is already done, unlike Unity's asynchronous unload.
            return new AsyncOperation { progressValue = 1f, done = true };
        }
    }
}
