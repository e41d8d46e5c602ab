// Stands in for Unity's engine part: Resources (views and placeholder assets read from FrameDriver.ResourcesRoot).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public sealed class Resources
    {
        static readonly Dictionary<(string, Type), Object> cache = new Dictionary<(string, Type), Object>();
        internal static void ClearCache() => cache.Clear();

        public static T Load<T>(string path) where T : Object => Load(path, typeof(T)) as T;
        public static Object Load(string path) => Load(path, typeof(Object));

        /// <summary>GameObject (or a component type, or Object): &lt;root&gt;/path.prefab; other types: any file &lt;root&gt;/path.* as a blank placeholder. Missing: null.</summary>
        public static Object Load(string path, Type systemTypeInstance)
        {
            var key = (path, systemTypeInstance);
            if (cache.TryGetValue(key, out var hit) && hit) return hit;
            var root = FrameDriver.ResourcesRoot;
            if (root == null) return null;
            var full = Path.Combine(root, path.Replace('\\', '/'));
            Object r = null;
            var t = systemTypeInstance;
            if ((t == typeof(GameObject) || t == typeof(Object) || typeof(Component).IsAssignableFrom(t)) && File.Exists(full + ".prefab"))
            {
                var go = cache.TryGetValue((path, typeof(GameObject)), out var g) && g ? (GameObject)g : ViewReader.Read(full + ".prefab", path);
                cache[(path, typeof(GameObject))] = go;
                r = t == typeof(GameObject) || t == typeof(Object) ? go : go.GetComponent(t);
            }
            else if (!typeof(Component).IsAssignableFrom(t) && t != typeof(GameObject))
            {
                var dir = Path.GetDirectoryName(full);
                var file = Directory.Exists(dir) ? Array.Find(Directory.GetFiles(dir), f => Path.GetFileNameWithoutExtension(f) == Path.GetFileName(full) && !f.EndsWith(".prefab")) : null;
                // The placeholder holds none of the file's content: a text file gives a TextAsset
                // whose bytes stay empty, unlike Unity, which loads the file's data into the
                // asset.
                if (file != null) r = Placeholder(t == typeof(Object) ? PlaceholderTypeFor(file) : t, Path.GetFileName(full));
            }
            if (r) cache[key] = r;
            return r;
        }

        public static ResourceRequest LoadAsync(string path) => LoadAsync(path, typeof(Object));
        public static ResourceRequest LoadAsync<T>(string path) where T : Object => LoadAsync(path, typeof(T));
        /// <summary>Completes at the start of the next frame.</summary>
        public static ResourceRequest LoadAsync(string path, Type type)
        {
            var req = new ResourceRequest { m_Asset = Load(path, type) };
            FrameDriver.Post(() => { req.progress = 1; req.isDone = true; });
            return req;
        }

        /// <summary>A blank asset of the type (its non-public parameterless constructor), named name.</summary>
        internal static Object Placeholder(Type t, string name)
        {
            if (t == null || t.IsAbstract) t = t == null ? null : Array.Find(t.Assembly.GetTypes(), s => t.IsAssignableFrom(s) && !s.IsAbstract);
            if (t == null) return null;
            var o = (Object)Activator.CreateInstance(t, true);
            o.name = name;
            return o;
        }

        static Type PlaceholderTypeFor(string file)
        {
            var ext = Path.GetExtension(file).ToLowerInvariant();
            string n = ext == ".png" || ext == ".jpg" ? "Texture2D" : ext == ".mp3" || ext == ".wav" || ext == ".ogg" ? "AudioClip" : null;
            return n == null ? typeof(TextAsset) : typeof(Object).Assembly.GetType("UnityEngine." + n);
        }
    }

    public class TextAsset : Object
    {
        internal byte[] m_Bytes = new byte[0];
        public byte[] bytes => m_Bytes;
        public string text => System.Text.Encoding.UTF8.GetString(m_Bytes);
    }
}
