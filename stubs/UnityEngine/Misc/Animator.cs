// Stand-in for the Unity engine: Animator (no state machine; the parameters set are kept). Not the engine.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        [NonSerialized] private Dictionary<string, bool> m_Bools = new Dictionary<string, bool>();
        [NonSerialized] private Dictionary<string, float> m_Floats = new Dictionary<string, float>();
        [NonSerialized] private Dictionary<string, int> m_Triggers = new Dictionary<string, int>();

        public Dictionary<string, bool> bools => m_Bools;
        public Dictionary<string, float> floats => m_Floats;
        // How many times each trigger was set (nothing consumes them here).
        public Dictionary<string, int> triggers => m_Triggers;

        public void SetBool(string name, bool value) => m_Bools[name] = value;
        public bool GetBool(string name) => m_Bools.TryGetValue(name, out var v) && v;
        public void SetFloat(string name, float value) => m_Floats[name] = value;
        public float GetFloat(string name) => m_Floats.TryGetValue(name, out var v) ? v : 0f;

        public void SetTrigger(string name)
        {
            m_Triggers.TryGetValue(name, out var n);
            m_Triggers[name] = n + 1;
        }
    }
}
