/*
 * Captures the two AudioClip lists of a MusicManager component, plus the PersistentMonoBehaviour
 * group ID and auto-sync flag, and restores them onto a component later. The lists are private
 * instance fields read and written by reflection in the same order in both methods.
 */
using UnityEngine;

using ZSerializer;
using ZSerializer.Attributes;
using ZSerializer.Internal;

[System.Serializable]
public sealed class MusicManagerZSerializer : ZSerializer.Internal.ZSerializer
{
    public System.Collections.Generic.List<UnityEngine.AudioClip> music;
    public System.Collections.Generic.List<UnityEngine.AudioClip> actionMusic;
public int groupID;
public bool autoSync;
    public MusicManagerZSerializer(string ZUID, string GOZUID) : base(ZUID, GOZUID)
        {
            // This lookup runs against ZSerialize.CurrentGroupID, which must name the group
            // holding this ZUID.
            UnityEngine.Object componentObj = ZSerialize.idMap[ZSerialize.CurrentGroupID][ZUID];
            // GetValue returns the component's own List object, and the cast requires the runtime
            // type to be exactly List of AudioClip. A field of another collection type would make
            // the cast throw.
            this.music = (System.Collections.Generic.List<UnityEngine.AudioClip>)typeof(MusicManager).GetField("music", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(componentObj);
            this.actionMusic = (System.Collections.Generic.List<UnityEngine.AudioClip>)typeof(MusicManager).GetField("actionMusic", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(componentObj);
            this.groupID = (int)typeof(ZSerializer.PersistentMonoBehaviour).GetField("groupID", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(componentObj);
            this.autoSync = (bool)typeof(ZSerializer.PersistentMonoBehaviour).GetField("autoSync", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(componentObj);
        }


    public override void RestoreValues(UnityEngine.Component component)
    {
        // SetValue assigns the stored list objects themselves. A null list stored at capture is
        // restored as null. The component must be a MusicManager.
        typeof(MusicManager).GetField("music", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(component, this.music);
        typeof(MusicManager).GetField("actionMusic", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(component, this.actionMusic);
        typeof(ZSerializer.PersistentMonoBehaviour).GetField("groupID", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(component, this.groupID);
        typeof(ZSerializer.PersistentMonoBehaviour).GetField("autoSync", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(component, this.autoSync);
    }
}
