// Auto-Generated script containing serialization and restore code for Unit. Feel free to make modifications.
// Apply [ZSerializable] attribute on script to auto-regenerate code when saving from the editor.

using UnityEngine;
using System.Reflection;
 using ZSerializer; using ZSerializer.Internal;
// ReSharper disable All
namespace ZSerializer {
/// <summary>
/// Unit captures no fields of its own, only the groupID and autoSync from PersistentMonoBehaviour.
/// </summary>
[System.Serializable]   public sealed class UnitZSerializer : ZSerializer.Internal.ZSerializer  {
    
	public int groupID;
	public bool autoSync;
    
    public UnitZSerializer(string ZUID, string GOZUID) : base(ZUID, GOZUID) {
        var goRef = (Unit) ZSerialize.idMap[ZSerialize.CurrentGroupID][ZUID];
		// Both values are private fields of the base class, so they must be read through
		// typeof(PersistentMonoBehaviour).
		groupID = (int) typeof(PersistentMonoBehaviour)
			.GetField("groupID", BindingFlags.Instance | BindingFlags.NonPublic)
			.GetValue(goRef);

		autoSync = (bool) typeof(PersistentMonoBehaviour)
			.GetField("autoSync", BindingFlags.Instance | BindingFlags.NonPublic)
			.GetValue(goRef);

    }
    
    public override void RestoreValues(Component component) {       
       	typeof(PersistentMonoBehaviour)
			.GetField("groupID", BindingFlags.Instance | BindingFlags.NonPublic)
			.SetValue(component, groupID);

		typeof(PersistentMonoBehaviour)
			.GetField("autoSync", BindingFlags.Instance | BindingFlags.NonPublic)
			.SetValue(component, autoSync);
    }
}}
