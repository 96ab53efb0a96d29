// Stand-in for Unity's immediate-mode drawing (GUI) and editor gizmos (Gizmos): GUI keeps the list of
// rectangles the last OnGUI pass drew, with their tint; gizmos are editor-only, so drawing them does nothing.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class GUI
    {
        /// <summary>Each DrawTexture of the current pass: where, in GUI pixels (origin top-left), and in what colour.</summary>
        internal static readonly List<(Rect rect, Color color)> drawn = new List<(Rect rect, Color color)>();

        public static Color color { get; set; } = Color.white;

        public static void DrawTexture(Rect position, Texture image)
        {
            if (image != null) drawn.Add((position, color));
        }

        /// <summary>Called by the host before the OnGUI calls of a frame: forgets the last pass and resets the tint.</summary>
        internal static void BeginPass()
        {
            drawn.Clear();
            color = Color.white;
        }
    }

    public static class Gizmos
    {
        public static Color color { get; set; } = Color.white;

        public static void DrawSphere(Vector3 center, float radius) { }
    }
}
