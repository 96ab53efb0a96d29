/*
 * Snapshots one Resource component's resource value and initialResourceAmount, plus
 * PersistentMonoBehaviour's groupID and autoSync, and restores them onto a component through
 * reflection.
 */
using UnityEngine;
using System;
using System.Reflection;
using ZSerializer;

[Serializable]
public sealed class ResourceZSerializer : ZSerializer.Internal.ZSerializer
{
	public ResourceManager.eResources resource;
	public int initialResourceAmount;
	public int groupID;
	public bool autoSync;

	public ResourceZSerializer(string ZUID, string GOZUID) : base(ZUID, GOZUID)
	{
		UnityEngine.Object obj = ZSerialize.idMap[ZSerialize.CurrentGroupID][ZUID];
		// These reads use the object stored under the current group and this ZUID. The enum cast
		// and the int cast unbox, so each must match its field's declared type exactly.
		resource = (ResourceManager.eResources)typeof(Resource).GetField("resource", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(obj);
		initialResourceAmount = (int)typeof(Resource).GetField("initialResourceAmount", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(obj);
		groupID = (int)typeof(PersistentMonoBehaviour).GetField("groupID", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(obj);
		autoSync = (bool)typeof(PersistentMonoBehaviour).GetField("autoSync", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(obj);
	}

	/// <summary>
	/// Fields are written back in the same order the constructor reads them. For example, an
	/// initialResourceAmount of 200 saved earlier is boxed and assigned, so the component's field
	/// reads 200 again.
	/// </summary>
	public override void RestoreValues(UnityEngine.Component component)
	{
		typeof(Resource).GetField("resource", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(component, resource);
		typeof(Resource).GetField("initialResourceAmount", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(component, initialResourceAmount);
		typeof(PersistentMonoBehaviour).GetField("groupID", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(component, groupID);
		typeof(PersistentMonoBehaviour).GetField("autoSync", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(component, autoSync);
	}
}
