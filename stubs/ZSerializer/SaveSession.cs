// Part of the small working replacement of the ZSerializer save library (its own code written from
// its callers in src/): one save or load. It names objects (a scene object by its stable scene
// number "s<n>", which is the same when the scene is built again; a run-time object by "r<n>" given
// for this save; an asset by "asset:<name>", a part of a prefab asset by "asset:<name>|<child
// index>...#<component index>"), captures snapshots and whole hierarchies, and on load rebuilds
// hierarchies and resolves the names back to live objects.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

namespace ZSerializer
{
    internal sealed class SaveSession
    {
        static readonly FieldInfo groupField = typeof(PersistentMonoBehaviour).GetField("groupID", BindingFlags.Instance | BindingFlags.NonPublic);
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
        static readonly Dictionary<Type, Type> serializers = new Dictionary<Type, Type>();

        readonly Dictionary<Object, string> ids = new Dictionary<Object, string>(ReferenceEqualityComparer.Instance);
        readonly Dictionary<string, Object> made = new Dictionary<string, Object>();
        Dictionary<int, Object> sceneObjects;
        int lastId;
        readonly JsonSerializer json;

        internal SaveSession()
        {
            json = JsonSerializer.Create(new JsonSerializerSettings
            {
                ContractResolver = Resolver.Instance,
                ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
                MaxDepth = 10000,
                Formatting = Formatting.Indented,
            });
            json.Converters.Add(new RefConverter(this));
        }

        // ---- what is saved ----

        /// <summary>A persistent script, or a Unity component whose exact type the settings list.</summary>
        internal static bool IsTracked(Component c) =>
            c && (c is PersistentMonoBehaviour || ZSerializerSettings.Instance.unityComponentDataList.Any(d => d?.Type == c.GetType()));

        internal static IEnumerable<Component> Tracked(GameObject go) => go.components.Where(IsTracked).ToArray();

        /// <summary>The topmost run-time-made object above go, stopping under a scene object.</summary>
        internal static GameObject RuntimeRoot(GameObject go)
        {
            Transform t = go.transform;
            while (t.parent != null && t.parent.gameObject.sceneSerial == 0) t = t.parent;
            return t.gameObject;
        }

        internal static IEnumerable<GameObject> Descendants(Transform parent) =>
            parent.children.ToArray().SelectMany(c => Descendants(c).Prepend(c.gameObject));

        // ---- names ----

        string Id(Object o)
        {
            if (o.sceneSerial > 0) return "s" + o.sceneSerial;
            if (!ids.TryGetValue(o, out string id)) ids[o] = id = "r" + ++lastId;
            return id;
        }

        static string AssetRef(Object o)
        {
            GameObject go = o as GameObject ?? ((Component)o).gameObject;
            string path = "";
            Transform t = go.transform;
            for (; t.parent != null; t = t.parent) path = "|" + t.parent.children.IndexOf(t) + path;
            string name = Host.AssetName(t.gameObject);
            if (name == null) return null;
            return "asset:" + name + path + (o is Component c ? "#" + go.components.IndexOf(c) : "");
        }

        static Object FindAsset(string path)
        {
            int hash = path.LastIndexOf('#'), component = -1;
            if (hash >= 0 && int.TryParse(path.AsSpan(hash + 1), out int index))
            {
                component = index;
                path = path.Substring(0, hash);
            }
            string[] parts = path.Split('|');
            Object found = Host.FindAsset(parts[0]);
            foreach (string part in parts.Skip(1))
                found = found is GameObject g && int.TryParse(part, out int i) && i < g.transform.childCount ? g.transform.GetChild(i).gameObject : null;
            if (component >= 0) found = found is GameObject owner && component < owner.components.Count ? owner.components[component] : null;
            return found;
        }

        /// <summary>A reference as written: a name string, an object written by value (a run-time material and the like), or null.</summary>
        internal JToken Write(Object o)
        {
            if (!o) return null;
            if (o is GameObject || o is Component)
            {
                GameObject go = o as GameObject ?? ((Component)o).gameObject;
                string name = go.IsAssetPart ? AssetRef(o) : Id(o);
                return name != null ? new JValue(name) : null;
            }
            string asset = Host.AssetName(o);
            if (asset != null) return new JValue("asset:" + asset);
            return new JObject { ["$new"] = o.GetType().FullName, ["name"] = o.name, ["fields"] = JObject.FromObject(Fields(o), json) };
        }

        internal Object Read(JToken token)
        {
            if (token is JObject inline)
            {
                try
                {
                    var o = (Object)Activator.CreateInstance(FindType((string)inline["$new"]), true);
                    o.name = (string)inline["name"] ?? "";
                    SetFields(o, inline["fields"]?.ToObject<Dictionary<string, JToken>>());
                    return o;
                }
                catch (Exception) { return null; }
            }
            return token?.Type == JTokenType.String ? Resolve((string)token) : null;
        }

        internal Object Resolve(string name)
        {
            if (name == null) return null;
            if (made.TryGetValue(name, out Object o)) return o ? o : null;
            if (name.StartsWith("asset:")) return FindAsset(name.Substring(6));
            if (name.StartsWith("s") && int.TryParse(name.AsSpan(1), out int serial))
            {
                if (sceneObjects == null)
                {
                    sceneObjects = new Dictionary<int, Object>();
                    foreach (GameObject go in GameObject.All.Where(g => g.sceneSerial > 0))
                    {
                        sceneObjects[go.sceneSerial] = go;
                        foreach (Component c in go.components) sceneObjects[c.sceneSerial] = c;
                    }
                }
                return sceneObjects.TryGetValue(serial, out o) && o ? o : null;
            }
            return null;
        }

        // ---- types ----

        internal static Type FindType(string fullName)
        {
            if (fullName == null) return null;
            if (types.TryGetValue(fullName, out Type found) && found != null) return found;
            found = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(fullName, false)).FirstOrDefault(t => t != null);
            return types[fullName] = found;
        }

        /// <summary>The class named after the component type plus "ZSerializer", global or in the ZSerializer namespace.</summary>
        internal static Type SerializerType(Type component)
        {
            if (serializers.TryGetValue(component, out Type found)) return found;
            string name = component.Name + "ZSerializer";
            found = new[] { name, "ZSerializer." + name, component.FullName + "ZSerializer" }.Select(FindType)
                .FirstOrDefault(t => t != null && !t.IsAbstract && typeof(Internal.ZSerializer).IsAssignableFrom(t)
                    && t.GetConstructor(new[] { typeof(string), typeof(string) }) != null);
            return serializers[component] = found;
        }

        // ---- capture ----

        Dictionary<string, JToken> Fields(object target) =>
            Resolver.Fields(target.GetType()).ToDictionary(kf => kf.key, kf => kf.field.GetValue(target) is object v ? JToken.FromObject(v, json) : JValue.CreateNull());

        void SetFields(object target, Dictionary<string, JToken> fields)
        {
            if (fields == null) return;
            foreach (var (key, field) in Resolver.Fields(target.GetType()))
            {
                if (!fields.TryGetValue(key, out JToken token)) continue;
                try { field.SetValue(target, token.ToObject(field.FieldType, json)); }
                catch (Exception e) { Debug.LogWarning($"ZSerializer: couldn't restore {target.GetType().Name}.{field.Name}: {e.Message}"); }
            }
        }

        ComponentData Capture(Component c, bool withFields) => new ComponentData
        {
            id = Id(c),
            type = c.GetType().FullName,
            enabled = c is Behaviour b ? b.enabled : null,
            fields = withFields ? Fields(c) : null,
        };

        /// <summary>An object's own state: names, active state, local transform (and its parent if asked).</summary>
        internal GameObjectData State(GameObject go, bool withParent) => new GameObjectData
        {
            id = Id(go),
            transform = Id(go.transform),
            name = go.name,
            tag = go.tag,
            layer = go.layer,
            active = go.activeSelf,
            parent = withParent && go.transform.parent != null ? (string)Write(go.transform.parent) : null,
            position = go.transform.localPosition,
            rotation = go.transform.localRotation,
            scale = go.transform.localScale,
        };

        /// <summary>A scene object's state, the ids of its saved scene components and the whole of any added at run time.</summary>
        internal GameObjectData SceneState(GameObject go)
        {
            GameObjectData d = State(go, true);
            d.components = Tracked(go).Select(c => Capture(c, c.sceneSerial == 0)).ToList();
            return d;
        }

        /// <summary>A whole hierarchy with every component's serialized fields; scene objects under it are left out unless asked for.</summary>
        internal GameObjectData Tree(GameObject go, bool withParent, bool withSceneChildren)
        {
            GameObjectData d = State(go, withParent);
            d.components = go.components.Where(c => c && c is not Transform).Select(c => Capture(c, true)).ToList();
            d.children = go.transform.children.Where(t => withSceneChildren || t.gameObject.sceneSerial == 0)
                .Select(t => Tree(t.gameObject, false, withSceneChildren)).ToList();
            return d;
        }

        /// <summary>Runs each saved component's ...ZSerializer constructor with the component in ZSerialize.idMap.</summary>
        internal List<SnapshotData> Snapshots(IEnumerable<Component> components)
        {
            var list = components.Where(IsTracked).Distinct().ToList();
            var result = new List<SnapshotData>();
            ZSerialize.idMap = ZSerialize.NewIdMap();
            try
            {
                foreach (Component c in list)
                {
                    int group = Group(c);
                    if (!ZSerialize.idMap.TryGetValue(group, out var map)) ZSerialize.idMap[group] = map = new Dictionary<string, Object>();
                    map[Id(c)] = c;
                }
                foreach (Component c in list)
                {
                    Type type = SerializerType(c.GetType());
                    if (type == null) continue;
                    ZSerialize.CurrentGroupID = Group(c);
                    try
                    {
                        var snapshot = (Internal.ZSerializer)Activator.CreateInstance(type, Id(c), Id(c.gameObject));
                        result.Add(new SnapshotData { type = type.FullName, group = ZSerialize.CurrentGroupID, data = JObject.FromObject(snapshot, json) });
                    }
                    catch (Exception e) { Host.Report(e is TargetInvocationException t ? t.InnerException : e); }
                }
            }
            finally
            {
                ZSerialize.idMap = ZSerialize.NewIdMap();
                ZSerialize.CurrentGroupID = 0;
            }
            return result;
        }

        static int Group(Component c) => c is PersistentMonoBehaviour ? (int)groupField.GetValue(c) : 0;

        // ---- files ----

        internal void Save(string path, SaveFile file)
        {
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            using var writer = new StreamWriter(path);
            json.Serialize(writer, file);
        }

        internal SaveFile Load(string path)
        {
            try
            {
                using var reader = new JsonTextReader(new StreamReader(path));
                return json.Deserialize<SaveFile>(reader);
            }
            catch (Exception e)
            {
                Debug.LogError($"ZSerializer: couldn't read the save file {path}: {e.Message}");
                return null;
            }
        }

        // ---- load ----

        /// <summary>Makes the saved hierarchies (without Awake), fills their fields, then wakes them; returns their roots.</summary>
        internal List<GameObject> Rebuild(List<GameObjectData> trees, Transform parent, List<(GameObject go, ComponentData data)> added = null)
        {
            var roots = new List<GameObject>();
            var built = new List<(Component, ComponentData)>();
            Host.Suspend(true);
            try
            {
                foreach (GameObjectData d in trees) roots.Add(Build(d, parent ?? Resolve(d.parent) as Transform, built));
                foreach (var (go, data) in added ?? new List<(GameObject, ComponentData)>()) Add(go, data, built);
                foreach (var (c, data) in built)
                {
                    if (data.enabled is bool on && c is Behaviour b) b.enabled = on;
                    SetFields(c, data.fields);
                }
            }
            finally { Host.Suspend(false); }
            foreach (GameObject root in roots) Host.AwakenTree(root);
            foreach (var (c, _) in built) if (c && c.gameObject.sceneSerial > 0 && c.gameObject.activeInHierarchy) Host.Awaken(c);
            return roots;
        }

        GameObject Build(GameObjectData d, Transform parent, List<(Component, ComponentData)> built)
        {
            var go = new GameObject(d.name ?? "");
            made[d.id] = go;
            if (d.transform != null) made[d.transform] = go.transform;
            if (!d.active) go.SetActive(false);
            if (parent != null) go.transform.SetParent(parent, false);
            Place(go, d);
            foreach (ComponentData c in d.components) Add(go, c, built);
            foreach (GameObjectData child in d.children ?? new List<GameObjectData>()) Build(child, go.transform, built);
            return go;
        }

        void Add(GameObject go, ComponentData data, List<(Component, ComponentData)> built)
        {
            Type type = FindType(data.type);
            if (type == null || !typeof(Component).IsAssignableFrom(type) || typeof(Transform).IsAssignableFrom(type))
            {
                Debug.LogWarning($"ZSerializer: no component type {data.type} to add to {go.name}");
                return;
            }
            Component c = go.AddComponent(type);
            made[data.id] = c;
            built.Add((c, data));
        }

        internal static void Place(GameObject go, GameObjectData d)
        {
            go.name = d.name ?? go.name;
            go.tag = d.tag ?? go.tag;
            go.layer = d.layer;
            go.transform.localPosition = d.position;
            go.transform.localRotation = d.rotation;
            go.transform.localScale = d.scale;
        }

        /// <summary>Builds each saved snapshot with its references resolved and hands it its component.</summary>
        internal void Restore(List<SnapshotData> snapshots)
        {
            foreach (SnapshotData s in snapshots)
            {
                Type type = FindType(s.type);
                var target = Resolve((string)s.data?["ZUID"]) as Component;
                if (type == null || target == null)
                {
                    Debug.LogWarning($"ZSerializer: nothing to restore {s.type} {(string)s.data?["ZUID"]} into");
                    continue;
                }
                try { ((Internal.ZSerializer)s.data.ToObject(type, json)).RestoreValues(target); }
                catch (Exception e) { Host.Report(e); }
            }
        }
    }
}
