/*
 * Snapshots one UiManager component and restores it by reflection. The captured state is its
 * uiObjects dictionary from eUITypes to GameObject, a buildingScreen GameObject, a GameObject list
 * and an eUITypes list, plus PersistentMonoBehaviour's groupID and autoSync.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Reflection;
using ZSerializer;

[Serializable]
public sealed class UiManagerZSerializer : ZSerializer.Internal.ZSerializer
{
	/// <summary>
	/// This is held as ZSerializer.ZDictionary. It is converted from the component's Dictionary on
	/// capture and converted back on restore.
	/// </summary>
	public ZSerializer.ZDictionary<eUITypes, GameObject> uiObjects;
	public GameObject buildingScreen;
	public List<GameObject> gameObjects;
	/// <summary>
	/// This field shares its name with the eUITypes enum type, so the constructor and RestoreValues
	/// refer to it as this.eUITypes.
	/// </summary>
	public List<eUITypes> eUITypes;
	public int groupID;
	public bool autoSync;

	public UiManagerZSerializer(string ZUID, string GOZUID) : base(ZUID, GOZUID)
	{
		UnityEngine.Object obj = ZSerialize.idMap[ZSerialize.CurrentGroupID][ZUID];
		// uiObjects is looked up with no binding flags, which finds only public instance or static
		// fields. The other UiManager fields need Instance | NonPublic.
		uiObjects = (ZSerializer.ZDictionary<eUITypes, GameObject>)(Dictionary<eUITypes, GameObject>)typeof(UiManager).GetField("uiObjects").GetValue(obj);
		buildingScreen = (GameObject)typeof(UiManager).GetField("buildingScreen", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(obj);
		gameObjects = (List<GameObject>)typeof(UiManager).GetField("gameObjects", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(obj);
		this.eUITypes = (List<eUITypes>)typeof(UiManager).GetField("eUITypes", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(obj);
		groupID = (int)typeof(PersistentMonoBehaviour).GetField("groupID", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(obj);
		autoSync = (bool)typeof(PersistentMonoBehaviour).GetField("autoSync", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(obj);
	}

	public override void RestoreValues(UnityEngine.Component component)
	{
		// The ZDictionary is cast back to Dictionary<eUITypes, GameObject> before assignment,
		// matching the cast used when it was read.
		typeof(UiManager).GetField("uiObjects").SetValue(component, (Dictionary<eUITypes, GameObject>)uiObjects);
		typeof(UiManager).GetField("buildingScreen", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(component, buildingScreen);
		typeof(UiManager).GetField("gameObjects", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(component, gameObjects);
		typeof(UiManager).GetField("eUITypes", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(component, this.eUITypes);
		typeof(PersistentMonoBehaviour).GetField("groupID", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(component, groupID);
		typeof(PersistentMonoBehaviour).GetField("autoSync", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(component, autoSync);
	}
}
