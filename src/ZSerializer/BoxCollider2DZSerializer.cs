/*
 * Captures the settings of a BoxCollider2D into plain public fields and writes them back onto a
 * collider later. The constructor finds the live collider in ZSerialize.idMap under the current
 * group ID and the given ZUID. It copies each property into the field of the same name and then
 * runs an optional per-type hook. RestoreValues does the reverse on a supplied component, and a
 * matching hook runs last.
 */
using System;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

namespace ZSerializer
{
    /// <summary>
    /// Marked Serializable so the public fields below are what a serializer sees; each one mirrors
    /// the BoxCollider2D property of the same name.
    /// </summary>
    [Serializable]
    public sealed class BoxCollider2DZSerializer : Internal.ZSerializer
    {
        public Vector2 size;
        public float edgeRadius;
        public bool autoTiling;
        
        public float density;
        public bool isTrigger;
        public bool usedByEffector;
        public bool usedByComposite;
        public Vector2 offset;
        public int layerOverridePriority;
        public LayerMask excludeLayers;
        public LayerMask includeLayers;
        public LayerMask forceSendLayers;
        public LayerMask forceReceiveLayers;
        public LayerMask contactCaptureLayers;
        public LayerMask callbackLayers;
        public bool enabled;
        
        public HideFlags hideFlags;

        public BoxCollider2DZSerializer(string ZUID, string GOZUID) : base(ZUID, GOZUID)
        {
            // The map entry is cast with as, so an entry that is not a BoxCollider2D becomes null
            // and the first property read below throws.
            BoxCollider2D boxCollider2D = ZSerialize.idMap[ZSerialize.CurrentGroupID][ZUID] as BoxCollider2D;
            size = boxCollider2D.size;
            edgeRadius = boxCollider2D.edgeRadius;
            autoTiling = boxCollider2D.autoTiling;
            density = boxCollider2D.density;
            isTrigger = boxCollider2D.isTrigger;
            usedByEffector = boxCollider2D.usedByEffector;
            usedByComposite = boxCollider2D.usedByComposite;
            offset = boxCollider2D.offset;
            layerOverridePriority = boxCollider2D.layerOverridePriority;
            excludeLayers = boxCollider2D.excludeLayers;
            includeLayers = boxCollider2D.includeLayers;
            forceSendLayers = boxCollider2D.forceSendLayers;
            forceReceiveLayers = boxCollider2D.forceReceiveLayers;
            contactCaptureLayers = boxCollider2D.contactCaptureLayers;
            callbackLayers = boxCollider2D.callbackLayers;
            enabled = boxCollider2D.enabled;
            hideFlags = boxCollider2D.hideFlags;
            
            // Takes the first settings entry whose Type is exactly BoxCollider2D. With no match,
            // or no OnSerialize handler, the null-conditional calls skip the hook. Running it
            // after the copies lets the hook read or adjust the captured fields.
            var uniqueSerializer = ZSerializerSettings.Instance.unityComponentDataList.FirstOrDefault(data => data.Type == typeof(BoxCollider2D));
            uniqueSerializer?.OnSerialize?.Invoke(this, boxCollider2D);
        }

        public override void RestoreValues(Component component)
        {
            // A direct cast, so passing any other component type throws InvalidCastException
            // before any value is written.
            BoxCollider2D boxCollider2D = (BoxCollider2D)component;
            boxCollider2D.size = size;
            boxCollider2D.edgeRadius = edgeRadius;
            boxCollider2D.autoTiling = autoTiling;
            boxCollider2D.density = density;
            boxCollider2D.isTrigger = isTrigger;
            boxCollider2D.usedByEffector = usedByEffector;
            boxCollider2D.usedByComposite = usedByComposite;
            boxCollider2D.offset = offset;
            boxCollider2D.layerOverridePriority = layerOverridePriority;
            boxCollider2D.excludeLayers = excludeLayers;
            boxCollider2D.includeLayers = includeLayers;
            boxCollider2D.forceSendLayers = forceSendLayers;
            boxCollider2D.forceReceiveLayers = forceReceiveLayers;
            boxCollider2D.contactCaptureLayers = contactCaptureLayers;
            boxCollider2D.callbackLayers = callbackLayers;
            boxCollider2D.enabled = enabled;
            boxCollider2D.hideFlags = hideFlags;
            
            // Same lookup as in the constructor. OnDeserialize runs after every stored value has
            // been applied, so anything it sets overrides them.
            var uniqueSerializer = ZSerializerSettings.Instance.unityComponentDataList.FirstOrDefault(data => data.Type == typeof(BoxCollider2D));
            uniqueSerializer?.OnDeserialize?.Invoke(this, boxCollider2D);
        }
    }
}
