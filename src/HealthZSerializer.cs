/*
 * Saves the integer health of a Health component, together with the PersistentMonoBehaviour group
 * ID and auto-sync flag, and restores them onto a component later. Every value goes through
 * non-public reflection lookups in matching order.
 */
using UnityEngine;

using ZSerializer;
using ZSerializer.Attributes;
using ZSerializer.Internal;

[System.Serializable]
public sealed class HealthZSerializer : ZSerializer.Internal.ZSerializer
{
    public int health;
public int groupID;
public bool autoSync;
    public HealthZSerializer(string ZUID, string GOZUID) : base(ZUID, GOZUID)
        {
            // The current group ID selects which map is searched for ZUID, so it must match the
            // group the component was registered under.
            UnityEngine.Object componentObj = ZSerialize.idMap[ZSerialize.CurrentGroupID][ZUID];
            // The captured health is unboxed as an int exactly as stored. Zero or negative values
            // pass through without any check.
            this.health = (int)typeof(Health).GetField("health", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(componentObj);
            this.groupID = (int)typeof(ZSerializer.PersistentMonoBehaviour).GetField("groupID", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(componentObj);
            this.autoSync = (bool)typeof(ZSerializer.PersistentMonoBehaviour).GetField("autoSync", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(componentObj);
        }


    public override void RestoreValues(UnityEngine.Component component)
    {
        // The component must be a Health, or SetValue throws. The restored health overwrites
        // whatever value the component holds now.
        typeof(Health).GetField("health", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(component, this.health);
        typeof(ZSerializer.PersistentMonoBehaviour).GetField("groupID", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(component, this.groupID);
        typeof(ZSerializer.PersistentMonoBehaviour).GetField("autoSync", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(component, this.autoSync);
    }
}
