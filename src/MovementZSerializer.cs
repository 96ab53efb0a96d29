/*
 * Stores a Movement component's NavMeshAgent, current target GameObject and HumanAnimation
 * reference, along with the PersistentMonoBehaviour group ID and auto-sync flag, and assigns them
 * back later. agent is a public field found with the default lookup, while target and
 * humanAnimation are private and need NonPublic and Instance. Both methods handle the fields in
 * the same order.
 */
using UnityEngine;

using ZSerializer;
using ZSerializer.Attributes;
using ZSerializer.Internal;

[System.Serializable]
public sealed class MovementZSerializer : ZSerializer.Internal.ZSerializer
{
    public UnityEngine.AI.NavMeshAgent agent;
    public UnityEngine.GameObject target;
    public HumanAnimation humanAnimation;
public int groupID;
public bool autoSync;
    public MovementZSerializer(string ZUID, string GOZUID) : base(ZUID, GOZUID)
        {
            // CurrentGroupID must point at the group that registered this ZUID, because the
            // component is taken from that group's map.
            UnityEngine.Object componentObj = ZSerialize.idMap[ZSerialize.CurrentGroupID][ZUID];
            // The default GetField finds agent only while it stays public. The cast keeps the
            // reference to the NavMeshAgent component, not its path or speed.
            this.agent = (UnityEngine.AI.NavMeshAgent)typeof(Movement).GetField("agent").GetValue(componentObj);
            // target may be null when nothing is targeted. A null reference casts and restores
            // without error.
            this.target = (UnityEngine.GameObject)typeof(Movement).GetField("target", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(componentObj);
            this.humanAnimation = (HumanAnimation)typeof(Movement).GetField("humanAnimation", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(componentObj);
            this.groupID = (int)typeof(ZSerializer.PersistentMonoBehaviour).GetField("groupID", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(componentObj);
            this.autoSync = (bool)typeof(ZSerializer.PersistentMonoBehaviour).GetField("autoSync", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(componentObj);
        }


    public override void RestoreValues(UnityEngine.Component component)
    {
        // If the component is not a Movement, SetValue throws ArgumentException before any field
        // is written.
        typeof(Movement).GetField("agent").SetValue(component, this.agent);
        typeof(Movement).GetField("target", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(component, this.target);
        typeof(Movement).GetField("humanAnimation", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(component, this.humanAnimation);
        // The base-class fields need PersistentMonoBehaviour as the lookup type, because they are
        // private to that class.
        typeof(ZSerializer.PersistentMonoBehaviour).GetField("groupID", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(component, this.groupID);
        typeof(ZSerializer.PersistentMonoBehaviour).GetField("autoSync", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(component, this.autoSync);
    }
}
