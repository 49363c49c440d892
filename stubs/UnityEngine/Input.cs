// Stand-in for the Unity engine's Input: there is no device, so the caller (the start program,
// a test) sets the state: Input.mousePosition, Input.SetMouseButton, Input.SetTouches.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Stationary = 2,
        Ended = 3,
        Canceled = 4,
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public TouchPhase phase { get; set; }
        public int tapCount { get; set; }
    }

    public static class Input
    {
        static readonly List<Touch> s_Touches = new List<Touch>();
        static readonly bool[] s_Held = new bool[3];
        static readonly bool[] s_Down = new bool[3];
        static readonly bool[] s_Up = new bool[3];

        public static Vector3 mousePosition { get; set; }

        public static int touchCount { get { return s_Touches.Count; } }
        public static Touch GetTouch(int index) { return s_Touches[index]; }

        public static bool GetMouseButton(int button) { return s_Held[button]; }
        public static bool GetMouseButtonDown(int button) { return s_Down[button]; }
        public static bool GetMouseButtonUp(int button) { return s_Up[button]; }

        // The touches on the screen from now on (none when called with nothing).
        public static void SetTouches(params Touch[] touches)
        {
            s_Touches.Clear();
            s_Touches.AddRange(touches);
        }

        // Presses or releases a mouse button (0 left, 1 right, 2 middle); GetMouseButtonDown/Up
        // report the change until the end of the next frame.
        public static void SetMouseButton(int button, bool pressed)
        {
            if (s_Held[button] == pressed) return;
            s_Held[button] = pressed;
            if (pressed) s_Down[button] = true;
            else s_Up[button] = true;
        }

        internal static void EndFrame()
        {
            for (int i = 0; i < s_Down.Length; i++)
                s_Down[i] = s_Up[i] = false;
        }
    }
}
