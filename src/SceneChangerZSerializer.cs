/*
 * Carries the private animator reference of one SceneChanger component, and
 * PersistentMonoBehaviour's groupID and autoSync, between the live component and this serializable
 * object.
 */
using UnityEngine;
using System;
using System.Reflection;
using ZSerializer;

[Serializable]
public sealed class SceneChangerZSerializer : ZSerializer.Internal.ZSerializer
{
	public Animator animator;
	public int groupID;
	public bool autoSync;

	public SceneChangerZSerializer(string ZUID, string GOZUID) : base(ZUID, GOZUID)
	{
		UnityEngine.Object obj = ZSerialize.idMap[ZSerialize.CurrentGroupID][ZUID];
		// The value is cast to Animator from the object GetValue returns. If SceneChanger has no
		// field under this name, GetField returns null and the call throws.
		animator = (Animator)typeof(SceneChanger).GetField("animator", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(obj);
		groupID = (int)typeof(PersistentMonoBehaviour).GetField("groupID", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(obj);
		autoSync = (bool)typeof(PersistentMonoBehaviour).GetField("autoSync", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(obj);
	}

	/// <summary>
	/// Fields are set in the same order the constructor read them.
	/// </summary>
	public override void RestoreValues(UnityEngine.Component component)
	{
		typeof(SceneChanger).GetField("animator", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(component, animator);
		typeof(PersistentMonoBehaviour).GetField("groupID", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(component, groupID);
		typeof(PersistentMonoBehaviour).GetField("autoSync", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(component, autoSync);
	}
}
