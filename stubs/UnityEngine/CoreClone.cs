// Stand-in for the cloning behind Object.Instantiate: the whole hierarchy is copied, each component
// is made afresh (its field initialisers run) and then gets copies of the original's serialized
// fields (public or [SerializeField], not [NonSerialized]); lists and serializable structs and
// classes are copied deep; references into the original's hierarchy point at the clone's
// counterparts and all others stay as they were.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    internal static class Cloner
    {
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        /// <summary>The fields Unity serializes on a script or engine component, base classes included.</summary>
        internal static FieldInfo[] SerializedFields(Type type)
        {
            if (fieldCache.TryGetValue(type, out FieldInfo[] cached)) return cached;
            var fields = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(Object) && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
                fields.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .Where(f => !f.IsInitOnly && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField))) && IsSerializable(f.FieldType)));
            return fieldCache[type] = fields.ToArray();
        }

        internal static bool IsSerializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && IsElement(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsElement(t.GetGenericArguments()[0]);
            return IsSerializableCompound(t);
        }
        static bool IsElement(Type t) => !t.IsArray && !(t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) && IsSerializable(t);
        static bool IsSerializableCompound(Type t) =>
            t.IsSerializable && !t.IsGenericType && !t.IsAbstract && !typeof(Delegate).IsAssignableFrom(t) && t.Namespace?.StartsWith("System") != true
            && t.Namespace != "UnityEngine.Events" && (t.IsValueType || t.GetConstructor(Type.EmptyTypes) != null);

        internal static Object Clone(Object original, Transform parent, bool setWorld, Vector3? position, Quaternion? rotation)
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original is GameObject g ? g : (original as Component)?.gameObject;
            if (source == null)
            {
                // Any other Object, a ScriptableObject for one, throws here, unlike Unity, whose
                // Instantiate also clones such objects.
                throw new NotSupportedException("The stand-in instantiates GameObjects and components only.");
            }
            var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component from, Component to)>();
            Host.Suspend(true);
            GameObject root;
            try
            {
                root = CopyObject(source, null, map, pairs);
                foreach (var (from, to) in pairs) CopyFields(from, to, map);
                root.name = source.name + "(Clone)";
                if (parent != null) root.transform.SetParent(parent, false);
                root.transform.position = position ?? (parent == null ? source.transform.position : root.transform.position);
                root.transform.rotation = rotation ?? (parent == null ? source.transform.rotation : root.transform.rotation);
            }
            finally { Host.Suspend(false); }
            Host.AwakenTree(root);
            return map[original];
        }

        static GameObject CopyObject(GameObject source, Transform parent, Dictionary<Object, Object> map, List<(Component, Component)> pairs)
        {
            var copy = new GameObject(source.name) { tag = source.tag, layer = source.layer };
            map[source] = copy;
            map[source.transform] = copy.transform;
            if (!source.activeSelf) copy.SetActive(false);
            if (parent != null) copy.transform.SetParent(parent, false);
            copy.transform.localPosition = source.transform.localPosition;
            copy.transform.localRotation = source.transform.localRotation;
            copy.transform.localScale = source.transform.localScale;
            foreach (Component c in source.components.Where(c => !c.destroyed && c is not Transform))
            {
                Component made = copy.Make(c.GetType());
                if (made is Behaviour b) b.enabled = ((Behaviour)c).enabled;
                map[c] = made;
                pairs.Add((c, made));
            }
            foreach (Transform child in source.transform) CopyObject(child.gameObject, copy.transform, map, pairs);
            return copy;
        }

        static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in SerializedFields(from.GetType())) f.SetValue(to, CopyValue(f.GetValue(from), f.FieldType, map));
        }

        internal static object CopyValue(object value, Type type, Dictionary<Object, Object> map)
        {
            // A null list, array or serializable class field stays null in the clone here, whereas
            // Unity's serialization gives the clone an empty list or array or a new instance of
            // the class.
            if (value == null) return null;
            if (value is Object o) return map.TryGetValue(o, out Object counterpart) ? counterpart : o;
            if (type.IsPrimitive || type.IsEnum || value is string) return value;
            if (value is Array array)
            {
                Type element = type.GetElementType();
                Array copy = Array.CreateInstance(element, array.Length);
                for (int i = 0; i < array.Length; i++) copy.SetValue(CopyValue(array.GetValue(i), element, map), i);
                return copy;
            }
            if (value is IList list)
            {
                Type element = type.GetGenericArguments()[0];
                var copy = (IList)Activator.CreateInstance(type);
                foreach (object item in list) copy.Add(CopyValue(item, element, map));
                return copy;
            }
            // A boxed struct read from a field is already a copy; a class gets a new instance.
            object result = type.IsValueType ? value : Activator.CreateInstance(type, true);
            foreach (FieldInfo f in SerializedFields(type)) f.SetValue(result, CopyValue(f.GetValue(value), f.FieldType, map));
            return result;
        }
    }
}
