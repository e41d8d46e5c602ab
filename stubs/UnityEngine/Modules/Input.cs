// Stands in for Unity's input (Input, Event, EventType, KeyCode): no device; only the host's back key reaches the scripts.
namespace UnityEngine
{
    public sealed class Input
    {
        internal static int backFrame = -1;
        static Input() => FrameDriver.Resetting += () => backFrame = -1;
        public static bool GetButtonDown(string buttonName) => buttonName == "Cancel" && Time.frameCount == backFrame;
        public static bool GetKeyDown(KeyCode key) => false;
        public static bool GetMouseButtonDown(int button) => false;
        public static Vector3 mousePosition => Vector3.zero;
    }

    public enum KeyCode { None = 0, Escape = 27, P = 112 }

    public enum EventType
    {
        MouseDown = 0, MouseUp = 1, Repaint = 7, Layout = 8,
        mouseDown = 0, mouseUp = 1,
    }

    public sealed class Event
    {
        static readonly Event layout = new Event { type = EventType.Layout };
        public static Event current => layout; // no mouse here: OnGUI only ever sees layout events
        public EventType type { get; set; }
        public Vector2 mousePosition { get; set; }
    }
}
