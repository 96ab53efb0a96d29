/*
 * Records an ExtraInfo component's info panel object, three TMP_Text counters, an integer ID and
 * an isUnit flag, plus the PersistentMonoBehaviour group ID and auto-sync flag. The constructor
 * reads each non-public instance field by reflection from the component registered under ZUID in
 * the current group. RestoreValues writes the stored values to a supplied component in the same
 * order. Value-type fields are unboxed on capture and boxed again on restore, so their declared
 * types must match exactly.
 */
using UnityEngine;

using ZSerializer;
using ZSerializer.Attributes;
using ZSerializer.Internal;

[System.Serializable]
public sealed class ExtraInfoZSerializer : ZSerializer.Internal.ZSerializer
{
    public UnityEngine.GameObject infoObject;
    public TMPro.TMP_Text woodCounter;
    public TMPro.TMP_Text foodCounter;
    public TMPro.TMP_Text stoneCounter;
    public int ID;
    public bool isUnit;
public int groupID;
public bool autoSync;
    public ExtraInfoZSerializer(string ZUID, string GOZUID) : base(ZUID, GOZUID)
        {
            // Whether the right component is captured depends on ZSerialize.CurrentGroupID being
            // the group that registered this ZUID.
            UnityEngine.Object componentObj = ZSerialize.idMap[ZSerialize.CurrentGroupID][ZUID];
            // infoObject is a GameObject reference, so only the link to the object is kept.
            this.infoObject = (UnityEngine.GameObject)typeof(ExtraInfo).GetField("infoObject", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(componentObj);
            // woodCounter, foodCounter and stoneCounter are TMP_Text references. What is captured
            // is the label components, not any count or text they display.
            this.woodCounter = (TMPro.TMP_Text)typeof(ExtraInfo).GetField("woodCounter", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(componentObj);
            this.foodCounter = (TMPro.TMP_Text)typeof(ExtraInfo).GetField("foodCounter", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(componentObj);
            this.stoneCounter = (TMPro.TMP_Text)typeof(ExtraInfo).GetField("stoneCounter", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(componentObj);
            // ID is unboxed to int, and the cast throws if ExtraInfo declares it with any other
            // type. The snapshot's own ID field is separate from the groupID read below.
            this.ID = (int)typeof(ExtraInfo).GetField("ID", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(componentObj);
            // isUnit is stored as captured. This code does not cross-check it against ID.
            this.isUnit = (bool)typeof(ExtraInfo).GetField("isUnit", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(componentObj);
            this.groupID = (int)typeof(ZSerializer.PersistentMonoBehaviour).GetField("groupID", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(componentObj);
            this.autoSync = (bool)typeof(ZSerializer.PersistentMonoBehaviour).GetField("autoSync", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(componentObj);
        }


    public override void RestoreValues(UnityEngine.Component component)
    {
        // A component that is not an ExtraInfo makes SetValue throw ArgumentException on this
        // first field.
        typeof(ExtraInfo).GetField("infoObject", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(component, this.infoObject);
        typeof(ExtraInfo).GetField("woodCounter", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(component, this.woodCounter);
        typeof(ExtraInfo).GetField("foodCounter", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(component, this.foodCounter);
        typeof(ExtraInfo).GetField("stoneCounter", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(component, this.stoneCounter);
        // ID and isUnit are written independently. A failure on one leaves the other, and
        // everything after it, at its current value.
        typeof(ExtraInfo).GetField("ID", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(component, this.ID);
        typeof(ExtraInfo).GetField("isUnit", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(component, this.isUnit);
        typeof(ZSerializer.PersistentMonoBehaviour).GetField("groupID", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(component, this.groupID);
        typeof(ZSerializer.PersistentMonoBehaviour).GetField("autoSync", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(component, this.autoSync);
    }
}
