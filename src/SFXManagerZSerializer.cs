/*
 * Holds and restores the soundEffects list of one SFXManager component, together with
 * PersistentMonoBehaviour's groupID and autoSync, using reflection on non-public instance fields.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Reflection;
using ZSerializer;

[Serializable]
public sealed class SFXManagerZSerializer : ZSerializer.Internal.ZSerializer
{
	public List<AudioClip> soundEffects;
	public int groupID;
	public bool autoSync;

	public SFXManagerZSerializer(string ZUID, string GOZUID) : base(ZUID, GOZUID)
	{
		UnityEngine.Object obj = ZSerialize.idMap[ZSerialize.CurrentGroupID][ZUID];
		// The list reference returned by GetValue is stored as is, with no copy made here. Changes
		// made to that list after capture are therefore visible through this field.
		soundEffects = (List<AudioClip>)typeof(SFXManager).GetField("soundEffects", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(obj);
		groupID = (int)typeof(PersistentMonoBehaviour).GetField("groupID", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(obj);
		autoSync = (bool)typeof(PersistentMonoBehaviour).GetField("autoSync", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(obj);
	}

	/// <summary>
	/// Assigns the stored list back, replacing whatever list the component held.
	/// </summary>
	public override void RestoreValues(UnityEngine.Component component)
	{
		typeof(SFXManager).GetField("soundEffects", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(component, soundEffects);
		typeof(PersistentMonoBehaviour).GetField("groupID", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(component, groupID);
		typeof(PersistentMonoBehaviour).GetField("autoSync", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(component, autoSync);
	}
}
