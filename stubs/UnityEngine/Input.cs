// Stands in for the Unity engine: Input, answered from the host's simulated pointer and keys.
namespace UnityEngine
{
    public enum KeyCode { Escape = 27 }

    public static class Input
    {
        public static bool multiTouchEnabled { get; set; } = true;
        public static Vector3 mousePosition { get { return Host.MousePosition; } }
        public static bool GetMouseButtonDown(int button) { return button == 0 && Host.mouseDown; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && Host.mouseUp; }
        public static bool GetKeyDown(KeyCode key) { return Host.keys.Contains(key); }
    }
}
