// Auto-Generated script containing serialization and restore code for UnitManager. Feel free to make modifications.
// Apply [ZSerializable] attribute on script to auto-regenerate code when saving from the editor.

using UnityEngine;
using System.Reflection;
using System.Collections.Generic;
 using ZSerializer; using ZSerializer.Internal;
// ReSharper disable All
namespace ZSerializer {
/// <summary>
/// Holds UnitManager's four lists plus the inherited groupID and autoSync, read from a live
/// component by reflection and written back by RestoreValues.
/// </summary>
[System.Serializable]   public sealed class UnitManagerZSerializer : ZSerializer.Internal.ZSerializer  {
    
	/// <summary>
	/// units and Units differ only in case and are separate fields: the first holds TrainableUnits
	/// entries, the second GameObjects.
	/// </summary>
	public System.Collections.Generic.List<UnitManager.TrainableUnits> units;
	public System.Collections.Generic.List<UnityEngine.GameObject> Units;
	public System.Collections.Generic.List<UnityEngine.GameObject> Boats;
	public System.Collections.Generic.List<UnityEngine.GameObject> Enemies;
	public int groupID;
	public bool autoSync;
    
    public UnitManagerZSerializer(string ZUID, string GOZUID) : base(ZUID, GOZUID) {
        // Finds the live UnitManager by ZUID in the current group's id map; CurrentGroupID must be
        // set to that group first.
        var goRef = (UnitManager) ZSerialize.idMap[ZSerialize.CurrentGroupID][ZUID];
		// GetValue returns the component's own list reference, not a copy, so later changes to
		// that list are seen here too.
		units = (System.Collections.Generic.List<UnitManager.TrainableUnits>) typeof(UnitManager)
			.GetField("units", BindingFlags.Instance | BindingFlags.Public)
			.GetValue(goRef);

		Units = (System.Collections.Generic.List<UnityEngine.GameObject>) typeof(UnitManager)
			.GetField("Units", BindingFlags.Instance | BindingFlags.Public)
			.GetValue(goRef);

		Boats = (System.Collections.Generic.List<UnityEngine.GameObject>) typeof(UnitManager)
			.GetField("Boats", BindingFlags.Instance | BindingFlags.Public)
			.GetValue(goRef);

		Enemies = (System.Collections.Generic.List<UnityEngine.GameObject>) typeof(UnitManager)
			.GetField("Enemies", BindingFlags.Instance | BindingFlags.Public)
			.GetValue(goRef);

		// groupID and autoSync are declared on PersistentMonoBehaviour and are non-public, so they
		// are read through that type with NonPublic flags.
		groupID = (int) typeof(PersistentMonoBehaviour)
			.GetField("groupID", BindingFlags.Instance | BindingFlags.NonPublic)
			.GetValue(goRef);

		autoSync = (bool) typeof(PersistentMonoBehaviour)
			.GetField("autoSync", BindingFlags.Instance | BindingFlags.NonPublic)
			.GetValue(goRef);

    }
    
    public override void RestoreValues(Component component) {       
       	// Assigns the stored list references straight onto the component, replacing its lists
       	// rather than merging entries; the component must be a UnitManager or SetValue throws.
       	typeof(UnitManager)
			.GetField("units", BindingFlags.Instance | BindingFlags.Public)
			.SetValue(component, units);

	typeof(UnitManager)
			.GetField("Units", BindingFlags.Instance | BindingFlags.Public)
			.SetValue(component, Units);

	typeof(UnitManager)
			.GetField("Boats", BindingFlags.Instance | BindingFlags.Public)
			.SetValue(component, Boats);

	typeof(UnitManager)
			.GetField("Enemies", BindingFlags.Instance | BindingFlags.Public)
			.SetValue(component, Enemies);

	typeof(PersistentMonoBehaviour)
			.GetField("groupID", BindingFlags.Instance | BindingFlags.NonPublic)
			.SetValue(component, groupID);

		typeof(PersistentMonoBehaviour)
			.GetField("autoSync", BindingFlags.Instance | BindingFlags.NonPublic)
			.SetValue(component, autoSync);
    }
}}
