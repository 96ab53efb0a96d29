/*
 * Snapshots the four lists held by a BuildingManager, plus its group ID and auto-sync flag, and
 * restores them onto a component later. The list fields are found with the plain GetField
 * overload, which searches public members only, while the base-class flags need private lookups.
 * The constructor reads from the component registered under ZUID in the current group.
 * RestoreValues writes to whatever component it receives, in the same order.
 */
using UnityEngine;

using ZSerializer;
using ZSerializer.Attributes;
using ZSerializer.Internal;

[System.Serializable]
public sealed class BuildingManagerZSerializer : ZSerializer.Internal.ZSerializer
{
    public System.Collections.Generic.List<UnityEngine.GameObject> buildingsList;
    public System.Collections.Generic.List<UnityEngine.GameObject> settlements;
    public System.Collections.Generic.List<UnityEngine.GameObject> EnemySettlement;
    public System.Collections.Generic.List<BuildingManager.Buildings> buildings;
public int groupID;
public bool autoSync;
    public BuildingManagerZSerializer(string ZUID, string GOZUID) : base(ZUID, GOZUID)
        {
            // The constructor needs ZSerialize.CurrentGroupID to be the group that holds this
            // ZUID; otherwise the lookup targets the wrong group's entries.
            UnityEngine.Object componentObj = ZSerialize.idMap[ZSerialize.CurrentGroupID][ZUID];
            // For a reference-type field, GetValue hands back the component's own list object. The
            // cast only changes its static type and does not build a new list.
            this.buildingsList = (System.Collections.Generic.List<UnityEngine.GameObject>)typeof(BuildingManager).GetField("buildingsList").GetValue(componentObj);
            this.settlements = (System.Collections.Generic.List<UnityEngine.GameObject>)typeof(BuildingManager).GetField("settlements").GetValue(componentObj);
            this.EnemySettlement = (System.Collections.Generic.List<UnityEngine.GameObject>)typeof(BuildingManager).GetField("EnemySettlement").GetValue(componentObj);
            // The element type in the cast must be exactly the nested BuildingManager.Buildings. A
            // List of any other element type is a different runtime type, and the cast would
            // throw.
            this.buildings = (System.Collections.Generic.List<BuildingManager.Buildings>)typeof(BuildingManager).GetField("buildings").GetValue(componentObj);
            this.groupID = (int)typeof(ZSerializer.PersistentMonoBehaviour).GetField("groupID", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(componentObj);
            this.autoSync = (bool)typeof(ZSerializer.PersistentMonoBehaviour).GetField("autoSync", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(componentObj);
        }


    public override void RestoreValues(UnityEngine.Component component)
    {
        // With no binding flags, GetField searches only public members. If one of these fields is
        // made private or renamed, it returns null and SetValue throws a NullReferenceException.
        typeof(BuildingManager).GetField("buildingsList").SetValue(component, this.buildingsList);
        typeof(BuildingManager).GetField("settlements").SetValue(component, this.settlements);
        typeof(BuildingManager).GetField("EnemySettlement").SetValue(component, this.EnemySettlement);
        typeof(BuildingManager).GetField("buildings").SetValue(component, this.buildings);
        // groupID and autoSync are private to PersistentMonoBehaviour, so they need the base type
        // plus the NonPublic and Instance flags.
        typeof(ZSerializer.PersistentMonoBehaviour).GetField("groupID", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(component, this.groupID);
        typeof(ZSerializer.PersistentMonoBehaviour).GetField("autoSync", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(component, this.autoSync);
    }
}
