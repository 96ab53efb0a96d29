// Auto-Generated script containing serialization and restore code for Pin. Feel free to make modifications.
// Apply [ZSerializable] attribute on script to auto-regenerate code when saving from the editor.

using UnityEngine;
using System.Reflection;
 using ZSerializer; using ZSerializer.Internal;
// ReSharper disable All
namespace ZSerializer {
/// <summary>
/// Saves the pin's hit count, so a reload restores its score.
/// </summary>
[System.Serializable]   public sealed class PinZSerializer : ZSerializer.Internal.ZSerializer  {
    
	public int hits;
	public int groupID;
	public bool autoSync;
    
    public PinZSerializer(string ZUID, string GOZUID) : base(ZUID, GOZUID) {
        var goRef = (Pin) ZSerialize.idMap[ZSerialize.CurrentGroupID][ZUID];
		// "hits" is public, so BindingFlags.Public is used. Changing its visibility requires
		// changing the flags too.
		hits = (int) typeof(Pin)
			.GetField("hits", BindingFlags.Instance | BindingFlags.Public)
			.GetValue(goRef);

		groupID = (int) typeof(PersistentMonoBehaviour)
			.GetField("groupID", BindingFlags.Instance | BindingFlags.NonPublic)
			.GetValue(goRef);

		autoSync = (bool) typeof(PersistentMonoBehaviour)
			.GetField("autoSync", BindingFlags.Instance | BindingFlags.NonPublic)
			.GetValue(goRef);

    }
    
    /// <summary>
    /// The colour fade is not restored, only the counter and base settings.
    /// </summary>
    public override void RestoreValues(Component component) {       
       	typeof(Pin)
			.GetField("hits", BindingFlags.Instance | BindingFlags.Public)
			.SetValue(component, hits);

	typeof(PersistentMonoBehaviour)
			.GetField("groupID", BindingFlags.Instance | BindingFlags.NonPublic)
			.SetValue(component, groupID);

		typeof(PersistentMonoBehaviour)
			.GetField("autoSync", BindingFlags.Instance | BindingFlags.NonPublic)
			.SetValue(component, autoSync);
    }
}}
