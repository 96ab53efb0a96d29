/*
 * Carries only the groupID and autoSync fields of PersistentMonoBehaviour for one component: the
 * constructor reads them from the instance found in ZSerialize.idMap, and RestoreValues writes
 * them back.
 */
using UnityEngine;
using System;
using System.Reflection;
using ZSerializer;

[Serializable]
public sealed class ResourceStorageZSerializer : ZSerializer.Internal.ZSerializer
{
	public int groupID;
	public bool autoSync;

	public ResourceStorageZSerializer(string ZUID, string GOZUID) : base(ZUID, GOZUID)
	{
		UnityEngine.Object obj = ZSerialize.idMap[ZSerialize.CurrentGroupID][ZUID];
		// These are looked up on PersistentMonoBehaviour rather than on a derived type, because
		// non-public reflection on a subclass skips private base fields.
		groupID = (int)typeof(PersistentMonoBehaviour).GetField("groupID", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(obj);
		autoSync = (bool)typeof(PersistentMonoBehaviour).GetField("autoSync", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(obj);
	}

	public override void RestoreValues(UnityEngine.Component component)
	{
		typeof(PersistentMonoBehaviour).GetField("groupID", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(component, groupID);
		typeof(PersistentMonoBehaviour).GetField("autoSync", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(component, autoSync);
	}
}
