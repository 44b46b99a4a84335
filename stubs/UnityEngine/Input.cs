// Stand-in for Unity's UnityEngine.Input: keys and mouse button 0 as the host feeds them; edges last one frame.
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127, UpArrow = 273, DownArrow = 274, RightArrow = 275, LeftArrow = 276, Menu = 319,
        Mouse0 = 323, Mouse1 = 324, Mouse2 = 325
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>();
        static bool mouseHeld, mouseDown, mouseUp;

        public static Vector3 mousePosition { get; private set; }
        public static bool GetKeyDown(KeyCode k) { return down.Contains(k); }
        /// <summary>
        /// Only button 0 is tracked here, so buttons 1 and 2 always read false, while Unity reports
        /// them.
        /// </summary>
        public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
        public static bool GetMouseButton(int button) { return button == 0 && mouseHeld; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }

        public static void HostKeyDown(KeyCode k) { if (held.Add(k)) down.Add(k); }
        public static void HostKeyUp(KeyCode k) { held.Remove(k); }
        public static void HostMouse(Vector3 pos, bool pressed)
        {
            mousePosition = pos;
            if (pressed && !mouseHeld) mouseDown = true;
            if (!pressed && mouseHeld) mouseUp = true;
            mouseHeld = pressed;
        }

        internal static void EndFrame() { down.Clear(); mouseDown = mouseUp = false; }
        internal static void Reset() { EndFrame(); held.Clear(); mouseHeld = false; mousePosition = Vector3.zero; }
    }
}
