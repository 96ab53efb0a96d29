// Stand-in for Unity's UnityEngine.Events: the UnityAction delegates and UnityEvent with runtime
// listeners only (the editor's persistent listeners do not exist here, and a copied event starts empty).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public class UnityEvent
    {
        [NonSerialized] List<UnityAction> listeners;
        List<UnityAction> Listeners => listeners ??= new List<UnityAction>();

        public void AddListener(UnityAction call) => Listeners.Add(call);
        /// <summary>Calls the listeners present when the call starts, in the order they were added.</summary>
        public void Invoke()
        {
            foreach (UnityAction call in Listeners.ToArray()) call();
        }
    }

    [Serializable]
    public class UnityEvent<T0>
    {
        [NonSerialized] List<UnityAction<T0>> listeners;
        List<UnityAction<T0>> Listeners => listeners ??= new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) => Listeners.Add(call);
        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> call in Listeners.ToArray()) call(arg0);
        }
    }
}
