/*
 * Saves a Garrison component's integer size, along with the PersistentMonoBehaviour group ID and
 * auto-sync flag, and writes them back onto a component later. Each value is read and written by
 * reflection through non-public instance field lookups.
 */
using UnityEngine;

using ZSerializer;
using ZSerializer.Attributes;
using ZSerializer.Internal;

[System.Serializable]
public sealed class GarrisonZSerializer : ZSerializer.Internal.ZSerializer
{
    public int size;
public int groupID;
public bool autoSync;
    public GarrisonZSerializer(string ZUID, string GOZUID) : base(ZUID, GOZUID)
        {
            // The component comes from ZSerialize.idMap under the current group ID and this ZUID,
            // so that group must be set first.
            UnityEngine.Object componentObj = ZSerialize.idMap[ZSerialize.CurrentGroupID][ZUID];
            // size must be declared as int on Garrison. The unboxing cast throws for any other
            // type and does not clamp negative values.
            this.size = (int)typeof(Garrison).GetField("size", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(componentObj);
            this.groupID = (int)typeof(ZSerializer.PersistentMonoBehaviour).GetField("groupID", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(componentObj);
            this.autoSync = (bool)typeof(ZSerializer.PersistentMonoBehaviour).GetField("autoSync", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(componentObj);
        }


    public override void RestoreValues(UnityEngine.Component component)
    {
        // SetValue throws ArgumentException unless the component is a Garrison. The base-class
        // fields are restored after this one.
        typeof(Garrison).GetField("size", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(component, this.size);
        typeof(ZSerializer.PersistentMonoBehaviour).GetField("groupID", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(component, this.groupID);
        typeof(ZSerializer.PersistentMonoBehaviour).GetField("autoSync", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(component, this.autoSync);
    }
}
