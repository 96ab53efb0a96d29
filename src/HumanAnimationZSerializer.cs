/*
 * Captures a HumanAnimation component's Animator reference and its timeTillDamage float, plus the
 * PersistentMonoBehaviour group ID and auto-sync flag, and restores them later. The animator field
 * is found with the public-only lookup, and timeTillDamage with a non-public one, so each binding
 * must match the field's declared access.
 */
using UnityEngine;

using ZSerializer;
using ZSerializer.Attributes;
using ZSerializer.Internal;

[System.Serializable]
public sealed class HumanAnimationZSerializer : ZSerializer.Internal.ZSerializer
{
    public UnityEngine.Animator animator;
    public float timeTillDamage;
public int groupID;
public bool autoSync;
    public HumanAnimationZSerializer(string ZUID, string GOZUID) : base(ZUID, GOZUID)
        {
            // The component is fetched from the current group's map by ZUID, so CurrentGroupID
            // must already name its group.
            UnityEngine.Object componentObj = ZSerialize.idMap[ZSerialize.CurrentGroupID][ZUID];
            // The plain GetField overload finds only public members. If animator became private,
            // it would return null and GetValue would throw.
            this.animator = (UnityEngine.Animator)typeof(HumanAnimation).GetField("animator").GetValue(componentObj);
            // timeTillDamage must be a non-public instance float. Either a public declaration or a
            // non-float type breaks this line.
            this.timeTillDamage = (float)typeof(HumanAnimation).GetField("timeTillDamage", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(componentObj);
            this.groupID = (int)typeof(ZSerializer.PersistentMonoBehaviour).GetField("groupID", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(componentObj);
            this.autoSync = (bool)typeof(ZSerializer.PersistentMonoBehaviour).GetField("autoSync", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(componentObj);
        }


    public override void RestoreValues(UnityEngine.Component component)
    {
        // The Animator reference is restored as captured, not its playback state, and the
        // component must be a HumanAnimation.
        typeof(HumanAnimation).GetField("animator").SetValue(component, this.animator);
        typeof(HumanAnimation).GetField("timeTillDamage", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(component, this.timeTillDamage);
        typeof(ZSerializer.PersistentMonoBehaviour).GetField("groupID", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(component, this.groupID);
        typeof(ZSerializer.PersistentMonoBehaviour).GetField("autoSync", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(component, this.autoSync);
    }
}
