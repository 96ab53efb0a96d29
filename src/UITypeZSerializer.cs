/*
 * Captures the private uiType value of one UIType component, an eUITypes enum, plus
 * PersistentMonoBehaviour's groupID and autoSync, and writes them back to a component on restore.
 */
using UnityEngine;
using System;
using System.Reflection;
using ZSerializer;

[Serializable]
public sealed class UITypeZSerializer : ZSerializer.Internal.ZSerializer
{
	public eUITypes uiType;
	public int groupID;
	public bool autoSync;

	public UITypeZSerializer(string ZUID, string GOZUID) : base(ZUID, GOZUID)
	{
		UnityEngine.Object obj = ZSerialize.idMap[ZSerialize.CurrentGroupID][ZUID];
		// The cast unboxes the field's value to eUITypes. If uiType were declared as int or as
		// another enum, this cast would throw InvalidCastException.
		uiType = (eUITypes)typeof(UIType).GetField("uiType", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(obj);
		groupID = (int)typeof(PersistentMonoBehaviour).GetField("groupID", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(obj);
		autoSync = (bool)typeof(PersistentMonoBehaviour).GetField("autoSync", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(obj);
	}

	/// <summary>
	/// Writes the three values in the order they were read.
	/// </summary>
	public override void RestoreValues(UnityEngine.Component component)
	{
		typeof(UIType).GetField("uiType", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(component, uiType);
		typeof(PersistentMonoBehaviour).GetField("groupID", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(component, groupID);
		typeof(PersistentMonoBehaviour).GetField("autoSync", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(component, autoSync);
	}
}
