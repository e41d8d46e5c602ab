// Stands in for Unity's rendering and physics parts (Camera, Canvas, CanvasGroup, Renderer, Collider, Physics, Screen): state only, nothing is drawn or hit.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        static readonly List<Camera> enabledOnes = new List<Camera>();
        static Camera() => FrameDriver.Resetting += enabledOnes.Clear;
        [SerializeField] float m_OrthographicSize = 5;
        public float orthographicSize { get => m_OrthographicSize; set => m_OrthographicSize = value; }
        // the first enabled camera of the scene (there are no tags here)
        public static Camera main { get { enabledOnes.RemoveAll(c => c == null); return enabledOnes.Count > 0 ? enabledOnes[0] : null; } }
        void OnEnable() { if (!enabledOnes.Contains(this)) enabledOnes.Add(this); }
        void OnDisable() { enabledOnes.Remove(this); }
        /// <summary>
        /// The position argument is ignored here, so the ray always starts at the camera and points
        /// along +z; Unity casts the ray through that screen point using the camera's projection.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 position) => new Ray(transform.position, new Vector3(0, 0, 1));
    }

    public enum RenderMode { ScreenSpaceOverlay = 0, ScreenSpaceCamera = 1, WorldSpace = 2 }

    public sealed class Canvas : Behaviour
    {
        [SerializeField] RenderMode m_RenderMode;
        [SerializeField] Camera m_Camera;
        public RenderMode renderMode { get => m_RenderMode; set => m_RenderMode = value; }
        public Camera worldCamera { get => m_Camera; set => m_Camera = value; }
    }

    public sealed class CanvasGroup : Component
    {
        [SerializeField] float m_Alpha = 1;
        [SerializeField] bool m_Interactable = true;
        [SerializeField] bool m_BlocksRaycasts = true;
        public float alpha { get => m_Alpha; set => m_Alpha = System.Math.Clamp(value, 0f, 1f); }
        public bool interactable { get => m_Interactable; set => m_Interactable = value; }
        public bool blocksRaycasts { get => m_BlocksRaycasts; set => m_BlocksRaycasts = value; }
    }

    public class Renderer : Component
    {
        [SerializeField] bool m_Enabled = true;
        public bool enabled { get => m_Enabled; set => m_Enabled = value; }
    }

    public class Collider : Component { }

    public struct Ray
    {
        public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction; }
        public Vector3 origin { get; set; }
        public Vector3 direction { get; set; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }
        public Vector3 point { get; internal set; }
        public Transform transform => collider != null ? collider.transform : null;
    }

    // there is no physics engine: rays hit nothing
    public class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance) { hitInfo = default; return false; }
    }

    public sealed class Screen
    {
        /// <summary>
        /// The size is fixed at 1280x720 in this stub, whereas Unity reports the real screen or
        /// window size.
        /// </summary>
        public static int width => 1280;
        public static int height => 720;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    public sealed class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }
}
