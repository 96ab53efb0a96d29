// Auto-Generated script containing serialization and restore code for UnlockItems. Feel free to make modifications.
// Apply [ZSerializable] attribute on script to auto-regenerate code when saving from the editor.

using UnityEngine;
using System.Reflection;
using System.Collections.Generic;
 using ZSerializer; using ZSerializer.Internal;
// ReSharper disable All
namespace ZSerializer {
/// <summary>
/// Holds UnlockItems' two non-public lists plus the inherited groupID and autoSync, copied by
/// reflection to and from a live component.
/// </summary>
[System.Serializable]   public sealed class UnlockItemsZSerializer : ZSerializer.Internal.ZSerializer  {
    
	public System.Collections.Generic.List<bool> isUnlocked;
	public System.Collections.Generic.List<UnityEngine.GameObject> uiButtons;
	public int groupID;
	public bool autoSync;
    
    public UnlockItemsZSerializer(string ZUID, string GOZUID) : base(ZUID, GOZUID) {
        // Finds the live UnlockItems by ZUID in the current group's id map, which must already be
        // selected through CurrentGroupID.
        var goRef = (UnlockItems) ZSerialize.idMap[ZSerialize.CurrentGroupID][ZUID];
		// isUnlocked is non-public, so GetField needs NonPublic; with the wrong flags it returns
		// null and GetValue throws.
		isUnlocked = (System.Collections.Generic.List<bool>) typeof(UnlockItems)
			.GetField("isUnlocked", BindingFlags.Instance | BindingFlags.NonPublic)
			.GetValue(goRef);

		// The list reference itself is stored, so this snapshot and the component share one list
		// object.
		uiButtons = (System.Collections.Generic.List<UnityEngine.GameObject>) typeof(UnlockItems)
			.GetField("uiButtons", BindingFlags.Instance | BindingFlags.NonPublic)
			.GetValue(goRef);

		groupID = (int) typeof(PersistentMonoBehaviour)
			.GetField("groupID", BindingFlags.Instance | BindingFlags.NonPublic)
			.GetValue(goRef);

		autoSync = (bool) typeof(PersistentMonoBehaviour)
			.GetField("autoSync", BindingFlags.Instance | BindingFlags.NonPublic)
			.GetValue(goRef);

    }
    
    /// <summary>
    /// Sets both lists back by reference, replacing the component's lists, then restores groupID
    /// and autoSync.
    /// </summary>
    public override void RestoreValues(Component component) {       
       	typeof(UnlockItems)
			.GetField("isUnlocked", BindingFlags.Instance | BindingFlags.NonPublic)
			.SetValue(component, isUnlocked);

	typeof(UnlockItems)
			.GetField("uiButtons", BindingFlags.Instance | BindingFlags.NonPublic)
			.SetValue(component, uiButtons);

	typeof(PersistentMonoBehaviour)
			.GetField("groupID", BindingFlags.Instance | BindingFlags.NonPublic)
			.SetValue(component, groupID);

		typeof(PersistentMonoBehaviour)
			.GetField("autoSync", BindingFlags.Instance | BindingFlags.NonPublic)
			.SetValue(component, autoSync);
    }
}}
