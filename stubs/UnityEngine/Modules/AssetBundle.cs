// Stands in for Unity's AssetBundle: a bundle is the fetched file; its assets are blank placeholders named as asked.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class AssetBundle : Object
    {
        static readonly List<AssetBundle> loaded = new List<AssetBundle>();
        readonly Dictionary<(string, Type), Object> assets = new Dictionary<(string, Type), Object>();
        byte[] data;

        // like Unity, a bundle whose name is already loaded gives null
        internal static AssetBundle Open(byte[] bytes, string name)
        {
            if (loaded.Exists(b => b.name == name))
            {
                Debug.LogError("The AssetBundle '" + name + "' can't be loaded because another AssetBundle with the same files is already loaded.");
                return null;
            }
            var ab = new AssetBundle { name = name, data = bytes };
            loaded.Add(ab);
            return ab;
        }

        /// <summary>
        /// Any name gives a blank asset of the asked type, made once and then reused; Unity gives
        /// null for a name the bundle does not hold.
        /// </summary>
        public T LoadAsset<T>(string name) where T : Object
        {
            if (!loaded.Contains(this)) { Debug.LogError("AssetBundle " + this.name + " was unloaded"); return null; }
            if (!assets.TryGetValue((name, typeof(T)), out var a) || a == null)
            {
                a = (T)Activator.CreateInstance(typeof(T), true);
                a.name = name;
                assets[(name, typeof(T))] = a;
            }
            return (T)a;
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
            loaded.Remove(this);
            if (unloadAllLoadedObjects) foreach (var a in assets.Values) Destroy(a);
            assets.Clear();
        }

        static AssetBundle() => FrameDriver.Resetting += loaded.Clear;
    }
}
