// Part of the small working replacement of the ZSerializer save library (its own code written from
// its callers in src/): the base class of every persistent script, the marker attribute and
// interface, the base of the generated ...ZSerializer classes, and ZDictionary.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace ZSerializer
{
    public interface IZSerializable
    {
        void OnPreSave();
        void OnPostSave();
        void OnPreLoad();
        void OnPostLoad();
    }

    /// <summary>A field that the save leaves out.</summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class NonZSerialized : Attribute { }

    /// <summary>A script whose state the save library captures and restores through its generated ZSerializer class.</summary>
    public class PersistentMonoBehaviour : MonoBehaviour, IZSerializable
    {
        [SerializeField] private int groupID;
        [SerializeField] private bool autoSync = true;

        public virtual void OnPreSave() { }
        public virtual void OnPostSave() { }
        public virtual void OnPreLoad() { }
        public virtual void OnPostLoad() { }
    }

    /// <summary>A dictionary held as two lists, so it can be written to a save.</summary>
    [Serializable]
    public class ZDictionary<TKey, TValue>
    {
        public List<TKey> keys = new List<TKey>();
        public List<TValue> values = new List<TValue>();

        public static explicit operator ZDictionary<TKey, TValue>(Dictionary<TKey, TValue> dictionary) =>
            dictionary == null ? null : new ZDictionary<TKey, TValue> { keys = dictionary.Keys.ToList(), values = dictionary.Values.ToList() };

        public static explicit operator Dictionary<TKey, TValue>(ZDictionary<TKey, TValue> z) =>
            z?.keys.Zip(z.values, (k, v) => (k, v)).ToDictionary(p => p.k, p => p.v);
    }
}

namespace ZSerializer.Internal
{
    /// <summary>The base of the generated classes: each captures one component's fields and writes them back.</summary>
    [Serializable]
    public abstract class ZSerializer
    {
        public string ZUID;
        public string GOZUID;

        protected ZSerializer(string ZUID, string GOZUID)
        {
            this.ZUID = ZUID;
            this.GOZUID = GOZUID;
        }

        public abstract void RestoreValues(Component component);
    }
}

namespace ZSerializer.Attributes
{
    /// <summary>Placeholder: src/ only names this namespace in a using.</summary>
    internal sealed class Placeholder { }
}
