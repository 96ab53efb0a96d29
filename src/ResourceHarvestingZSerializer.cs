/*
 * Snapshots the private state of one ResourceHarvesting component into public fields of a
 * serializable object and writes that state back on restore. The constructor finds the live
 * component in ZSerialize.idMap, keyed first by ZSerialize.CurrentGroupID and then by ZUID, and
 * reads each field with reflection. RestoreValues sets the same nine fields, in the same order, on
 * the component it receives.
 */
using UnityEngine;
using System;
using System.Reflection;
using ZSerializer;

[Serializable]
public sealed class ResourceHarvestingZSerializer : ZSerializer.Internal.ZSerializer
{
	public GameObject harvestPoint;
	public float harvestRange;
	public float depositRange;
	public int harvestAmount;
	public int maxResources;
	public int resourcesInInventory;
	public float resourceHarvestingInterval;
	public int groupID;
	public bool autoSync;

	/// <summary>
	/// ZUID and GOZUID go to the base constructor unchanged. ZSerialize.CurrentGroupID must already
	/// select the group whose map holds this ZUID, because the lookup below has no fallback.
	/// </summary>
	public ResourceHarvestingZSerializer(string ZUID, string GOZUID) : base(ZUID, GOZUID)
	{
		UnityEngine.Object obj = ZSerialize.idMap[ZSerialize.CurrentGroupID][ZUID];
		// Each cast unboxes, so it must match the field's declared type exactly. If a field on
		// ResourceHarvesting is renamed, GetField returns null and construction throws; if it is
		// retyped, the cast fails and construction throws.
		harvestPoint = (GameObject)typeof(ResourceHarvesting).GetField("harvestPoint", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(obj);
		harvestRange = (float)typeof(ResourceHarvesting).GetField("harvestRange", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(obj);
		depositRange = (float)typeof(ResourceHarvesting).GetField("depositRange", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(obj);
		harvestAmount = (int)typeof(ResourceHarvesting).GetField("harvestAmount", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(obj);
		maxResources = (int)typeof(ResourceHarvesting).GetField("maxResources", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(obj);
		resourcesInInventory = (int)typeof(ResourceHarvesting).GetField("resourcesInInventory", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(obj);
		resourceHarvestingInterval = (float)typeof(ResourceHarvesting).GetField("resourceHarvestingInterval", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(obj);
		// groupID and autoSync are looked up on PersistentMonoBehaviour, the type that declares
		// them. A non-public GetField on a derived type does not return private base-class fields.
		groupID = (int)typeof(PersistentMonoBehaviour).GetField("groupID", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(obj);
		autoSync = (bool)typeof(PersistentMonoBehaviour).GetField("autoSync", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(obj);
	}

	public override void RestoreValues(UnityEngine.Component component)
	{
		typeof(ResourceHarvesting).GetField("harvestPoint", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(component, harvestPoint);
		typeof(ResourceHarvesting).GetField("harvestRange", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(component, harvestRange);
		typeof(ResourceHarvesting).GetField("depositRange", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(component, depositRange);
		typeof(ResourceHarvesting).GetField("harvestAmount", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(component, harvestAmount);
		typeof(ResourceHarvesting).GetField("maxResources", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(component, maxResources);
		typeof(ResourceHarvesting).GetField("resourcesInInventory", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(component, resourcesInInventory);
		typeof(ResourceHarvesting).GetField("resourceHarvestingInterval", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(component, resourceHarvestingInterval);
		typeof(PersistentMonoBehaviour).GetField("groupID", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(component, groupID);
		typeof(PersistentMonoBehaviour).GetField("autoSync", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(component, autoSync);
	}
}
