// The stand-in's own host API, not Unity's: the part that the Unity player plays. It keeps the
// scene's scripts and runs the player loop (Start, FixedUpdate with physics, the event system,
// Update, navigation, Invoke and coroutines, LateUpdate, OnGUI, then the frame's Destroy calls),
// registers scene builders by build index, makes prefab and other assets that live outside the
// scene, and sets the input state that Input, Keyboard and Mouse read.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;

namespace UnityEngine
{
    public static class Host
    {
        internal readonly struct PendingInvoke
        {
            public readonly MonoBehaviour owner;
            public readonly string method;
            public readonly float time;
            public PendingInvoke(MonoBehaviour owner, string method, float time) { this.owner = owner; this.method = method; this.time = time; }
        }

        sealed class PlayerLoopContext : SynchronizationContext
        {
            readonly Queue<(SendOrPostCallback callback, object state)> posted = new Queue<(SendOrPostCallback, object)>();
            public override void Post(SendOrPostCallback d, object state) { lock (posted) posted.Enqueue((d, state)); }
            public override void Send(SendOrPostCallback d, object state) => d(state);
            public void RunPosted()
            {
                while (true)
                {
                    (SendOrPostCallback callback, object state) next;
                    lock (posted) { if (posted.Count == 0) return; next = posted.Dequeue(); }
                    try { next.callback(next.state); } catch (Exception e) { Report(e); }
                }
            }
        }

        static readonly Dictionary<int, (string name, Action build)> scenes = new Dictionary<int, (string, Action)>();
        static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();
        static readonly Dictionary<Type, Dictionary<string, MethodInfo>> messages = new Dictionary<Type, Dictionary<string, MethodInfo>>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<PendingInvoke> invokes = new List<PendingInvoke>();
        static readonly List<(Object obj, float time)> pendingDestroys = new List<(Object, float)>();
        static readonly PlayerLoopContext context = new PlayerLoopContext();
        static int sceneSerialCounter, suspended, pendingScene = -1;
        static bool buildingScene, inFrame;

        /// <summary>Every exception that a script threw into the player loop; Unity logs them and goes on, and so does this host.</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();
        /// <summary>Each Debug message as it is logged.</summary>
        public static event Action<LogType, string> Logged;
        /// <summary>Whether Debug messages are written to the console.</summary>
        public static bool LogToConsole = true;
        public static int FrameCount { get; private set; }
        /// <summary>Whether a script called Application.Quit.</summary>
        public static bool QuitRequested => Application.quitRequested;
        /// <summary>Every address that Application.OpenURL was given, oldest first.</summary>
        public static IReadOnlyList<string> OpenedURLs => Application.openedURLs;
        /// <summary>What the last OnGUI pass drew with GUI.DrawTexture: each rectangle and its colour.</summary>
        public static IReadOnlyList<(Rect rect, Color color)> GuiDrawn => GUI.drawn;
        /// <summary>Points Application.persistentDataPath at a folder.</summary>
        public static string PersistentDataPath { get => Application.persistentDataPath; set => Application.persistentDataPath = value; }
        internal static int ActiveSceneIndex { get; private set; } = -1;
        internal static string ActiveSceneName => scenes.TryGetValue(ActiveSceneIndex, out var s) ? s.name : "";
        internal static bool TryGetSceneIndex(string name, out int index)
        {
            foreach (var s in scenes)
                if (s.Value.name == name) { index = s.Key; return true; }
            index = -1;
            return false;
        }

        // ---- scenes and assets ----

        public static void RegisterScene(int buildIndex, string name, Action build) => scenes[buildIndex] = (name, build);

        /// <summary>A prefab asset: it and the children put under it live outside the scene and get no messages.</summary>
        public static GameObject Prefab(string name)
        {
            var go = new GameObject(name) { isAsset = true };
            return Asset(go, name);
        }

        /// <summary>Registers an asset (prefab, clip, mixer, material) under a name, so saves can find it again.</summary>
        public static T Asset<T>(T asset, string name) where T : Object
        {
            asset.name = name;
            assets[name] = asset;
            return asset;
        }
        public static Object FindAsset(string name) => assets.TryGetValue(name, out Object a) && a ? a : null;
        public static string AssetName(Object asset) => assets.FirstOrDefault(a => ReferenceEquals(a.Value, asset)).Key;

        internal static int NextSceneSerial() => buildingScene ? ++sceneSerialCounter : 0;

        internal static void LoadScene(int buildIndex)
        {
            if (!scenes.ContainsKey(buildIndex))
            {
                Debug.LogError($"Scene with build index {buildIndex} couldn't be loaded because it has not been added to the build settings");
                return;
            }
            // Inside a frame the load waits until that frame has ended. Outside one, for example
            // before the first Step, it happens at once. Unity always waits for the next frame.
            if (inFrame) pendingScene = buildIndex;
            else LoadSceneNow(buildIndex);
        }

        static void LoadSceneNow(int buildIndex)
        {
            foreach (GameObject go in GameObject.All.Where(g => g.transform.parent == null)) DestroyNow(go);
            pendingDestroys.Clear();
            Physics.Reset();
            EventSystems.EventSystem.Reset();
            ActiveSceneIndex = buildIndex;
            buildingScene = true;
            sceneSerialCounter = 0;
            suspended++;
            try { scenes[buildIndex].build(); }
            finally { suspended--; buildingScene = false; }
            foreach (GameObject go in GameObject.All.Where(g => g.transform.parent == null)) AwakenTree(go);
        }

        // ---- the player loop ----

        /// <summary>Runs one frame of dt unscaled seconds.</summary>
        public static void Step(float dt = 1f / 60)
        {
            SynchronizationContext.SetSynchronizationContext(context);
            inFrame = true;
            FrameCount++;
            Time.BeginFrame(dt);
            context.RunPosted();
            CallStarts();
            while (Time.NextFixedStep())
            {
                Send("FixedUpdate");
                Physics.Simulate(Time.fixedDeltaTime);
            }
            Time.EndFixedSteps();
            EventSystems.EventSystem.ProcessFrame();
            CallStarts();
            Send("Update");
            AI.NavMeshAgent.UpdateAgents(Time.deltaTime);
            RunInvokes();
            RunCoroutines();
            Send("LateUpdate");
            GUI.BeginPass();
            // OnGUI is sent once per frame here. Unity calls it several times a frame, once for
            // each GUI event such as layout and repaint.
            Send("OnGUI");
            foreach (var d in pendingDestroys.Where(d => d.time <= Time.time).ToList())
            {
                pendingDestroys.Remove(d);
                DestroyNow(d.obj);
            }
            Input.EndFrame();
            inFrame = false;
            if (pendingScene >= 0)
            {
                int scene = pendingScene;
                pendingScene = -1;
                LoadSceneNow(scene);
            }
        }

        /// <summary>Runs frames of dt until the given unscaled seconds have passed or the application quits.</summary>
        public static void Run(float seconds, float dt = 1f / 60)
        {
            for (int i = 0, n = (int)Math.Round(seconds / dt); i < n && !QuitRequested; i++) Step(dt);
        }

        /// <summary>Forgets every object, asset, scene and timer, for a fresh start.</summary>
        public static void Reset()
        {
            foreach (GameObject go in GameObject.All.Where(g => g.transform.parent == null)) DestroyNow(go);
            foreach (Object asset in assets.Values) if (asset is GameObject g) DestroyNow(g);
            assets.Clear();
            scenes.Clear();
            pendingDestroys.Clear();
            coroutines.Clear();
            invokes.Clear();
            behaviours.Clear();
            Exceptions.Clear();
            Physics.Reset();
            EventSystems.EventSystem.Reset();
            Input.Clear();
            Time.Reset();
            ActiveSceneIndex = -1;
            pendingScene = -1;
            FrameCount = 0;
            Application.quitRequested = false;
            Application.openedURLs.Clear();
            Screen.SetResolution(1920, 1080, true);
            QualitySettings.SetQualityLevel(5);
        }

        // ---- input ----

        public static void SetKey(KeyCode key, bool down) { if (down) Input.keys.Add(key); else Input.keys.Remove(key); }
        public static void SetMouseButton(int button, bool down) => Input.buttons[button] = down;
        public static void SetMousePosition(Vector3 screenPosition) => Input.mousePosition = screenPosition;
        public static void SetAxis(string axis, float value) => Input.axes[axis] = value;

        // ---- what the engine's other parts call ----

        internal static void Register(MonoBehaviour mb) => behaviours.Add(mb);

        internal static void Awaken(Component c)
        {
            if (suspended > 0 || c is not MonoBehaviour mb || mb.destroyed) return;
            if (!mb.awoken)
            {
                mb.awoken = true;
                Call(mb, "Awake");
            }
            if (mb.enabled && !mb.destroyed && mb.gameObject.activeInHierarchy) Call(mb, "OnEnable");
        }

        /// <summary>Awake for scripts not yet awake and OnEnable for enabled ones, on an object that became active and its active children.</summary>
        internal static void AwakenTree(GameObject go)
        {
            if (suspended > 0 || !go.activeInHierarchy) return;
            foreach (Component c in go.components.ToArray()) Awaken(c);
            foreach (Transform child in go.transform) AwakenTree(child.gameObject);
        }

        internal static void ActivationChanged(GameObject go, bool nowActive)
        {
            if (nowActive) { AwakenTree(go); return; }
            void Deactivate(GameObject g)
            {
                foreach (MonoBehaviour mb in g.GetComponents<MonoBehaviour>())
                {
                    coroutines.ForEach(c => { if (c.owner == mb) c.done = true; });
                    if (mb.awoken && mb.enabled) Call(mb, "OnDisable");
                }
                foreach (Transform child in g.transform) if (child.gameObject.activeSelf) Deactivate(child.gameObject);
            }
            Deactivate(go);
        }

        internal static void Suspend(bool on) => suspended += on ? 1 : -1;

        internal static void ScheduleDestroy(Object obj, float t) => pendingDestroys.Add((obj, Time.time + t));

        internal static void DestroyNow(Object obj)
        {
            if (obj is null || obj.destroyed) return;
            if (obj is GameObject go)
            {
                foreach (Transform child in go.transform) DestroyNow(child.gameObject);
                bool wasActive = go.activeInHierarchy;
                foreach (Component c in go.components.ToArray()) if (c is not Transform) DestroyComponent(c, wasActive);
                go.transform.Detach();
                go.transform.destroyed = true;
                go.destroyed = true;
                GameObject.Forget(go);
            }
            else if (obj is Component c)
            {
                if (c is Transform) { Debug.LogError("Can't destroy Transform component of '" + c.name + "'."); return; }
                DestroyComponent(c, c.gameObject.activeInHierarchy);
            }
            else obj.destroyed = true;
        }

        static void DestroyComponent(Component c, bool wasActive)
        {
            if (c is MonoBehaviour mb)
            {
                if (wasActive && mb.awoken && mb.enabled) Call(mb, "OnDisable");
                if (mb.awoken) Call(mb, "OnDestroy");
                behaviours.Remove(mb);
                coroutines.ForEach(co => { if (co.owner == mb) co.done = true; });
                invokes.RemoveAll(i => i.owner == mb);
            }
            c.destroyed = true;
            c.gameObject.components.Remove(c);
        }

        static bool Ready(MonoBehaviour mb) => !mb.destroyed && mb.awoken && mb.enabled && mb.gameObject.activeInHierarchy;

        static void CallStarts()
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (!mb.started && Ready(mb))
                {
                    mb.started = true;
                    Call(mb, "Start");
                }
        }

        static void Send(string message)
        {
            foreach (MonoBehaviour mb in behaviours.ToArray())
                if (mb.started && Ready(mb)) Call(mb, message);
        }

        static void RunInvokes()
        {
            foreach (PendingInvoke i in invokes.Where(i => i.time <= Time.time).OrderBy(i => i.time).ToList())
            {
                invokes.Remove(i);
                if (i.owner) Call(i.owner, i.method);
            }
        }

        static void RunCoroutines()
        {
            coroutines.RemoveAll(c => c.done || !c.owner);
            foreach (Coroutine c in coroutines.ToArray())
            {
                if (!c.Due || !c.owner) continue;
                try { c.Resume(); }
                catch (Exception e) { c.done = true; Report(e); }
            }
        }

        /// <summary>Calls a message or invoked method by name, private ones too, as Unity does; what it throws is logged.</summary>
        internal static void Call(MonoBehaviour mb, string message, object arg = null)
        {
            MethodInfo m = FindMessage(mb.GetType(), message);
            if (m == null) return;
            try { m.Invoke(mb, m.GetParameters().Length == 0 ? null : new[] { arg }); }
            catch (TargetInvocationException e) { Report(e.InnerException); }
        }

        static MethodInfo FindMessage(Type type, string message)
        {
            if (!messages.TryGetValue(type, out var table)) messages[type] = table = new Dictionary<string, MethodInfo>();
            if (table.TryGetValue(message, out MethodInfo found)) return found;
            for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
                found = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(m => m.Name == message && m.GetParameters().Length <= 1);
            return table[message] = found;
        }

        internal static void Report(Exception e)
        {
            Exceptions.Add(e);
            Debug.LogException(e);
        }

        internal static void Write(LogType type, object message)
        {
            string text = message?.ToString() ?? "Null";
            Logged?.Invoke(type, text);
            if (LogToConsole) Console.WriteLine(text);
        }
    }
}
