// Stand-in for the Control Freak 2 touch-controls asset: its keys stand for the on-screen pad and
// hand on to UnityEngine.Input. See README.md.
using UnityEngine;

namespace ControlFreak2
{
    public static class CF2Input
    {
        public static bool GetKey(KeyCode key) { return Input.GetKey(key); }
        public static bool GetKeyDown(KeyCode key) { return Input.GetKeyDown(key); }
        public static bool GetKeyUp(KeyCode key) { return Input.GetKeyUp(key); }
    }
}
