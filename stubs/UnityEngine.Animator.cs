// Stand-in for Unity's Animator: no animation is played; bool and float parameters are kept and read back, by name or id.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        Dictionary<int, bool> bools = new Dictionary<int, bool>();
        Dictionary<int, float> floats = new Dictionary<int, float>();

        // A copy made by Instantiate gets its own parameters.
        internal override void OnAdded()
        {
            bools = new Dictionary<int, bool>(bools);
            floats = new Dictionary<int, float>(floats);
        }

        public static int StringToHash(string name)
        {
            int h = 17;
            foreach (char c in name)
                h = h * 31 + c;
            return h;
        }

        public void SetBool(string name, bool value) { SetBool(StringToHash(name), value); }
        public void SetBool(int id, bool value) { bools[id] = value; }
        public bool GetBool(string name) { return GetBool(StringToHash(name)); }
        public bool GetBool(int id) { return bools.TryGetValue(id, out bool v) && v; }
        public void SetFloat(string name, float value) { SetFloat(StringToHash(name), value); }
        public void SetFloat(int id, float value) { floats[id] = value; }
        public float GetFloat(string name) { return GetFloat(StringToHash(name)); }
        public float GetFloat(int id) { return floats.TryGetValue(id, out float v) ? v : 0f; }
    }
}
