/*
 * Saves and restores one TrainingBuilding component's private units list and spawnZone GameObject,
 * together with PersistentMonoBehaviour's groupID and autoSync, by reading and writing the fields
 * through reflection.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Reflection;
using ZSerializer;

[Serializable]
public sealed class TrainingBuildingZSerializer : ZSerializer.Internal.ZSerializer
{
	public List<GameObject> units;
	public GameObject spawnZone;
	public int groupID;
	public bool autoSync;

	public TrainingBuildingZSerializer(string ZUID, string GOZUID) : base(ZUID, GOZUID)
	{
		UnityEngine.Object obj = ZSerialize.idMap[ZSerialize.CurrentGroupID][ZUID];
		// The List<GameObject> reference is taken as GetValue returns it, with no copy made here.
		// A null field stays null.
		units = (List<GameObject>)typeof(TrainingBuilding).GetField("units", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(obj);
		spawnZone = (GameObject)typeof(TrainingBuilding).GetField("spawnZone", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(obj);
		groupID = (int)typeof(PersistentMonoBehaviour).GetField("groupID", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(obj);
		autoSync = (bool)typeof(PersistentMonoBehaviour).GetField("autoSync", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(obj);
	}

	/// <summary>
	/// Sets units, spawnZone, groupID and autoSync on component, in that order. If component is not
	/// a TrainingBuilding, SetValue throws.
	/// </summary>
	public override void RestoreValues(UnityEngine.Component component)
	{
		typeof(TrainingBuilding).GetField("units", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(component, units);
		typeof(TrainingBuilding).GetField("spawnZone", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(component, spawnZone);
		typeof(PersistentMonoBehaviour).GetField("groupID", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(component, groupID);
		typeof(PersistentMonoBehaviour).GetField("autoSync", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(component, autoSync);
	}
}
