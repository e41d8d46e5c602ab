// Stands in for Unity's engine part: Debug, Time, Application, RuntimePlatform and the script attributes.
using System;
using System.IO;

namespace UnityEngine
{
    public sealed class Debug
    {
        public static void Log(object message) => FrameDriver.Log?.Invoke(Str(message));
        public static void LogWarning(object message) => FrameDriver.Log?.Invoke("Warning: " + Str(message));
        public static void LogError(object message) => FrameDriver.Log?.Invoke("Error: " + Str(message));
        public static void LogException(Exception exception) => FrameDriver.Log?.Invoke("Exception: " + exception);
        public static void DrawLine(Vector3 start, Vector3 end) { }
        static string Str(object m) => m == null ? "Null" : m.ToString();
    }

    public sealed class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
        public static int frameCount { get; internal set; }
    }

    public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11, LinuxPlayer = 13, LinuxEditor = 16 }

    public sealed class Application
    {
        /// <summary>
        /// These are fixed values; Unity reports the platform the player actually runs on, not
        /// always Android and mobile.
        /// </summary>
        public static RuntimePlatform platform => RuntimePlatform.Android;
        public static bool isMobilePlatform => true;
        public static string persistentDataPath => FrameDriver.PersistentDataPath;
        /// <summary>The folder holding the Resources folder (Unity's Assets).</summary>
        public static string dataPath => FrameDriver.ResourcesRoot == null ? "" : Path.GetDirectoryName(Path.GetFullPath(FrameDriver.ResourcesRoot).TrimEnd('/', '\\')).Replace('\\', '/');
        public static string streamingAssetsPath => dataPath + "/StreamingAssets";
        public static int targetFrameRate { get; set; } = -1;
        /// <summary>
        /// This only logs the address; Unity hands it to the system, which opens it in the browser
        /// or the matching app.
        /// </summary>
        public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);
        public static void Quit()
        {
            foreach (var c in Lifecycle.liveComponents.ToArray()) if (c.m_GameObject.IsLive) Messages.Call(c, c.Msgs.OnApplicationQuit);
            FrameDriver.OnQuit?.Invoke();
        }
    }

    [AttributeUsage(AttributeTargets.All)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }
    [AttributeUsage(AttributeTargets.Field, Inherited = true, AllowMultiple = false)]
    public abstract class PropertyAttribute : Attribute { }
    public class HeaderAttribute : PropertyAttribute { public readonly string header; public HeaderAttribute(string header) { this.header = header; } }
    public class TooltipAttribute : PropertyAttribute { public readonly string tooltip; public TooltipAttribute(string tooltip) { this.tooltip = tooltip; } }
    public sealed class RangeAttribute : PropertyAttribute { public readonly float min, max; public RangeAttribute(float min, float max) { this.min = min; this.max = max; } }
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true, Inherited = true)]
    public sealed class RequireComponent : Attribute
    {
        public Type m_Type0, m_Type1;
        public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
        public RequireComponent(Type requiredComponent, Type requiredComponent2) { m_Type0 = requiredComponent; m_Type1 = requiredComponent2; }
    }
}
