// Part of the plain stand-in for the Unity engine (rendering state): the animator, playing no clips; own code written from the callers.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Keeps its parameters; triggers read back through GetBool until reset. It plays no clips.</summary>
    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> parameters = new Dictionary<string, bool>();

        public void SetBool(string name, bool value) { parameters[name] = value; }
        public bool GetBool(string name) { return parameters.TryGetValue(name, out bool v) && v; }
        public void SetTrigger(string name) { parameters[name] = true; }
        public void ResetTrigger(string name) { parameters[name] = false; }
    }
}
