/*
 * Draws a screen-space selection rectangle with immediate-mode GUI and turns two mouse positions
 * into the shapes that selection needs. GetScreenRect makes a top-left-origin GUI Rect for
 * drawing. DrawScreenRect and DrawScreenRectBorder paint that Rect with one shared white texture
 * tinted through GUI.color. GetViewportBounds builds a viewport-space box used to test which
 * objects fall inside a drag.
 */
using UnityEngine;

public class DrawSelectionBox
{
    private static Texture2D _whiteTexture;
    /// <summary>
    /// Created on first use and then cached, so every fill reuses one 1x1 texture; Apply uploads
    /// the white pixel so the tint shows exactly as set.
    /// </summary>
    public static Texture2D WhiteTexture
    {
        get
        {
            if (_whiteTexture == null)
            {
                _whiteTexture = new Texture2D(1, 1);
                _whiteTexture.SetPixel(0, 0, Color.white);
                _whiteTexture.Apply();
            }

            return _whiteTexture;
        }
    }

    public static void DrawScreenRect(Rect rect, Color color)
    {
        GUI.color = color;
        GUI.DrawTexture(rect, WhiteTexture);
        // Reset so later GUI calls in the same pass are not tinted.
        GUI.color = Color.white;
    }

    /// <summary>
    /// Each edge is a strip drawn inside rect: a 100x50 rect with thickness 1 gives strips of
    /// 100x1, 1x50, 1x50 and 100x1, which overlap at the corners.
    /// </summary>
    public static void DrawScreenRectBorder(Rect rect, float thickness, Color color)
    {
        // Top
        DrawScreenRect(new Rect(rect.xMin, rect.yMin, rect.width, thickness), color);
        // Left
        DrawScreenRect(new Rect(rect.xMin, rect.yMin, thickness, rect.height), color);
        // Right
        DrawScreenRect(new Rect(rect.xMax - thickness, rect.yMin, thickness, rect.height), color);
        // Bottom
        DrawScreenRect(new Rect(rect.xMin, rect.yMax - thickness, rect.width, thickness), color);
    }

    public static Rect GetScreenRect(Vector3 screenPosition1, Vector3 screenPosition2)
    {
        // Move origin from bottom left to top left
        screenPosition1.y = Screen.height - screenPosition1.y;
        screenPosition2.y = Screen.height - screenPosition2.y;
        // Calculate corners
        var topLeft = Vector3.Min(screenPosition1, screenPosition2);
        var bottomRight = Vector3.Max(screenPosition1, screenPosition2);
        // Create Rect
        return Rect.MinMaxRect(topLeft.x, topLeft.y, bottomRight.x, bottomRight.y);
    }

    public static Bounds GetViewportBounds(Camera camera, Vector3 screenPosition1, Vector3 screenPosition2)
    {
        var viewportPosition1 = Camera.main.ScreenToViewportPoint(screenPosition1);
        var viewportPosition2 = Camera.main.ScreenToViewportPoint(screenPosition2);
        var minPosition = Vector3.Min(viewportPosition1, viewportPosition2);
        var maxPosition = Vector3.Max(viewportPosition1, viewportPosition2);
        // Viewport points carry their distance from the camera in z, so this z range makes
        // Bounds.Contains accept only points between the clip planes.
        minPosition.z = camera.nearClipPlane;
        maxPosition.z = camera.farClipPlane;

        var bounds = new Bounds();
        bounds.SetMinMax(minPosition, maxPosition);
        return bounds;
    }
}
