// Auto-Generated script containing serialization and restore code for Anchor. Feel free to make modifications.
// Apply [ZSerializable] attribute on script to auto-regenerate code when saving from the editor.

using UnityEngine;
using System.Reflection;
 using ZSerializer; using ZSerializer.Internal;
// ReSharper disable All
namespace ZSerializer {
/// <summary>
/// Holds one Anchor's nodeTransform and position plus the inherited groupID and autoSync, copied by
/// reflection so non-public fields can be read and written.
/// </summary>
[System.Serializable]   public sealed class AnchorZSerializer : ZSerializer.Internal.ZSerializer  {
    
	public UnityEngine.Transform nodeTransform;
	public UnityEngine.Vector3 position;
	public int groupID;
	public bool autoSync;
    
    public AnchorZSerializer(string ZUID, string GOZUID) : base(ZUID, GOZUID) {
        // Finds the live Anchor by ZUID inside the current group's id map, so
        // ZSerialize.CurrentGroupID must already name the group holding it.
        var goRef = (Anchor) ZSerialize.idMap[ZSerialize.CurrentGroupID][ZUID];
		nodeTransform = (UnityEngine.Transform) typeof(Anchor)
			.GetField("nodeTransform", BindingFlags.Instance | BindingFlags.Public)
			.GetValue(goRef);

		// position is non-public, so it needs NonPublic flags; with Public only, GetField returns
		// null and GetValue throws.
		position = (UnityEngine.Vector3) typeof(Anchor)
			.GetField("position", BindingFlags.Instance | BindingFlags.NonPublic)
			.GetValue(goRef);

		groupID = (int) typeof(PersistentMonoBehaviour)
			.GetField("groupID", BindingFlags.Instance | BindingFlags.NonPublic)
			.GetValue(goRef);

		autoSync = (bool) typeof(PersistentMonoBehaviour)
			.GetField("autoSync", BindingFlags.Instance | BindingFlags.NonPublic)
			.GetValue(goRef);

    }
    
    /// <summary>
    /// Writes the snapshot back in the same field order; the component must be an Anchor or
    /// SetValue throws.
    /// </summary>
    public override void RestoreValues(Component component) {       
       	typeof(Anchor)
			.GetField("nodeTransform", BindingFlags.Instance | BindingFlags.Public)
			.SetValue(component, nodeTransform);

	typeof(Anchor)
			.GetField("position", BindingFlags.Instance | BindingFlags.NonPublic)
			.SetValue(component, position);

	typeof(PersistentMonoBehaviour)
			.GetField("groupID", BindingFlags.Instance | BindingFlags.NonPublic)
			.SetValue(component, groupID);

		typeof(PersistentMonoBehaviour)
			.GetField("autoSync", BindingFlags.Instance | BindingFlags.NonPublic)
			.SetValue(component, autoSync);
    }
}}
