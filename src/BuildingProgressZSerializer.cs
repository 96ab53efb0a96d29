/*
 * Captures the state of a BuildingProgress component: its visual objects, build permission,
 * integer progress, target building and two float positioning values. The group ID and auto-sync
 * flag from PersistentMonoBehaviour are captured as well. The constructor pulls these by
 * reflection from the component registered under ZUID in the current group, and RestoreValues
 * writes them back field by field. The two methods list the fields in the same order, so a field
 * added to one should be added to the other at the matching place.
 */
using UnityEngine;

using ZSerializer;
using ZSerializer.Attributes;
using ZSerializer.Internal;

[System.Serializable]
public sealed class BuildingProgressZSerializer : ZSerializer.Internal.ZSerializer
{
    public UnityEngine.GameObject Visuals;
    public bool isAllowedToBuild;
    public int buildProgress;
    public UnityEngine.GameObject building;
    public float VisualsStartPosition;
    public float VisualsDistance;
    public UnityEngine.GameObject bpVisuals;
public int groupID;
public bool autoSync;
    public BuildingProgressZSerializer(string ZUID, string GOZUID) : base(ZUID, GOZUID)
        {
            // This lookup depends on ZSerialize.CurrentGroupID having been set to the group that
            // owns this ZUID before construction.
            UnityEngine.Object componentObj = ZSerialize.idMap[ZSerialize.CurrentGroupID][ZUID];
            // Visuals is found with the public-only overload, while the other six BuildingProgress
            // fields use NonPublic and Instance. Each lookup must match the field's declared
            // access, or GetField returns null and GetValue throws.
            this.Visuals = (UnityEngine.GameObject)typeof(BuildingProgress).GetField("Visuals").GetValue(componentObj);
            this.isAllowedToBuild = (bool)typeof(BuildingProgress).GetField("isAllowedToBuild", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(componentObj);
            // The unbox to int needs buildProgress to be declared exactly as int. A short or float
            // stored in the boxed object would make this cast throw.
            this.buildProgress = (int)typeof(BuildingProgress).GetField("buildProgress", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(componentObj);
            // building and bpVisuals are GameObject references, so the snapshot keeps references
            // to the objects themselves and not their contents.
            this.building = (UnityEngine.GameObject)typeof(BuildingProgress).GetField("building", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(componentObj);
            // VisualsStartPosition and VisualsDistance are both read as floats. They are stored as
            // captured; nothing here derives one from the other.
            this.VisualsStartPosition = (float)typeof(BuildingProgress).GetField("VisualsStartPosition", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(componentObj);
            this.VisualsDistance = (float)typeof(BuildingProgress).GetField("VisualsDistance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(componentObj);
            this.bpVisuals = (UnityEngine.GameObject)typeof(BuildingProgress).GetField("bpVisuals", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(componentObj);
            // The lookup uses the base type because Type.GetField with NonPublic on
            // BuildingProgress would not find a private field declared on PersistentMonoBehaviour.
            this.groupID = (int)typeof(ZSerializer.PersistentMonoBehaviour).GetField("groupID", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(componentObj);
            this.autoSync = (bool)typeof(ZSerializer.PersistentMonoBehaviour).GetField("autoSync", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(componentObj);
        }


    public override void RestoreValues(UnityEngine.Component component)
    {
        // Because the component is typed only as Component, a component that is not a
        // BuildingProgress makes SetValue throw ArgumentException on this first field, before
        // anything is written.
        typeof(BuildingProgress).GetField("Visuals").SetValue(component, this.Visuals);
        typeof(BuildingProgress).GetField("isAllowedToBuild", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(component, this.isAllowedToBuild);
        typeof(BuildingProgress).GetField("buildProgress", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(component, this.buildProgress);
        typeof(BuildingProgress).GetField("building", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(component, this.building);
        typeof(BuildingProgress).GetField("VisualsStartPosition", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(component, this.VisualsStartPosition);
        typeof(BuildingProgress).GetField("VisualsDistance", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(component, this.VisualsDistance);
        typeof(BuildingProgress).GetField("bpVisuals", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(component, this.bpVisuals);
        // The base-class flags are restored last. If an earlier SetValue throws, groupID and
        // autoSync keep the component's current values.
        typeof(ZSerializer.PersistentMonoBehaviour).GetField("groupID", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(component, this.groupID);
        typeof(ZSerializer.PersistentMonoBehaviour).GetField("autoSync", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(component, this.autoSync);
    }
}
