// Part of the small working replacement of the ZSerializer save library (its own code written from
// its callers in src/): the save file's JSON shape and the Newtonsoft.Json plumbing. Unity objects
// are written as reference strings by RefConverter; the library's own types (the ...ZSerializer
// snapshots, ZDictionary, the file records) as their public fields; every other type by Unity's
// rules (public or [SerializeField] fields, as Cloner copies them), so properties like
// Vector3.normalized are left out. Snapshots are read back without running their constructors.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using UnityEngine;
using Object = UnityEngine.Object;

namespace ZSerializer
{
    /// <summary>One save: a scene's (scene set) or a level's (level set).</summary>
    internal sealed class SaveFile
    {
        public int version = 1;
        public int scene = -1;
        public string level;
        /// <summary>Scene saves: the stable numbers of every scene object alive at the save.</summary>
        public List<int> alive = new List<int>();
        /// <summary>Scene saves: the state of each scene object with saved components (no children).</summary>
        public List<GameObjectData> objects = new List<GameObjectData>();
        /// <summary>Whole hierarchies: objects made at run time (scene saves) or the level's objects.</summary>
        public List<GameObjectData> trees = new List<GameObjectData>();
        public List<SnapshotData> snapshots = new List<SnapshotData>();
    }

    internal sealed class GameObjectData
    {
        public string id, transform, name, tag, parent;
        public int layer;
        public bool active;
        public Vector3 position, scale;
        public Quaternion rotation;
        public List<ComponentData> components = new List<ComponentData>();
        public List<GameObjectData> children;
    }

    /// <summary>A component; fields is null for one that the scene itself makes (only its enabled state is kept).</summary>
    internal sealed class ComponentData
    {
        public string id, type;
        public bool? enabled;
        public Dictionary<string, JToken> fields;
    }

    /// <summary>A ...ZSerializer snapshot: its class and its public fields (ZUID names the component).</summary>
    internal sealed class SnapshotData
    {
        public string type;
        public int group;
        public JObject data;
    }

    internal sealed class Resolver : DefaultContractResolver
    {
        internal static readonly Resolver Instance = new Resolver();
        static readonly Dictionary<Type, (string, FieldInfo)[]> fieldCache = new Dictionary<Type, (string, FieldInfo)[]>();

        static bool IsLibraryType(Type t) => typeof(Internal.ZSerializer).IsAssignableFrom(t) || t.Namespace == "ZSerializer";

        /// <summary>The fields written for a type, keyed by name (by declaring type and name where a name repeats).</summary>
        internal static (string key, FieldInfo field)[] Fields(Type t)
        {
            if (fieldCache.TryGetValue(t, out var cached)) return cached;
            FieldInfo[] fields = IsLibraryType(t) ? t.GetFields(BindingFlags.Instance | BindingFlags.Public) : Cloner.SerializedFields(t);
            return fieldCache[t] = fields.Select(f => (fields.Count(g => g.Name == f.Name) > 1 ? f.DeclaringType.Name + "." + f.Name : f.Name, f)).ToArray();
        }

        protected override JsonContract CreateContract(Type t) =>
            typeof(Object).IsAssignableFrom(t) ? new JsonObjectContract(t) : base.CreateContract(t);

        protected override JsonObjectContract CreateObjectContract(Type t)
        {
            JsonObjectContract contract = base.CreateObjectContract(t);
            bool noDefault = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null;
            if (!t.IsValueType && !t.IsAbstract && (typeof(Internal.ZSerializer).IsAssignableFrom(t) || noDefault))
            {
                contract.DefaultCreator = () => RuntimeHelpers.GetUninitializedObject(t);
                contract.DefaultCreatorNonPublic = false;
            }
            return contract;
        }

        protected override IList<JsonProperty> CreateProperties(Type t, MemberSerialization memberSerialization) =>
            Fields(t).Select(kf =>
            {
                JsonProperty p = CreateProperty(kf.field, MemberSerialization.Fields);
                p.PropertyName = kf.key;
                p.Readable = p.Writable = true;
                return p;
            }).ToList();
    }

    /// <summary>Writes and reads Unity objects as references through the session that owns it.</summary>
    internal sealed class RefConverter : JsonConverter
    {
        readonly SaveSession session;
        internal RefConverter(SaveSession session) => this.session = session;

        public override bool CanConvert(Type t) => typeof(Object).IsAssignableFrom(t);

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer) =>
            (session.Write((Object)value) ?? JValue.CreateNull()).WriteTo(writer);

        public override object ReadJson(JsonReader reader, Type t, object existing, JsonSerializer serializer)
        {
            Object found = session.Read(JToken.Load(reader));
            return t.IsInstanceOfType(found) ? found : null;
        }
    }
}
