// Auto-Generated script containing serialization and restore code for UnitCapacity. Feel free to make modifications.
// Apply [ZSerializable] attribute on script to auto-regenerate code when saving from the editor.

using UnityEngine;
using System.Reflection;
 using ZSerializer; using ZSerializer.Internal;
// ReSharper disable All
namespace ZSerializer {
/// <summary>
/// Captures UnitCapacity state for a save and writes it back on load. Fields are found by name, so
/// renaming one makes GetField return null and the call throws.
/// </summary>
[System.Serializable]   public sealed class UnitCapacityZSerializer : ZSerializer.Internal.ZSerializer  {
    
	public int maxCapacity;
	public int groupID;
	public bool autoSync;
    
    public UnitCapacityZSerializer(string ZUID, string GOZUID) : base(ZUID, GOZUID) {
        // The component is looked up by its ZUID within the current group; the cast throws if that
        // entry is not a UnitCapacity.
        var goRef = (UnitCapacity) ZSerialize.idMap[ZSerialize.CurrentGroupID][ZUID];
		maxCapacity = (int) typeof(UnitCapacity)
			.GetField("maxCapacity", BindingFlags.Instance | BindingFlags.NonPublic)
			.GetValue(goRef);

		// Looked up on PersistentMonoBehaviour because reflection on a derived type does not
		// return private fields declared in a base class.
		groupID = (int) typeof(PersistentMonoBehaviour)
			.GetField("groupID", BindingFlags.Instance | BindingFlags.NonPublic)
			.GetValue(goRef);

		autoSync = (bool) typeof(PersistentMonoBehaviour)
			.GetField("autoSync", BindingFlags.Instance | BindingFlags.NonPublic)
			.GetValue(goRef);

    }
    
    public override void RestoreValues(Component component) {       
       	typeof(UnitCapacity)
			.GetField("maxCapacity", BindingFlags.Instance | BindingFlags.NonPublic)
			.SetValue(component, maxCapacity);

	typeof(PersistentMonoBehaviour)
			.GetField("groupID", BindingFlags.Instance | BindingFlags.NonPublic)
			.SetValue(component, groupID);

		typeof(PersistentMonoBehaviour)
			.GetField("autoSync", BindingFlags.Instance | BindingFlags.NonPublic)
			.SetValue(component, autoSync);
    }
}}
