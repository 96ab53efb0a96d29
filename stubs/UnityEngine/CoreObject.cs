// Stand-in for UnityEngine.Object and the scripting attributes: names, Unity's "fake null" (a
// destroyed object compares equal to null and is false as a bool), Destroy at the end of the frame,
// Instantiate and the FindObjectOfType searches over active scene objects.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public enum HideFlags { None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSaveInEditor = 4, NotEditable = 8, DontSaveInBuild = 16, DontUnloadUnusedAsset = 32, DontSave = 52, HideAndDontSave = 61 }

    [AttributeUsage(AttributeTargets.Field)] public sealed class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public sealed class HideInInspector : Attribute { }

    public class Object
    {
        static int lastInstanceID;
        [NonSerialized] int instanceID = ++lastInstanceID;
        [NonSerialized] string objectName = "";
        [NonSerialized] internal bool destroyed;
        /// <summary>1, 2, 3... in the order the objects of a scene were made while its builder ran; 0 otherwise.</summary>
        [NonSerialized] internal int sceneSerial = Host.NextSceneSerial();
        [NonSerialized] public HideFlags hideFlags;

        public virtual string name { get => objectName; set => objectName = value; }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = a is null || a.destroyed, bNull = b is null || b.destroyed;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => o is not null && !o.destroyed;
        public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;
        public override int GetHashCode() => instanceID;
        public override string ToString() => $"{name} ({GetType().FullName})";

        /// <summary>Marks the object for destruction at the end of the frame (or after t seconds).</summary>
        public static void Destroy(Object obj, float t = 0)
        {
            if (obj) Host.ScheduleDestroy(obj, t);
        }
        public static void DestroyImmediate(Object obj)
        {
            if (obj) Host.DestroyNow(obj);
        }

        public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Clone(original, null, false, null, null);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Cloner.Clone(original, parent, false, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Cloner.Clone(original, null, true, position, rotation);

        public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object => FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
        public static Object[] FindObjectsOfType(Type type)
        {
            var found = new List<Object>();
            foreach (GameObject go in GameObject.All)
            {
                if (!go.activeInHierarchy) continue;
                if (type.IsInstanceOfType(go)) found.Add(go);
                foreach (Component c in go.components)
                    if (!c.destroyed && type.IsInstanceOfType(c)) found.Add(c);
            }
            return found.ToArray();
        }
    }

    public class ScriptableObject : Object
    {
    }
}
