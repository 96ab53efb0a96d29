/*
 * Holds the private references of one SettingsManager component: two AudioMixers, five screen
 * GameObjects, two TMP dropdowns, a Toggle, a Slider and a warning GameObject, plus
 * PersistentMonoBehaviour's groupID and autoSync. The constructor reads all fourteen from the
 * component that ZSerialize.idMap holds under the current group and ZUID. RestoreValues sets them
 * back, in the same order, on the component it receives.
 */
using UnityEngine;
using System;
using System.Reflection;
using ZSerializer;

[Serializable]
public sealed class SettingsManagerZSerializer : ZSerializer.Internal.ZSerializer
{
	/// <summary>
	/// Each name string passed to GetField must match the component's field name exactly, including
	/// case. sFXAudioMixer is spelled the way the component spells it.
	/// </summary>
	public UnityEngine.Audio.AudioMixer sFXAudioMixer;
	public UnityEngine.Audio.AudioMixer musicAudioMixer;
	public GameObject settingsScreen;
	public GameObject creditsScreen;
	public GameObject keybindsScreen;
	public GameObject helpScreen;
	public GameObject playScreen;
	/// <summary>
	/// resolutionDropdown and qualityDropdown are TextMeshPro TMP_Dropdown components, so this file
	/// needs the TMPro types to compile.
	/// </summary>
	public TMPro.TMP_Dropdown resolutionDropdown;
	public TMPro.TMP_Dropdown qualityDropdown;
	public UnityEngine.UI.Toggle fullScreenToggle;
	public UnityEngine.UI.Slider volumeSlider;
	public GameObject warningObject;
	public int groupID;
	public bool autoSync;

	public SettingsManagerZSerializer(string ZUID, string GOZUID) : base(ZUID, GOZUID)
	{
		// The object fetched here must be a SettingsManager. Otherwise each GetValue below throws,
		// because the field belongs to a different type.
		UnityEngine.Object obj = ZSerialize.idMap[ZSerialize.CurrentGroupID][ZUID];
		// Every cast in this block is a reference cast, so an unassigned field stores null here
		// without an exception. A field whose runtime value has a different type makes the cast
		// throw InvalidCastException.
		sFXAudioMixer = (UnityEngine.Audio.AudioMixer)typeof(SettingsManager).GetField("sFXAudioMixer", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(obj);
		musicAudioMixer = (UnityEngine.Audio.AudioMixer)typeof(SettingsManager).GetField("musicAudioMixer", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(obj);
		settingsScreen = (GameObject)typeof(SettingsManager).GetField("settingsScreen", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(obj);
		creditsScreen = (GameObject)typeof(SettingsManager).GetField("creditsScreen", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(obj);
		keybindsScreen = (GameObject)typeof(SettingsManager).GetField("keybindsScreen", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(obj);
		helpScreen = (GameObject)typeof(SettingsManager).GetField("helpScreen", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(obj);
		playScreen = (GameObject)typeof(SettingsManager).GetField("playScreen", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(obj);
		resolutionDropdown = (TMPro.TMP_Dropdown)typeof(SettingsManager).GetField("resolutionDropdown", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(obj);
		qualityDropdown = (TMPro.TMP_Dropdown)typeof(SettingsManager).GetField("qualityDropdown", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(obj);
		fullScreenToggle = (UnityEngine.UI.Toggle)typeof(SettingsManager).GetField("fullScreenToggle", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(obj);
		volumeSlider = (UnityEngine.UI.Slider)typeof(SettingsManager).GetField("volumeSlider", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(obj);
		warningObject = (GameObject)typeof(SettingsManager).GetField("warningObject", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(obj);
		// groupID and autoSync come from PersistentMonoBehaviour, because non-public reflection on
		// SettingsManager would not return private fields declared on its base class.
		groupID = (int)typeof(PersistentMonoBehaviour).GetField("groupID", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(obj);
		autoSync = (bool)typeof(PersistentMonoBehaviour).GetField("autoSync", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(obj);
	}

	/// <summary>
	/// Restores twelve SettingsManager fields and then the two base-class fields. Each value goes
	/// back exactly as stored, null included.
	/// </summary>
	public override void RestoreValues(UnityEngine.Component component)
	{
		typeof(SettingsManager).GetField("sFXAudioMixer", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(component, sFXAudioMixer);
		typeof(SettingsManager).GetField("musicAudioMixer", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(component, musicAudioMixer);
		typeof(SettingsManager).GetField("settingsScreen", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(component, settingsScreen);
		typeof(SettingsManager).GetField("creditsScreen", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(component, creditsScreen);
		typeof(SettingsManager).GetField("keybindsScreen", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(component, keybindsScreen);
		typeof(SettingsManager).GetField("helpScreen", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(component, helpScreen);
		typeof(SettingsManager).GetField("playScreen", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(component, playScreen);
		typeof(SettingsManager).GetField("resolutionDropdown", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(component, resolutionDropdown);
		typeof(SettingsManager).GetField("qualityDropdown", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(component, qualityDropdown);
		typeof(SettingsManager).GetField("fullScreenToggle", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(component, fullScreenToggle);
		typeof(SettingsManager).GetField("volumeSlider", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(component, volumeSlider);
		typeof(SettingsManager).GetField("warningObject", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(component, warningObject);
		// These two base fields are written last, after every SettingsManager field. The
		// PersistentMonoBehaviour FieldInfo works on this target only because the component is an
		// instance of that type, as the constructor's reads already required.
		typeof(PersistentMonoBehaviour).GetField("groupID", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(component, groupID);
		typeof(PersistentMonoBehaviour).GetField("autoSync", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(component, autoSync);
	}
}
