/*
 * Copies three private fields of one ResourceProduction component, an amount, an interval and a
 * ResourceManager.eResources value, plus PersistentMonoBehaviour's groupID and autoSync, into this
 * serializable object, and writes them back in RestoreValues.
 */
using UnityEngine;
using System;
using System.Reflection;
using ZSerializer;

[Serializable]
public sealed class ResourceProductionZSerializer : ZSerializer.Internal.ZSerializer
{
	public int productionAmount;
	public int productionInterval;
	public ResourceManager.eResources resource;
	public int groupID;
	public bool autoSync;

	public ResourceProductionZSerializer(string ZUID, string GOZUID) : base(ZUID, GOZUID)
	{
		// The component is fetched from ZSerialize.idMap using the current group first and this
		// ZUID second. The group must therefore be set before the serializer is constructed.
		UnityEngine.Object obj = ZSerialize.idMap[ZSerialize.CurrentGroupID][ZUID];
		productionAmount = (int)typeof(ResourceProduction).GetField("productionAmount", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(obj);
		productionInterval = (int)typeof(ResourceProduction).GetField("productionInterval", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(obj);
		// resource is an enum field. Unboxing it to ResourceManager.eResources works only while
		// the field keeps exactly that enum type.
		resource = (ResourceManager.eResources)typeof(ResourceProduction).GetField("resource", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(obj);
		groupID = (int)typeof(PersistentMonoBehaviour).GetField("groupID", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(obj);
		autoSync = (bool)typeof(PersistentMonoBehaviour).GetField("autoSync", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(obj);
	}

	/// <summary>
	/// Each SetValue boxes the stored value and assigns it. If the component is not a
	/// ResourceProduction, SetValue throws.
	/// </summary>
	public override void RestoreValues(UnityEngine.Component component)
	{
		typeof(ResourceProduction).GetField("productionAmount", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(component, productionAmount);
		typeof(ResourceProduction).GetField("productionInterval", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(component, productionInterval);
		typeof(ResourceProduction).GetField("resource", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(component, resource);
		typeof(PersistentMonoBehaviour).GetField("groupID", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(component, groupID);
		typeof(PersistentMonoBehaviour).GetField("autoSync", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(component, autoSync);
	}
}
