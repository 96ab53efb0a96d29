/*
 * Copies three private references of one SelectionManager component, a GraphicRaycaster, a
 * PointerEventData and an EventSystem, plus PersistentMonoBehaviour's groupID and autoSync, into a
 * serializable object. RestoreValues writes them back to a component.
 */
using UnityEngine;
using System;
using System.Reflection;
using ZSerializer;

[Serializable]
public sealed class SelectionManagerZSerializer : ZSerializer.Internal.ZSerializer
{
	public UnityEngine.UI.GraphicRaycaster graphicRaycaster;
	/// <summary>
	/// Of the three references, only PointerEventData is not a UnityEngine.Object. The constructor
	/// stores the same instance the component held.
	/// </summary>
	public UnityEngine.EventSystems.PointerEventData pointerEventData;
	public UnityEngine.EventSystems.EventSystem eventSystem;
	public int groupID;
	public bool autoSync;

	public SelectionManagerZSerializer(string ZUID, string GOZUID) : base(ZUID, GOZUID)
	{
		// The lookup is keyed by the current group and then by ZUID, so it reads only from the map
		// of whichever group is current at construction.
		UnityEngine.Object obj = ZSerialize.idMap[ZSerialize.CurrentGroupID][ZUID];
		graphicRaycaster = (UnityEngine.UI.GraphicRaycaster)typeof(SelectionManager).GetField("graphicRaycaster", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(obj);
		pointerEventData = (UnityEngine.EventSystems.PointerEventData)typeof(SelectionManager).GetField("pointerEventData", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(obj);
		eventSystem = (UnityEngine.EventSystems.EventSystem)typeof(SelectionManager).GetField("eventSystem", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(obj);
		groupID = (int)typeof(PersistentMonoBehaviour).GetField("groupID", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(obj);
		autoSync = (bool)typeof(PersistentMonoBehaviour).GetField("autoSync", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(obj);
	}

	/// <summary>
	/// component must be a SelectionManager instance. The five SetValue calls mirror the five reads
	/// in the constructor.
	/// </summary>
	public override void RestoreValues(UnityEngine.Component component)
	{
		typeof(SelectionManager).GetField("graphicRaycaster", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(component, graphicRaycaster);
		typeof(SelectionManager).GetField("pointerEventData", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(component, pointerEventData);
		typeof(SelectionManager).GetField("eventSystem", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(component, eventSystem);
		typeof(PersistentMonoBehaviour).GetField("groupID", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(component, groupID);
		typeof(PersistentMonoBehaviour).GetField("autoSync", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(component, autoSync);
	}
}
