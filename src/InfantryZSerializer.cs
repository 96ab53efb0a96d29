/*
 * Copies an Infantry component's inherited groupID and autoSync into serializable fields and
 * writes them back in RestoreValues. The constructor takes the component from ZSerialize.idMap
 * under the current group ID and the ZUID. Both fields are read and set by reflection on
 * non-public fields declared on PersistentMonoBehaviour.
 */
using System.Reflection;
using UnityEngine;
using ZSerializer;
using ZSerializer.Internal;

[System.Serializable]
public sealed class InfantryZSerializer : ZSerializer.Internal.ZSerializer
{
public int groupID;
public bool autoSync;

public InfantryZSerializer(string ZUID, string GOZUID) : base(ZUID, GOZUID)
{
var component = (Infantry)ZSerializer.ZSerialize.idMap[ZSerializer.ZSerialize.CurrentGroupID][ZUID];
this.groupID = (System.Int32)typeof(PersistentMonoBehaviour).GetField("groupID", BindingFlags.NonPublic | BindingFlags.Instance).GetValue((Infantry)component);
this.autoSync = (System.Boolean)typeof(PersistentMonoBehaviour).GetField("autoSync", BindingFlags.NonPublic | BindingFlags.Instance).GetValue((Infantry)component);
}

/// <summary>
/// The passed component must derive from PersistentMonoBehaviour, or SetValue rejects it.
/// </summary>
public override void RestoreValues(Component component)
{
typeof(PersistentMonoBehaviour).GetField("groupID", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(component, this.groupID);
typeof(PersistentMonoBehaviour).GetField("autoSync", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(component, this.autoSync);
}
}
