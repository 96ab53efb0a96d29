// Stand-in for UnityEngine.GameObject, Component, Behaviour and MonoBehaviour: components found by
// type, activation that sends Awake / OnEnable / OnDisable as Unity does, and the MonoBehaviour's
// coroutines and Invoke, run by the host's player loop in scaled time.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        static readonly List<GameObject> registry = new List<GameObject>();
        [NonSerialized] internal readonly List<Component> components = new List<Component>();
        [NonSerialized] readonly Transform ownTransform;
        [NonSerialized] bool active = true;
        /// <summary>Set on the root of a prefab asset: it lives outside the scene.</summary>
        [NonSerialized] internal bool isAsset;
        [NonSerialized] public string tag = "Untagged";
        [NonSerialized] public int layer;

        public GameObject(string name)
        {
            this.name = name;
            ownTransform = new Transform();
            Attach(ownTransform);
            registry.Add(this);
        }

        /// <summary>Every live scene object, inactive ones too (prefab assets are left out).</summary>
        internal static IEnumerable<GameObject> All => registry.Where(go => !go.destroyed && !go.IsAssetPart).ToArray();
        internal static void Forget(GameObject go) => registry.Remove(go);

        public Transform transform => ownTransform;
        public bool activeSelf => active;
        internal bool IsAssetPart => ownTransform.parent != null ? ownTransform.parent.gameObject.IsAssetPart : isAsset;
        public bool activeInHierarchy => active && !destroyed && (ownTransform.parent != null ? ownTransform.parent.gameObject.activeInHierarchy : !isAsset);

        public void SetActive(bool value)
        {
            if (value == active) return;
            bool was = activeInHierarchy;
            active = value;
            if (was != activeInHierarchy) Host.ActivationChanged(this, !was);
        }

        internal void Attach(Component c)
        {
            c.owner = this;
            components.Add(c);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type)
        {
            Component c = Make(type);
            if (activeInHierarchy) Host.Awaken(c);
            return c;
        }

        /// <summary>A new component of that type on this object, its field initialisers run, not yet awake.</summary>
        internal Component Make(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            Attach(c);
            if (c is MonoBehaviour mb) Host.Register(mb);
            return c;
        }

        public T GetComponent<T>() => components.Where(c => !c.destroyed).OfType<T>().FirstOrDefault();
        public T[] GetComponents<T>() => components.Where(c => !c.destroyed).OfType<T>().ToArray();

        /// <summary>Depth first from this object, which is always searched; inactive children are skipped unless asked for.</summary>
        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            void Walk(GameObject go)
            {
                found.AddRange(go.GetComponents<T>());
                foreach (Transform child in go.transform)
                    if (includeInactive || child.gameObject.activeSelf) Walk(child.gameObject);
            }
            Walk(this);
            return found.ToArray();
        }
        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();

        /// <summary>Active objects only, by name.</summary>
        public static GameObject Find(string name) => All.FirstOrDefault(go => go.activeInHierarchy && go.name == name);

        /// <summary>Calls the named message, with or without its one argument, on each of this object's scripts.</summary>
        internal void SendToBehaviours(string message, object arg)
        {
            foreach (MonoBehaviour mb in GetComponents<MonoBehaviour>()) Host.Call(mb, message, arg);
        }
    }

    public class Component : Object
    {
        [NonSerialized] internal GameObject owner;
        public GameObject gameObject => owner;
        public Transform transform => owner.transform;
        public override string name { get => owner.name; set => owner.name = value; }
        public T GetComponent<T>() => owner.GetComponent<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => owner.GetComponentInChildren<T>(includeInactive);
    }

    public class Behaviour : Component
    {
        [NonSerialized] bool isEnabled = true;
        [NonSerialized] internal bool awoken, started;

        public bool enabled
        {
            get => isEnabled;
            set
            {
                if (value == isEnabled) return;
                isEnabled = value;
                if (awoken && !destroyed && gameObject.activeInHierarchy && this is MonoBehaviour mb)
                    Host.Call(mb, value ? "OnEnable" : "OnDisable", null);
            }
        }
        public bool isActiveAndEnabled => isEnabled && !destroyed && gameObject.activeInHierarchy;
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (!gameObject.activeInHierarchy)
            {
                Debug.LogError($"Coroutine couldn't be started because the the game object '{name}' is inactive!");
                return null;
            }
            var c = new Coroutine(this, routine);
            Host.coroutines.Add(c);
            c.Resume();
            return c;
        }
        public void StopAllCoroutines()
        {
            foreach (Coroutine c in Host.coroutines) if (c.owner == this) c.done = true;
        }

        /// <summary>Calls the named method after delay seconds of scaled time, unless this script is destroyed first.</summary>
        public void Invoke(string methodName, float time) => Host.invokes.Add(new Host.PendingInvoke(this, methodName, Time.time + time));
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) => this.seconds = seconds;
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        float resumeTime;
        int resumeFrame;
        Coroutine awaited;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }

        internal bool Due => !done && Time.time >= resumeTime && Host.FrameCount >= resumeFrame && (awaited == null || awaited.done);

        /// <summary>Runs the routine to its next yield and notes when it wants to go on.</summary>
        internal void Resume()
        {
            awaited = null;
            while (!done)
            {
                if (!stack.Peek().MoveNext())
                {
                    stack.Pop();
                    if (stack.Count == 0) done = true;
                    continue;
                }
                object current = stack.Peek().Current;
                resumeFrame = Host.FrameCount + 1;
                resumeTime = 0;
                if (current is WaitForSeconds w) resumeTime = Time.time + w.seconds;
                else if (current is Coroutine c) awaited = c;
                else if (current is IEnumerator nested) { stack.Push(nested); continue; }
                return;
            }
        }
    }
}
