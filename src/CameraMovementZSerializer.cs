/*
 * Saves and restores a CameraMovement component's tuning values: four speeds, the camera reference
 * and the minimum and maximum bounds on the X and Z axes. The group ID and auto-sync flag from
 * PersistentMonoBehaviour are included. All CameraMovement fields are reached as non-public
 * instance fields through reflection. The constructor reads them from the component registered
 * under ZUID in the current group, and RestoreValues sets them on a supplied component in the same
 * order. Values pass through unchanged; nothing here validates or clamps them.
 */
using UnityEngine;

using ZSerializer;
using ZSerializer.Attributes;
using ZSerializer.Internal;

[System.Serializable]
public sealed class CameraMovementZSerializer : ZSerializer.Internal.ZSerializer
{
    public float scrollSpeed;
    public float dragSpeed;
    public float rotationSpeed;
    public float cameraMoveSpeed;
    public UnityEngine.Camera mainCamera;
    public float minZposition;
    public float maxZposition;
    public float minXposition;
    public float maxXposition;
public int groupID;
public bool autoSync;
    public CameraMovementZSerializer(string ZUID, string GOZUID) : base(ZUID, GOZUID)
        {
            // Which component gets captured depends on ZSerialize.CurrentGroupID at construction
            // time, so that group ID must match the group this ZUID was registered in.
            UnityEngine.Object componentObj = ZSerialize.idMap[ZSerialize.CurrentGroupID][ZUID];
            // scrollSpeed, dragSpeed, rotationSpeed and cameraMoveSpeed each come back as a boxed
            // float that the cast unboxes. The field type on CameraMovement must be exactly float
            // for the cast to succeed.
            this.scrollSpeed = (float)typeof(CameraMovement).GetField("scrollSpeed", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(componentObj);
            this.dragSpeed = (float)typeof(CameraMovement).GetField("dragSpeed", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(componentObj);
            this.rotationSpeed = (float)typeof(CameraMovement).GetField("rotationSpeed", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(componentObj);
            this.cameraMoveSpeed = (float)typeof(CameraMovement).GetField("cameraMoveSpeed", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(componentObj);
            // mainCamera is a Camera component reference. Restoring it sets the same reference
            // that was captured, which is whatever the field pointed at when this snapshot was
            // built.
            this.mainCamera = (UnityEngine.Camera)typeof(CameraMovement).GetField("mainCamera", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(componentObj);
            // The four bounds are captured independently, and no step checks that a minimum is
            // below its maximum. For example, a captured minZposition of 10 and maxZposition of 5
            // are restored as 10 and 5.
            this.minZposition = (float)typeof(CameraMovement).GetField("minZposition", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(componentObj);
            this.maxZposition = (float)typeof(CameraMovement).GetField("maxZposition", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(componentObj);
            this.minXposition = (float)typeof(CameraMovement).GetField("minXposition", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(componentObj);
            this.maxXposition = (float)typeof(CameraMovement).GetField("maxXposition", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(componentObj);
            // groupID is private to PersistentMonoBehaviour, so the lookup must use that type;
            // searching CameraMovement with NonPublic would return null.
            this.groupID = (int)typeof(ZSerializer.PersistentMonoBehaviour).GetField("groupID", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(componentObj);
            this.autoSync = (bool)typeof(ZSerializer.PersistentMonoBehaviour).GetField("autoSync", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(componentObj);
        }


    public override void RestoreValues(UnityEngine.Component component)
    {
        // Each line repeats a GetField lookup, so the reflection search runs again on every
        // restore. A misspelled name returns null here and makes SetValue throw.
        typeof(CameraMovement).GetField("scrollSpeed", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(component, this.scrollSpeed);
        typeof(CameraMovement).GetField("dragSpeed", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(component, this.dragSpeed);
        typeof(CameraMovement).GetField("rotationSpeed", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(component, this.rotationSpeed);
        typeof(CameraMovement).GetField("cameraMoveSpeed", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(component, this.cameraMoveSpeed);
        typeof(CameraMovement).GetField("mainCamera", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(component, this.mainCamera);
        // The bounds are written back as separate fields, so if this call throws partway, some
        // bounds may be restored and others left at their current values.
        typeof(CameraMovement).GetField("minZposition", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(component, this.minZposition);
        typeof(CameraMovement).GetField("maxZposition", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(component, this.maxZposition);
        typeof(CameraMovement).GetField("minXposition", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(component, this.minXposition);
        typeof(CameraMovement).GetField("maxXposition", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(component, this.maxXposition);
        // The shared base-class fields go last, after every CameraMovement field has been set.
        typeof(ZSerializer.PersistentMonoBehaviour).GetField("groupID", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(component, this.groupID);
        typeof(ZSerializer.PersistentMonoBehaviour).GetField("autoSync", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).SetValue(component, this.autoSync);
    }
}
