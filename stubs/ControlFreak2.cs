// Stand-in for Control Freak 2 (ControlFreak2): CFCursor, its cursor state, kept as readable values.
using UnityEngine;

namespace ControlFreak2
{
    public static class CFCursor
    {
        public static CursorLockMode lockState;
        public static bool visible = true;
    }
}
