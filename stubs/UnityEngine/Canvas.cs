// Stand-in for Unity's Canvas component and its enums: nothing is rendered, the canvas only carries
// the settings that the save library reads and writes.
using System;

namespace UnityEngine
{
    public enum RenderMode { ScreenSpaceOverlay = 0, ScreenSpaceCamera = 1, WorldSpace = 2 }
    [Flags] public enum AdditionalCanvasShaderChannels { None = 0, TexCoord1 = 1, TexCoord2 = 2, TexCoord3 = 4, Normal = 8, Tangent = 16 }
    public enum StandaloneRenderResize { Enabled = 0, Disabled = 1 }

    public class Canvas : Behaviour
    {
        [field: SerializeField] public RenderMode renderMode { get; set; }
        [field: SerializeField] public float scaleFactor { get; set; } = 1;
        [field: SerializeField] public float referencePixelsPerUnit { get; set; } = 100;
        [field: SerializeField] public bool overridePixelPerfect { get; set; }
        [field: SerializeField] public bool vertexColorAlwaysGammaSpace { get; set; }
        [field: SerializeField] public bool pixelPerfect { get; set; }
        [field: SerializeField] public float planeDistance { get; set; } = 100;
        [field: SerializeField] public bool overrideSorting { get; set; }
        [field: SerializeField] public int sortingOrder { get; set; }
        [field: SerializeField] public int targetDisplay { get; set; }
        [field: SerializeField] public int sortingLayerID { get; set; }
        [field: SerializeField] public AdditionalCanvasShaderChannels additionalShaderChannels { get; set; }
        /// <summary>
        /// sortingLayerID and sortingLayerName are separate values in this stub, so setting one
        /// leaves the other as it was, unlike Unity, where both name the same sorting layer.
        /// </summary>
        [field: SerializeField] public string sortingLayerName { get; set; } = "Default";
        [field: SerializeField] public StandaloneRenderResize updateRectTransformForStandalone { get; set; }
        [field: SerializeField] public Camera worldCamera { get; set; }
        [field: SerializeField] public float normalizedSortingGridSize { get; set; } = 0.1f;
    }
}
