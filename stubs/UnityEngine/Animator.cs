// Stand-in for Unity's Animator: keeps the parameters the scripts set; no animation is played.
// Not Unity's code: written from how the game's scripts use it.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        /// <summary>
        /// Stores any name; Unity warns about parameters that don't exist.
        /// </summary>
        public void SetBool(string name, bool value) => bools[name] = value;
        public bool GetBool(string name) => bools.TryGetValue(name, out var v) && v;
    }
}
