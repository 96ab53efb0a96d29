/*
 * Keeps the UnitManager reference held by an Enemy component, plus the PersistentMonoBehaviour
 * group ID and auto-sync flag, and puts them back on a component later. Both the constructor and
 * RestoreValues reach these private fields by reflection, in the same order.
 */
using UnityEngine;

using ZSerializer;
using ZSerializer.Attributes;
using ZSerializer.Internal;

[System.Serializable]
public sealed class EnemyZSerializer : ZSerializer.Internal.ZSerializer
{
    public UnitManager unitManager;
public int groupID;
public bool autoSync;
    public EnemyZSerializer(string ZUID, string GOZUID) : base(ZUID, GOZUID)
        {
            // The lookup uses ZSerialize.CurrentGroupID, so that group must already contain ZUID
            // when the constructor runs.
            UnityEngine.Object componentObj = ZSerialize.idMap[ZSerialize.CurrentGroupID][ZUID];
            // unitManager is a reference, so the snapshot points at the same UnitManager object
            // the Enemy used when it was captured.
            this.unitManager = (UnitManager)typeof(Enemy).GetField("unitManager", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(componentObj);
            this.groupID = (int)typeof(ZSerializer.PersistentMonoBehaviour).GetField("groupID", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(componentObj);
            this.autoSync = (bool)typeof(ZSerializer.PersistentMonoBehaviour).GetField("autoSync", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(componentObj);
        }


    public override void RestoreValues(UnityEngine.Component component)
    {
        // SetValue requires the component to be an Enemy. Any other type throws ArgumentException
        // before anything is written.
        typeof(Enemy).GetField("unitManager", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(component, this.unitManager);
        typeof(ZSerializer.PersistentMonoBehaviour).GetField("groupID", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(component, this.groupID);
        typeof(ZSerializer.PersistentMonoBehaviour).GetField("autoSync", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(component, this.autoSync);
    }
}
