/*
 * Snapshots only the group ID and auto-sync flag that an EnemyBuilding component inherits from
 * PersistentMonoBehaviour, and restores those two values onto a component later. No
 * EnemyBuilding-specific fields are read or written.
 */
using UnityEngine;

using ZSerializer;
using ZSerializer.Attributes;
using ZSerializer.Internal;

[System.Serializable]
public sealed class EnemyBuildingZSerializer : ZSerializer.Internal.ZSerializer
{
public int groupID;
public bool autoSync;
    public EnemyBuildingZSerializer(string ZUID, string GOZUID) : base(ZUID, GOZUID)
        {
            // The component is fetched from the current group's map by ZUID. The NonPublic lookups
            // below go through the base type, where both private fields are declared.
            UnityEngine.Object componentObj = ZSerialize.idMap[ZSerialize.CurrentGroupID][ZUID];
            this.groupID = (int)typeof(ZSerializer.PersistentMonoBehaviour).GetField("groupID", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(componentObj);
            this.autoSync = (bool)typeof(ZSerializer.PersistentMonoBehaviour).GetField("autoSync", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(componentObj);
        }


    public override void RestoreValues(UnityEngine.Component component)
    {
        // SetValue checks that the component derives from PersistentMonoBehaviour and throws
        // ArgumentException if it does not.
        typeof(ZSerializer.PersistentMonoBehaviour).GetField("groupID", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(component, this.groupID);
        typeof(ZSerializer.PersistentMonoBehaviour).GetField("autoSync", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(component, this.autoSync);
    }
}
