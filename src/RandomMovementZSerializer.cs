/*
 * Saves a RandomMovement component's float range, plus the PersistentMonoBehaviour group ID and
 * auto-sync flag, and restores them onto a component later. All three fields are non-public and
 * are reached by reflection in the same order in both methods.
 */
using UnityEngine;

using ZSerializer;
using ZSerializer.Attributes;
using ZSerializer.Internal;

[System.Serializable]
public sealed class RandomMovementZSerializer : ZSerializer.Internal.ZSerializer
{
    public float range;
public int groupID;
public bool autoSync;
    public RandomMovementZSerializer(string ZUID, string GOZUID) : base(ZUID, GOZUID)
        {
            // The component is taken from the current group's map by ZUID, so the current group
            // must be set before construction.
            UnityEngine.Object componentObj = ZSerialize.idMap[ZSerialize.CurrentGroupID][ZUID];
            // range is unboxed as a float and kept unchanged. Zero or negative values are not
            // checked here.
            this.range = (float)typeof(RandomMovement).GetField("range", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(componentObj);
            this.groupID = (int)typeof(ZSerializer.PersistentMonoBehaviour).GetField("groupID", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(componentObj);
            this.autoSync = (bool)typeof(ZSerializer.PersistentMonoBehaviour).GetField("autoSync", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(componentObj);
        }


    public override void RestoreValues(UnityEngine.Component component)
    {
        // SetValue throws ArgumentException unless the component is a RandomMovement. The
        // base-class fields are written after range.
        typeof(RandomMovement).GetField("range", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(component, this.range);
        typeof(ZSerializer.PersistentMonoBehaviour).GetField("groupID", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(component, this.groupID);
        typeof(ZSerializer.PersistentMonoBehaviour).GetField("autoSync", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(component, this.autoSync);
    }
}
