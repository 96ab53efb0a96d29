/*
 * Copies an AgroRange component's agroRange value and its inherited groupID and autoSync fields
 * into public serializable fields, then writes them back in RestoreValues. The constructor finds
 * the live component in ZSerialize.idMap under the current group ID and this ZUID, so that group
 * must be current and the ID registered when it runs. Every read and write uses reflection on
 * non-public instance fields named by string.
 */
using System.Reflection;
using UnityEngine;
using ZSerializer;
using ZSerializer.Internal;

[System.Serializable]
public sealed class AgroRangeZSerializer : ZSerializer.Internal.ZSerializer
{
public System.Single agroRange;
public int groupID;
public bool autoSync;

public AgroRangeZSerializer(string ZUID, string GOZUID) : base(ZUID, GOZUID)
{
var component = (AgroRange)ZSerializer.ZSerialize.idMap[ZSerializer.ZSerialize.CurrentGroupID][ZUID];
this.agroRange = (System.Single)typeof(AgroRange).GetField("agroRange", BindingFlags.NonPublic | BindingFlags.Instance).GetValue((AgroRange)component);
this.groupID = (System.Int32)typeof(PersistentMonoBehaviour).GetField("groupID", BindingFlags.NonPublic | BindingFlags.Instance).GetValue((AgroRange)component);
this.autoSync = (System.Boolean)typeof(PersistentMonoBehaviour).GetField("autoSync", BindingFlags.NonPublic | BindingFlags.Instance).GetValue((AgroRange)component);
}

/// <summary>
/// The passed component must be an AgroRange, because reflection's SetValue rejects a target of
/// another type.
/// </summary>
public override void RestoreValues(Component component)
{
typeof(AgroRange).GetField("agroRange", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(component, this.agroRange);
typeof(PersistentMonoBehaviour).GetField("groupID", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(component, this.groupID);
typeof(PersistentMonoBehaviour).GetField("autoSync", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(component, this.autoSync);
}
}
