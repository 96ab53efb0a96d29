/*
 * Copies the private state of a Build component into public fields and writes it back onto a
 * component later. The constructor looks up the live component in ZSerialize.idMap under the
 * current group and this ZUID, then reads each field by reflection. RestoreValues sets the same
 * field names, in the same order, on the component it is given. The group ID and auto-sync flag
 * are declared on the PersistentMonoBehaviour base, so they are read and written through that
 * type.
 */
using UnityEngine;

using ZSerializer;
using ZSerializer.Attributes;
using ZSerializer.Internal;

[System.Serializable]
public sealed class BuildZSerializer : ZSerializer.Internal.ZSerializer
{
    public UnityEngine.GameObject buildTarget;
    public float buildRange;
    public int buildAmount;
    public HumanAnimation humanAnimation;
public int groupID;
public bool autoSync;
    public BuildZSerializer(string ZUID, string GOZUID) : base(ZUID, GOZUID)
        {
            // The component is not passed in; it is fetched from the map, so
            // ZSerialize.CurrentGroupID must already name the group that registered this ZUID when
            // the constructor runs.
            UnityEngine.Object componentObj = ZSerialize.idMap[ZSerialize.CurrentGroupID][ZUID];
            this.buildTarget = (UnityEngine.GameObject)typeof(Build).GetField("buildTarget", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(componentObj);
            // GetValue returns the float boxed as object, and the cast unboxes it. If Build
            // declared buildRange as a double or int, the unbox would throw InvalidCastException
            // instead of converting.
            this.buildRange = (float)typeof(Build).GetField("buildRange", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(componentObj);
            this.buildAmount = (int)typeof(Build).GetField("buildAmount", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(componentObj);
            this.humanAnimation = (HumanAnimation)typeof(Build).GetField("humanAnimation", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(componentObj);
            // The lookup goes through PersistentMonoBehaviour instead of Build because a NonPublic
            // lookup on a derived type does not return private fields declared on its base class.
            this.groupID = (int)typeof(ZSerializer.PersistentMonoBehaviour).GetField("groupID", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(componentObj);
            this.autoSync = (bool)typeof(ZSerializer.PersistentMonoBehaviour).GetField("autoSync", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(componentObj);
        }


    public override void RestoreValues(UnityEngine.Component component)
    {
        // Fields are set one by one. If a lookup returns null or the component is not a Build, the
        // call throws, and fields already set before it stay changed.
        typeof(Build).GetField("buildTarget", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(component, this.buildTarget);
        typeof(Build).GetField("buildRange", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(component, this.buildRange);
        typeof(Build).GetField("buildAmount", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(component, this.buildAmount);
        typeof(Build).GetField("humanAnimation", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(component, this.humanAnimation);
        typeof(ZSerializer.PersistentMonoBehaviour).GetField("groupID", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(component, this.groupID);
        typeof(ZSerializer.PersistentMonoBehaviour).GetField("autoSync", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(component, this.autoSync);
    }
}
