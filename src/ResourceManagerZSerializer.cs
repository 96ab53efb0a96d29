/*
 * Saves and restores the state of one ResourceManager component: two resource dictionaries, an int
 * named power, three starting amounts, and the groupID and autoSync fields declared on
 * PersistentMonoBehaviour. The constructor reads all of them by reflection from the component that
 * ZSerialize.idMap holds under the current group and ZUID. RestoreValues assigns them back to the
 * component it is given.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Reflection;
using ZSerializer;

[Serializable]
public sealed class ResourceManagerZSerializer : ZSerializer.Internal.ZSerializer
{
	/// <summary>
	/// This is kept as ZSerializer.ZDictionary keyed by ResourceManager.eResources. It is converted
	/// from the Dictionary read off the component and converted back on restore.
	/// </summary>
	public ZSerializer.ZDictionary<ResourceManager.eResources, int> resourceCount;
	public ZSerializer.ZDictionary<ResourceManager.eResources, int> totalResources;
	public int power;
	public int startingWood;
	public int startingFood;
	public int startingStone;
	public int groupID;
	public bool autoSync;

	public ResourceManagerZSerializer(string ZUID, string GOZUID) : base(ZUID, GOZUID)
	{
		UnityEngine.Object obj = ZSerialize.idMap[ZSerialize.CurrentGroupID][ZUID];
		// resourceCount and totalResources are found with GetField and no binding flags, which
		// searches only public instance and static fields, so they must stay public on
		// ResourceManager. Each value is cast to its Dictionary type before it is converted to
		// ZDictionary.
		resourceCount = (ZSerializer.ZDictionary<ResourceManager.eResources, int>)(Dictionary<ResourceManager.eResources, int>)typeof(ResourceManager).GetField("resourceCount").GetValue(obj);
		totalResources = (ZSerializer.ZDictionary<ResourceManager.eResources, int>)(Dictionary<ResourceManager.eResources, int>)typeof(ResourceManager).GetField("totalResources").GetValue(obj);
		// The remaining ResourceManager fields are non-public instance fields, so they need the
		// Instance | NonPublic flags. Without those flags GetField would return null here and the
		// GetValue call would throw.
		power = (int)typeof(ResourceManager).GetField("power", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(obj);
		startingWood = (int)typeof(ResourceManager).GetField("startingWood", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(obj);
		startingFood = (int)typeof(ResourceManager).GetField("startingFood", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(obj);
		startingStone = (int)typeof(ResourceManager).GetField("startingStone", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(obj);
		groupID = (int)typeof(PersistentMonoBehaviour).GetField("groupID", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(obj);
		autoSync = (bool)typeof(PersistentMonoBehaviour).GetField("autoSync", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(obj);
	}

	/// <summary>
	/// Writes the dictionaries back as plain Dictionaries, then writes the scalar fields.
	/// </summary>
	public override void RestoreValues(UnityEngine.Component component)
	{
		typeof(ResourceManager).GetField("resourceCount").SetValue(component, (Dictionary<ResourceManager.eResources, int>)resourceCount);
		typeof(ResourceManager).GetField("totalResources").SetValue(component, (Dictionary<ResourceManager.eResources, int>)totalResources);
		typeof(ResourceManager).GetField("power", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(component, power);
		typeof(ResourceManager).GetField("startingWood", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(component, startingWood);
		typeof(ResourceManager).GetField("startingFood", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(component, startingFood);
		typeof(ResourceManager).GetField("startingStone", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(component, startingStone);
		typeof(PersistentMonoBehaviour).GetField("groupID", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(component, groupID);
		typeof(PersistentMonoBehaviour).GetField("autoSync", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(component, autoSync);
	}
}
