// Stand-in for the Unity engine: Input, whose state the host or a test sets for the current frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        static readonly HashSet<KeyCode> KeysDown = new HashSet<KeyCode>();
        static bool _mouseDown;
        static Touch[] _touches = new Touch[0];

        public static Vector3 mousePosition { get; private set; }
        public static Touch[] touches { get { return (Touch[])_touches.Clone(); } }
        public static int touchCount { get { return _touches.Length; } }

        public static bool GetKeyDown(KeyCode key)
        {
            return KeysDown.Contains(key);
        }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && _mouseDown;
        }

        // Host hook: the key goes down this frame.
        public static void PressKey(KeyCode key)
        {
            KeysDown.Add(key);
        }

        // Host hook: moves the mouse; down presses the left button this frame.
        public static void SetMouse(Vector3 position, bool down)
        {
            mousePosition = position;
            _mouseDown = down;
        }

        // Host hook: the touches of this frame.
        public static void SetTouches(params Touch[] touches)
        {
            _touches = touches;
        }

        // Called by the frame loop at the end of each frame: presses and touches last one frame.
        public static void EndFrame()
        {
            KeysDown.Clear();
            _mouseDown = false;
            _touches = new Touch[0];
        }
    }

    public struct Touch
    {
        public int fingerId;
        public Vector2 position;
        public Vector2 deltaPosition;
        public TouchPhase phase;
    }

    public enum TouchPhase
    {
        Began,
        Moved,
        Stationary,
        Ended,
        Canceled
    }

    public enum KeyCode
    {
        Escape = 27,
        B = 98,
        N = 110
    }
}
