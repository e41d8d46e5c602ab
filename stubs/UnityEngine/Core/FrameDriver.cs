// Stands in for Unity's engine part: the player loop. Stand-in only: the host and tests drive frames through it.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public static class FrameDriver
    {
        static readonly ConcurrentQueue<Action> posted = new ConcurrentQueue<Action>();
        static string resourcesRoot;

        /// <summary>Folder that plays Unity's Resources folder (src/Resources).</summary>
        public static string ResourcesRoot { get => resourcesRoot; set { resourcesRoot = value; Resources.ClearCache(); } }
        /// <summary>What Application.persistentDataPath returns.</summary>
        public static string PersistentDataPath { get; set; } = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "unity-data");
        public static Action<string> Log { get; set; } = s => Console.Error.WriteLine(s);
        /// <summary>Called by Application.Quit.</summary>
        public static Action OnQuit { get; set; }
        /// <summary>Raised by Reset after the objects are gone, so other parts of the engine stand-in clear their static state.</summary>
        internal static event Action Resetting;

        /// <summary>Scene builders by name; build index = registration order.</summary>
        public static void RegisterScene(string name, Action build) => SceneManager.Register(name, build);

        /// <summary>Thread-safe: runs a at the start of the next Step, on the stepping thread.</summary>
        public static void Post(Action a) => posted.Enqueue(a);

        /// <summary>One frame.</summary>
        public static void Step(float deltaTime)
        {
            while (posted.TryDequeue(out var a))
                try { a(); } catch (Exception e) { Debug.LogException(e); }
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            Time.frameCount++;
            var comps = Lifecycle.liveComponents.ToArray();
            foreach (var c in comps)
                if (!c.m_Started && c.m_Awoken && c.ActiveAndEnabled) { c.m_Started = true; Messages.Call(c, c.Msgs.Start); }
            Each(comps, m => m.Update);
            Scheduler.Tick(false);
            Each(Lifecycle.liveComponents.ToArray(), m => m.LateUpdate);
            Each(Lifecycle.liveComponents.ToArray(), m => m.OnGUI);
            Scheduler.Tick(true);
            Lifecycle.FlushDestroy();
            SceneManager.CarryOut();
        }

        static void Each(Component[] comps, Func<MessageSet, System.Reflection.MethodInfo> pick)
        {
            foreach (var c in comps)
            {
                var m = pick(c.Msgs);
                if (m != null && c.m_Started && c.ActiveAndEnabled) Messages.Call(c, m);
            }
        }

        /// <summary>Destroys every object (DontDestroyOnLoad ones too), clears scenes, coroutines, invokes, posts, caches and time.</summary>
        public static void Reset()
        {
            Lifecycle.DestroyRoots(true);
            foreach (var go in Lifecycle.liveObjects.ToArray()) Lifecycle.DestroyNow(go);
            Lifecycle.liveObjects.Clear(); Lifecycle.liveComponents.Clear(); Lifecycle.pendingDestroy.Clear();
            Scheduler.Clear();
            SceneManager.Clear();
            Resources.ClearCache();
            while (posted.TryDequeue(out _)) { }
            Time.time = 0; Time.deltaTime = 0; Time.frameCount = 0;
            Resetting?.Invoke();
        }
    }
}
