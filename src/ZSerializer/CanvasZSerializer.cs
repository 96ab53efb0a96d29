/*
 * Snapshots a Canvas's render, sorting and scaling settings into public fields and applies them
 * back to a Canvas on restore. The constructor resolves the live Canvas through ZSerialize.idMap
 * using the current group ID and the ZUID. It copies each property into the field of the same name
 * and then invokes an optional OnSerialize hook. RestoreValues writes the same fields back in the
 * same order and finishes with an optional OnDeserialize hook.
 */
using System;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

namespace ZSerializer
{
    /// <summary>
    /// Serializable, with public fields that each mirror the Canvas property of the same name.
    /// </summary>
    [Serializable]
    public sealed class CanvasZSerializer : Internal.ZSerializer
    {
        public RenderMode renderMode;
        public float scaleFactor;
        public float referencePixelsPerUnit;
        public bool overridePixelPerfect;
        public bool vertexColorAlwaysGammaSpace;
        public bool pixelPerfect;
        public float planeDistance;
        public bool overrideSorting;
        public int sortingOrder;
        public int targetDisplay;
        public int sortingLayerID;
        public AdditionalCanvasShaderChannels additionalShaderChannels;
        /// <summary>
        /// Both the sorting layer ID and its name are kept, and both are written back on restore;
        /// see RestoreValues for which one decides.
        /// </summary>
        public string sortingLayerName;

        public StandaloneRenderResize updateRectTransformForStandalone;
        public Camera worldCamera;
        public float normalizedSortingGridSize;
        public bool enabled;
        public HideFlags hideFlags;

        public CanvasZSerializer(string ZUID, string GOZUID) : base(ZUID, GOZUID)
        {
            // Cast with as, so a map entry of another type yields null and the next property read
            // throws.
            Canvas canvas = ZSerialize.idMap[ZSerialize.CurrentGroupID][ZUID] as Canvas;
            renderMode = canvas.renderMode;
            scaleFactor = canvas.scaleFactor;
            referencePixelsPerUnit = canvas.referencePixelsPerUnit;
            overridePixelPerfect = canvas.overridePixelPerfect;
            vertexColorAlwaysGammaSpace = canvas.vertexColorAlwaysGammaSpace;
            pixelPerfect = canvas.pixelPerfect;
            planeDistance = canvas.planeDistance;
            overrideSorting = canvas.overrideSorting;
            sortingOrder = canvas.sortingOrder;
            targetDisplay = canvas.targetDisplay;
            sortingLayerID = canvas.sortingLayerID;
            additionalShaderChannels = canvas.additionalShaderChannels;
            sortingLayerName = canvas.sortingLayerName;
            updateRectTransformForStandalone = canvas.updateRectTransformForStandalone;
            worldCamera = canvas.worldCamera;
            normalizedSortingGridSize = canvas.normalizedSortingGridSize;
            enabled = canvas.enabled;
            hideFlags = canvas.hideFlags;
            
            // Takes the first settings entry registered for exactly Canvas. When there is none, or
            // it has no OnSerialize delegate, nothing runs. The hook sees the fields already
            // filled in above.
            var uniqueSerializer = ZSerializerSettings.Instance.unityComponentDataList.FirstOrDefault(data => data.Type == typeof(Canvas));
            uniqueSerializer?.OnSerialize?.Invoke(this, canvas);
        }

        public override void RestoreValues(Component component)
        {
            // A direct cast, so a non-Canvas component throws before any value is assigned.
            Canvas canvas = (Canvas)component;
            canvas.renderMode = renderMode;
            canvas.scaleFactor = scaleFactor;
            canvas.referencePixelsPerUnit = referencePixelsPerUnit;
            canvas.overridePixelPerfect = overridePixelPerfect;
            canvas.vertexColorAlwaysGammaSpace = vertexColorAlwaysGammaSpace;
            canvas.pixelPerfect = pixelPerfect;
            canvas.planeDistance = planeDistance;
            canvas.overrideSorting = overrideSorting;
            canvas.sortingOrder = sortingOrder;
            canvas.targetDisplay = targetDisplay;
            canvas.sortingLayerID = sortingLayerID;
            canvas.additionalShaderChannels = additionalShaderChannels;
            // The name is assigned after sortingLayerID. Both properties select a sorting layer,
            // so if the two stored values disagree, the name decides.
            canvas.sortingLayerName = sortingLayerName;
            canvas.updateRectTransformForStandalone = updateRectTransformForStandalone;
            canvas.worldCamera = worldCamera;
            canvas.normalizedSortingGridSize = normalizedSortingGridSize;
            canvas.enabled = enabled;
            canvas.hideFlags = hideFlags;
            
            var uniqueSerializer = ZSerializerSettings.Instance.unityComponentDataList.FirstOrDefault(data => data.Type == typeof(Canvas));
            // Runs after all built-in values are applied, so the hook can override any of them.
            uniqueSerializer?.OnDeserialize?.Invoke(this, canvas);
        }
    }
}
