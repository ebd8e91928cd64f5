// Stand-in for Unity's UnityEngine.Animator: keeps the parameters, triggers and state the scripts set. There are
// no clips, so nothing animates and no animation event fires by itself.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        internal readonly Dictionary<string, bool> bools = new Dictionary<string, bool>();
        internal readonly Dictionary<string, int> ints = new Dictionary<string, int>();
        internal readonly HashSet<string> triggers = new HashSet<string>();
        internal string state = "";
        internal RuntimeAnimatorController _controller;

        public RuntimeAnimatorController runtimeAnimatorController
        {
            get { return _controller; }
            set { _controller = value; }
        }

        public void SetTrigger(string name) { triggers.Add(name); }
        public void ResetTrigger(string name) { triggers.Remove(name); }
        public void SetBool(string name, bool value) { bools[name] = value; }
        public void SetInteger(string name, int value) { ints[name] = value; }
        public void Play(string stateName) { state = stateName; }
    }
}
