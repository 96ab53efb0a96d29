/*
 * Saves and restores the private selectionCircle GameObject reference of one SelectionUI
 * component, along with the groupID and autoSync fields declared on PersistentMonoBehaviour.
 */
using UnityEngine;
using System;
using System.Reflection;
using ZSerializer;

[Serializable]
public sealed class SelectionUIZSerializer : ZSerializer.Internal.ZSerializer
{
	public GameObject selectionCircle;
	public int groupID;
	public bool autoSync;

	public SelectionUIZSerializer(string ZUID, string GOZUID) : base(ZUID, GOZUID)
	{
		UnityEngine.Object obj = ZSerialize.idMap[ZSerialize.CurrentGroupID][ZUID];
		// This read uses the Instance | NonPublic flags because selectionCircle is not public on
		// SelectionUI. Without those flags GetField would return null.
		selectionCircle = (GameObject)typeof(SelectionUI).GetField("selectionCircle", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(obj);
		groupID = (int)typeof(PersistentMonoBehaviour).GetField("groupID", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(obj);
		autoSync = (bool)typeof(PersistentMonoBehaviour).GetField("autoSync", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(obj);
	}

	/// <summary>
	/// Assigns the stored reference unchanged, so a null saved here becomes null on the component.
	/// </summary>
	public override void RestoreValues(UnityEngine.Component component)
	{
		typeof(SelectionUI).GetField("selectionCircle", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(component, selectionCircle);
		typeof(PersistentMonoBehaviour).GetField("groupID", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(component, groupID);
		typeof(PersistentMonoBehaviour).GetField("autoSync", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(component, autoSync);
	}
}
