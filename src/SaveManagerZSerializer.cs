/*
 * Saves and restores the loadingScreen GameObject reference held privately by one SaveManager
 * component, plus the groupID and autoSync fields declared on PersistentMonoBehaviour.
 */
using UnityEngine;
using System;
using System.Reflection;
using ZSerializer;

[Serializable]
public sealed class SaveManagerZSerializer : ZSerializer.Internal.ZSerializer
{
	public GameObject loadingScreen;
	public int groupID;
	public bool autoSync;

	public SaveManagerZSerializer(string ZUID, string GOZUID) : base(ZUID, GOZUID)
	{
		// The component must already be registered in ZSerialize.idMap under
		// ZSerialize.CurrentGroupID and this ZUID before the serializer is built, since every
		// field below is read from that object.
		UnityEngine.Object obj = ZSerialize.idMap[ZSerialize.CurrentGroupID][ZUID];
		loadingScreen = (GameObject)typeof(SaveManager).GetField("loadingScreen", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(obj);
		groupID = (int)typeof(PersistentMonoBehaviour).GetField("groupID", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(obj);
		autoSync = (bool)typeof(PersistentMonoBehaviour).GetField("autoSync", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(obj);
	}

	public override void RestoreValues(UnityEngine.Component component)
	{
		typeof(SaveManager).GetField("loadingScreen", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(component, loadingScreen);
		typeof(PersistentMonoBehaviour).GetField("groupID", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(component, groupID);
		typeof(PersistentMonoBehaviour).GetField("autoSync", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(component, autoSync);
	}
}
