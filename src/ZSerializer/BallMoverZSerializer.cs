// Auto-Generated script containing serialization and restore code for BallMover. Feel free to make modifications.
// Apply [ZSerializable] attribute on script to auto-regenerate code when saving from the editor.

using UnityEngine;
using System.Reflection;
 using ZSerializer; using ZSerializer.Internal;
// ReSharper disable All
namespace ZSerializer {
/// <summary>
/// Only the base groupID and autoSync are captured. Neither rb nor movement is saved.
/// </summary>
[System.Serializable]   public sealed class BallMoverZSerializer : ZSerializer.Internal.ZSerializer  {
    
	public int groupID;
	public bool autoSync;
    
    public BallMoverZSerializer(string ZUID, string GOZUID) : base(ZUID, GOZUID) {
        var goRef = (BallMover) ZSerialize.idMap[ZSerialize.CurrentGroupID][ZUID];
		// This is a private base-class field, so it is read through PersistentMonoBehaviour rather
		// than BallMover.
		groupID = (int) typeof(PersistentMonoBehaviour)
			.GetField("groupID", BindingFlags.Instance | BindingFlags.NonPublic)
			.GetValue(goRef);

		autoSync = (bool) typeof(PersistentMonoBehaviour)
			.GetField("autoSync", BindingFlags.Instance | BindingFlags.NonPublic)
			.GetValue(goRef);

    }
    
    /// <summary>
    /// Restores only the two base fields. The ball's position and velocity are not handled by this
    /// method.
    /// </summary>
    public override void RestoreValues(Component component) {       
       	typeof(PersistentMonoBehaviour)
			.GetField("groupID", BindingFlags.Instance | BindingFlags.NonPublic)
			.SetValue(component, groupID);

		typeof(PersistentMonoBehaviour)
			.GetField("autoSync", BindingFlags.Instance | BindingFlags.NonPublic)
			.SetValue(component, autoSync);
    }
}}
