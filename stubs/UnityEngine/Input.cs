// Stand-in for Unity's legacy input manager (UnityEngine.Input, KeyCode): it reads the one input
// state that the host sets between frames; "Down" and "Up" mean changed since the last frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None, Backspace, Tab, Return, Escape, Space,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow, DownArrow, RightArrow, LeftArrow, RightShift, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
    }

    public static class Input
    {
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> lastKeys = new HashSet<KeyCode>();
        internal static readonly bool[] buttons = new bool[3];
        static readonly bool[] lastButtons = new bool[3];
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static Vector3 mousePosition { get; internal set; }

        /// <summary>The axes set up in a new Unity project; their values are what the host set.</summary>
        public static float GetAxis(string axisName)
        {
            if (axes.TryGetValue(axisName, out float v)) return v;
            if (axisName is "Horizontal" or "Vertical" or "Mouse ScrollWheel" or "Mouse X" or "Mouse Y") return 0;
            throw new System.ArgumentException($"Input Axis {axisName} is not setup.");
        }

        public static bool GetMouseButton(int button) => buttons[button];
        public static bool GetMouseButtonDown(int button) => buttons[button] && !lastButtons[button];
        public static bool GetMouseButtonUp(int button) => !buttons[button] && lastButtons[button];
        public static bool GetKey(KeyCode key) => keys.Contains(key);
        public static bool GetKeyDown(KeyCode key) => keys.Contains(key) && !lastKeys.Contains(key);
        public static bool GetKeyUp(KeyCode key) => !keys.Contains(key) && lastKeys.Contains(key);
        /// <summary>Keyboard keys only, in this stand-in.</summary>
        public static bool anyKey => keys.Count > 0;
        public static bool anyKeyDown => !keys.IsSubsetOf(lastKeys);

        internal static void EndFrame()
        {
            lastKeys.Clear();
            lastKeys.UnionWith(keys);
            buttons.CopyTo(lastButtons, 0);
        }

        internal static void Clear()
        {
            keys.Clear();
            axes.Clear();
            for (int i = 0; i < 3; i++) buttons[i] = false;
            EndFrame();
            mousePosition = Vector3.zero;
        }
    }
}
