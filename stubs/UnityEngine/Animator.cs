// Stand-in for Unity's Animator: there is no controller or animation, only the parameters. A trigger
// stays set (and reads as true through GetBool) until ResetTrigger, as with no transition to consume it.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> parameters = new Dictionary<string, bool>();

        public void SetTrigger(string name) => parameters[name] = true;
        public void ResetTrigger(string name) => parameters[name] = false;
        public void SetBool(string name, bool value) => parameters[name] = value;
        public bool GetBool(string name) => parameters.TryGetValue(name, out bool value) && value;
    }
}
