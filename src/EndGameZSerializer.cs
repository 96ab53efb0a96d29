/*
 * Holds references to an EndGame component's screen object and its two TMP_Text labels, together
 * with the PersistentMonoBehaviour group ID and auto-sync flag. The constructor reads them by
 * reflection from the component found under ZUID in the current group. RestoreValues assigns them
 * back to a supplied component in the same order.
 */
using UnityEngine;

using ZSerializer;
using ZSerializer.Attributes;
using ZSerializer.Internal;

[System.Serializable]
public sealed class EndGameZSerializer : ZSerializer.Internal.ZSerializer
{
    public UnityEngine.GameObject endGameScreen;
    public TMPro.TMP_Text titleText;
    public TMPro.TMP_Text descriptionText;
public int groupID;
public bool autoSync;
    public EndGameZSerializer(string ZUID, string GOZUID) : base(ZUID, GOZUID)
        {
            // ZSerialize.CurrentGroupID selects which group's map is searched for ZUID, so it must
            // be set to the owning group first.
            UnityEngine.Object componentObj = ZSerialize.idMap[ZSerialize.CurrentGroupID][ZUID];
            // endGameScreen is a GameObject reference. Only the reference is captured, not the
            // object's active state or children.
            this.endGameScreen = (UnityEngine.GameObject)typeof(EndGame).GetField("endGameScreen", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(componentObj);
            // titleText and descriptionText are TMP_Text references, so the snapshot points at the
            // label components, not their text strings.
            this.titleText = (TMPro.TMP_Text)typeof(EndGame).GetField("titleText", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(componentObj);
            this.descriptionText = (TMPro.TMP_Text)typeof(EndGame).GetField("descriptionText", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(componentObj);
            this.groupID = (int)typeof(ZSerializer.PersistentMonoBehaviour).GetField("groupID", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(componentObj);
            this.autoSync = (bool)typeof(ZSerializer.PersistentMonoBehaviour).GetField("autoSync", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(componentObj);
        }


    public override void RestoreValues(UnityEngine.Component component)
    {
        // The target component must be an EndGame. Any other component type makes SetValue throw
        // ArgumentException on this line.
        typeof(EndGame).GetField("endGameScreen", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(component, this.endGameScreen);
        typeof(EndGame).GetField("titleText", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(component, this.titleText);
        typeof(EndGame).GetField("descriptionText", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(component, this.descriptionText);
        // groupID and autoSync are private fields of the base class, so the base type is needed to
        // find them.
        typeof(ZSerializer.PersistentMonoBehaviour).GetField("groupID", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(component, this.groupID);
        typeof(ZSerializer.PersistentMonoBehaviour).GetField("autoSync", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(component, this.autoSync);
    }
}
