// Part of the small working replacement of the ZSerializer save library (its own code written from
// its callers in src/): the entry points. A scene save keeps every saved component's ...ZSerializer
// snapshot, the state of the scene objects that carry them, the whole hierarchies of run-time-made
// objects that carry them, and which scene objects were still alive; a level keeps the hierarchy
// under a parent. Files live in persistentDataPath/ZSerializer: Scene<build index>.json and
// Levels/<escaped name>.json. The Task results are finished on return: all work runs on the
// caller's thread.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

namespace ZSerializer
{
    public static class ZSerialize
    {
        /// <summary>While a save captures snapshots: group ID, then ZUID, to the live component.</summary>
        public static Dictionary<int, Dictionary<string, Object>> idMap = NewIdMap();
        /// <summary>The group of the component whose snapshot is being captured.</summary>
        public static int CurrentGroupID;

        internal static Dictionary<int, Dictionary<string, Object>> NewIdMap() =>
            new Dictionary<int, Dictionary<string, Object>> { [0] = new Dictionary<string, Object>() };

        static string Folder => Path.Combine(Application.persistentDataPath, "ZSerializer");
        static string LevelFolder => Path.Combine(Folder, "Levels");
        static string ScenePath(int buildIndex) => Path.Combine(Folder, $"Scene{buildIndex}.json");
        static string LevelPath(string name) => Path.Combine(LevelFolder, Uri.EscapeDataString(name) + ".json");

        // ---- scenes ----

        /// <summary>OnPreSave, writes the active scene's save file, OnPostSave.</summary>
        public static Task SaveScene()
        {
            Call(GameObject.All, z => z.OnPreSave());
            try
            {
                var session = new SaveSession();
                var file = new SaveFile { scene = SceneManager.GetActiveScene().buildIndex };
                var roots = new List<GameObject>();
                GameObject[] all = GameObject.All.ToArray();
                foreach (GameObject go in all)
                {
                    if (go.sceneSerial > 0) file.alive.Add(go.sceneSerial);
                    if (!SaveSession.Tracked(go).Any()) continue;
                    if (go.sceneSerial > 0) file.objects.Add(session.SceneState(go));
                    else if (!roots.Contains(SaveSession.RuntimeRoot(go))) roots.Add(SaveSession.RuntimeRoot(go));
                }
                file.trees = roots.Select(r => session.Tree(r, true, false)).ToList();
                file.snapshots = session.Snapshots(all.SelectMany(SaveSession.Tracked));
                session.Save(ScenePath(file.scene), file);
            }
            finally { Call(GameObject.All, z => z.OnPostSave()); }
            return Task.CompletedTask;
        }

        /// <summary>Without a save file for the active scene, nothing; else OnPreLoad, the scene brought to the saved state, OnPostLoad.</summary>
        public static Task LoadScene()
        {
            string path = ScenePath(SceneManager.GetActiveScene().buildIndex);
            if (!File.Exists(path)) return Task.CompletedTask;
            var session = new SaveSession();
            SaveFile file = session.Load(path);
            if (file == null) return Task.CompletedTask;
            Call(GameObject.All, z => z.OnPreLoad());
            try { RestoreScene(session, file); }
            finally { Call(GameObject.All, z => z.OnPostLoad()); }
            return Task.CompletedTask;
        }

        static void RestoreScene(SaveSession session, SaveFile file)
        {
            var alive = new HashSet<int>(file.alive);
            var records = file.objects.ToDictionary(d => d.id);

            // What the save does not have goes: run-time objects with saved components (the saved ones
            // come back new), scene objects with saved components that were gone, and saved components
            // that were gone from (or added at run time to) scene objects.
            var runtimeRoots = new List<GameObject>();
            foreach (GameObject go in GameObject.All)
            {
                if (!go) continue;
                if (go.sceneSerial == 0)
                {
                    if (SaveSession.Tracked(go).Any()) runtimeRoots.Add(SaveSession.RuntimeRoot(go));
                }
                else if (!alive.Contains(go.sceneSerial))
                {
                    if (go.GetComponentsInChildren<Component>(true).Any(SaveSession.IsTracked)) DestroyKeeping(go, records);
                }
                else
                {
                    records.TryGetValue("s" + go.sceneSerial, out GameObjectData record);
                    foreach (Component c in SaveSession.Tracked(go))
                        if (c.sceneSerial == 0 || record == null || record.components.All(d => d.id != "s" + c.sceneSerial)) Object.DestroyImmediate(c);
                }
            }
            foreach (GameObject root in runtimeRoots.Distinct()) DestroyKeeping(root, records);

            // The saved run-time objects and components come back, woken once they are complete.
            var added = new List<(GameObject, ComponentData)>();
            foreach (GameObjectData d in file.objects)
                if (session.Resolve(d.id) is GameObject go) added.AddRange(d.components.Where(c => c.fields != null).Select(c => (go, c)));
            session.Rebuild(file.trees, null, added);

            // Scene objects get their saved place and state; objects that become active wake before the
            // snapshots restore the managers' lists.
            foreach (GameObjectData d in file.objects)
            {
                if (session.Resolve(d.id) is not GameObject go) continue;
                var parent = session.Resolve(d.parent) as Transform;
                if ((d.parent == null || parent != null) && go.transform.parent != parent) go.transform.SetParent(parent, false);
                SaveSession.Place(go, d);
                foreach (ComponentData c in d.components)
                    if (c.enabled is bool on && session.Resolve(c.id) is Behaviour b) b.enabled = on;
                go.SetActive(d.active);
            }
            session.Restore(file.snapshots);
        }

        /// <summary>Destroys go at once, first moving out saved scene objects that were put under it at run time.</summary>
        static void DestroyKeeping(GameObject go, Dictionary<string, GameObjectData> records)
        {
            if (!go) return;
            foreach (GameObject d in SaveSession.Descendants(go.transform).ToArray())
                if (d.sceneSerial > 0 && records.ContainsKey("s" + d.sceneSerial) && d.transform.parent != null && IsUnder(d.transform, go.transform))
                    d.transform.SetParent(null, false);
            Object.DestroyImmediate(go);
        }

        static bool IsUnder(Transform t, Transform ancestor)
        {
            for (Transform p = t.parent; p != null; p = p.parent) if (p == ancestor) return true;
            return false;
        }

        /// <summary>
        /// Opens the scene group's scenes (the first as the active scene; the stand-in engine opens one
        /// scene at a time, so others are reported and skipped). A name that is not a group but is a
        /// scene's name opens that scene. The opened scene's SaveManager then loads its save.
        /// </summary>
        public static bool LoadSceneGroup(string groupName, out int[] buildIndices)
        {
            if (!ZSerializerSettings.Instance.sceneGroups.TryGetValue(groupName ?? "", out buildIndices) || buildIndices == null || buildIndices.Length == 0)
            {
                buildIndices = Host.TryGetSceneIndex(groupName ?? "", out int index) ? new[] { index } : Array.Empty<int>();
                if (buildIndices.Length == 0)
                {
                    Debug.LogError($"ZSerializer: there is no scene group named {groupName}");
                    return false;
                }
            }
            SceneManager.LoadScene(buildIndices[0]);
            if (buildIndices.Length > 1) Debug.LogWarning($"ZSerializer: only the first scene ({buildIndices[0]}) of group {groupName} was opened");
            return true;
        }

        public static void DeleteSaveFile(int buildIndex)
        {
            if (File.Exists(ScenePath(buildIndex))) File.Delete(ScenePath(buildIndex));
        }

        /// <summary>Deletes every file the library wrote: all scene saves and all levels.</summary>
        public static void DeleteAllSaveFiles()
        {
            if (Directory.Exists(Folder)) Directory.Delete(Folder, true);
        }

        // ---- levels ----

        /// <summary>Saves the hierarchy under parent (not parent itself) as the named level.</summary>
        public static Task SaveLevel(string levelName, Transform parent)
        {
            if (parent == null || string.IsNullOrEmpty(levelName))
            {
                Debug.LogError("ZSerializer: a level needs a name and a parent");
                return Task.CompletedTask;
            }
            GameObject[] objects = SaveSession.Descendants(parent).ToArray();
            Call(objects, z => z.OnPreSave());
            try
            {
                var session = new SaveSession();
                var file = new SaveFile
                {
                    scene = SceneManager.GetActiveScene().buildIndex,
                    level = levelName,
                    trees = parent.children.ToArray().Select(t => session.Tree(t.gameObject, false, true)).ToList(),
                    snapshots = session.Snapshots(objects.SelectMany(SaveSession.Tracked)),
                };
                session.Save(LevelPath(levelName), file);
            }
            finally { Call(objects, z => z.OnPostSave()); }
            return Task.CompletedTask;
        }

        /// <summary>Recreates the named level's objects under parent (after destroying parent's children if asked) with their saved values.</summary>
        public static Task LoadLevel(string levelName, Transform parent, bool clearParent = false)
        {
            string path = LevelPath(levelName);
            if (!File.Exists(path))
            {
                Debug.LogWarning($"ZSerializer: there is no level named {levelName}");
                return Task.CompletedTask;
            }
            var session = new SaveSession();
            SaveFile file = session.Load(path);
            if (file == null) return Task.CompletedTask;
            if (parent != null)
            {
                Call(SaveSession.Descendants(parent), z => z.OnPreLoad());
                if (clearParent) foreach (Transform child in parent) Object.DestroyImmediate(child.gameObject);
            }
            List<GameObject> roots = session.Rebuild(file.trees, parent);
            session.Restore(file.snapshots);
            Call(parent != null ? SaveSession.Descendants(parent) : roots.SelectMany(r => SaveSession.Descendants(r.transform).Prepend(r)), z => z.OnPostLoad());
            return Task.CompletedTask;
        }

        /// <summary>The names of the saved levels, sorted.</summary>
        public static string[] GetLevelNames() =>
            Directory.Exists(LevelFolder)
                ? Directory.GetFiles(LevelFolder, "*.json").Select(f => Uri.UnescapeDataString(Path.GetFileNameWithoutExtension(f))).OrderBy(n => n, StringComparer.Ordinal).ToArray()
                : Array.Empty<string>();

        // ---- callbacks ----

        static void Call(IEnumerable<GameObject> objects, Action<IZSerializable> callback)
        {
            foreach (IZSerializable z in objects.Where(go => go).SelectMany(go => go.components.OfType<IZSerializable>()).ToArray())
            {
                if (z is Object o && !o) continue;
                try { callback(z); }
                catch (Exception e) { Host.Report(e); }
            }
        }
    }
}
