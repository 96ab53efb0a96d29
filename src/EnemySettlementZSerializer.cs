/*
 * Captures an EnemySettlement component's two GameObject references and its attack threshold
 * count, along with the PersistentMonoBehaviour group ID and auto-sync flag. The constructor reads
 * them by reflection from the component registered under ZUID in the current group. RestoreValues
 * writes them, in the same order, to the component it is given.
 */
using UnityEngine;

using ZSerializer;
using ZSerializer.Attributes;
using ZSerializer.Internal;

[System.Serializable]
public sealed class EnemySettlementZSerializer : ZSerializer.Internal.ZSerializer
{
    public UnityEngine.GameObject enemy;
    public UnityEngine.GameObject spawnZone;
    public int enemyCountToAttack;
public int groupID;
public bool autoSync;
    public EnemySettlementZSerializer(string ZUID, string GOZUID) : base(ZUID, GOZUID)
        {
            // ZSerialize.CurrentGroupID decides which group's entries are searched, so it must
            // name the group that holds this ZUID.
            UnityEngine.Object componentObj = ZSerialize.idMap[ZSerialize.CurrentGroupID][ZUID];
            // enemy and spawnZone are stored as references to GameObjects, not as copies of those
            // objects.
            this.enemy = (UnityEngine.GameObject)typeof(EnemySettlement).GetField("enemy", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(componentObj);
            this.spawnZone = (UnityEngine.GameObject)typeof(EnemySettlement).GetField("spawnZone", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(componentObj);
            // enemyCountToAttack must be declared as int on EnemySettlement. The unboxing cast
            // throws for any other numeric type and does no range check.
            this.enemyCountToAttack = (int)typeof(EnemySettlement).GetField("enemyCountToAttack", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(componentObj);
            this.groupID = (int)typeof(ZSerializer.PersistentMonoBehaviour).GetField("groupID", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(componentObj);
            this.autoSync = (bool)typeof(ZSerializer.PersistentMonoBehaviour).GetField("autoSync", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(componentObj);
        }


    public override void RestoreValues(UnityEngine.Component component)
    {
        // If the component is not an EnemySettlement, SetValue throws here, before any field
        // changes.
        typeof(EnemySettlement).GetField("enemy", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(component, this.enemy);
        typeof(EnemySettlement).GetField("spawnZone", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(component, this.spawnZone);
        typeof(EnemySettlement).GetField("enemyCountToAttack", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(component, this.enemyCountToAttack);
        // The two base-class fields are found through PersistentMonoBehaviour because a private
        // base field cannot be found through the derived type.
        typeof(ZSerializer.PersistentMonoBehaviour).GetField("groupID", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(component, this.groupID);
        typeof(ZSerializer.PersistentMonoBehaviour).GetField("autoSync", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(component, this.autoSync);
    }
}
