// Stands in for Unity's engine part: UnityEngine.SceneManagement (scenes built by builders the host registers).
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal string m_Name;
        public string name => m_Name;
    }

    public class SceneManager
    {
        static readonly List<(string name, Action build)> scenes = new List<(string, Action)>();
        static Scene active;
        static string pending;
        static AsyncOperation pendingOp;
        static int pendingFrame;

        internal static void Register(string name, Action build)
        {
            scenes.RemoveAll(s => s.name == name);
            scenes.Add((name, build));
        }
        internal static void Clear() { scenes.Clear(); active = default; pending = null; pendingOp = null; }

        public static Scene GetActiveScene() => active;

        /// <summary>Carried out at the end of the current frame (FrameDriver step 8).</summary>
        public static void LoadScene(string sceneName) { pending = sceneName; pendingOp = null; }
        public static void LoadScene(int sceneBuildIndex)
        {
            if (sceneBuildIndex < 0 || sceneBuildIndex >= scenes.Count) { Debug.LogError("Scene with build index " + sceneBuildIndex + " couldn't be loaded"); return; }
            LoadScene(scenes[sceneBuildIndex].name);
        }
        /// <summary>Progress reaches 0.9 on the next frame; the load is carried out once allowSceneActivation is true.</summary>
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            pending = sceneName; pendingFrame = Time.frameCount;
            return pendingOp = new AsyncOperation();
        }

        internal static void CarryOut()
        {
            if (pending == null) return;
            var op = pendingOp;
            if (op != null)
            {
                if (Time.frameCount <= pendingFrame) return;
                op.progress = 0.9f;
                if (!op.allowSceneActivation) return;
            }
            var name = pending; pending = null; pendingOp = null;
            Lifecycle.DestroyRoots(false);
            int i = scenes.FindIndex(s => s.name == name);
            active = new Scene { m_Name = name };
            // An unregistered name still loads, as an empty scene, unlike Unity, which logs an
            // error and keeps the current scene.
            if (i < 0) Debug.Log("Scene '" + name + "' has no builder (not rebuilt here): loaded empty.");
            else
                try { scenes[i].build(); } catch (Exception e) { Debug.LogException(e); }
            if (op != null) { op.progress = 1; op.isDone = true; }
        }
    }
}
