// Stand-in for the Unity engine: Input, read from the state the host sets between frames. Not the engine.
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Input
    {
        // Held state, and the frame in which each key, button or mouse button went down or up.
        internal static readonly HashSet<object> held = new HashSet<object>();
        internal static readonly Dictionary<object, int> downFrame = new Dictionary<object, int>();
        internal static readonly Dictionary<object, int> upFrame = new Dictionary<object, int>();
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static Vector3 mousePosition { get; internal set; }

        internal static void Set(object control, bool down)
        {
            if (down == held.Contains(control))
            {
                return;
            }
            if (down)
            {
                held.Add(control);
                downFrame[control] = Time.frameCount + 1;
            }
            else
            {
                held.Remove(control);
                upFrame[control] = Time.frameCount + 1;
            }
        }

        internal static void Clear()
        {
            held.Clear();
            downFrame.Clear();
            upFrame.Clear();
            axes.Clear();
            mousePosition = Vector3.zero;
        }

        private static bool Down(object control) => downFrame.TryGetValue(control, out int frame) && frame == Time.frameCount;
        private static bool Up(object control) => upFrame.TryGetValue(control, out int frame) && frame == Time.frameCount;

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => Down(key);
        /// <summary>
        /// Unknown names read false here; Unity throws ArgumentException for a button not set up in
        /// the Input Manager.
        /// </summary>
        public static bool GetButton(string buttonName) => held.Contains(buttonName);
        public static bool GetButtonDown(string buttonName) => Down(buttonName);
        public static bool GetMouseButtonDown(int button) => Down(button);
        public static bool GetMouseButtonUp(int button) => Up(button);
        /// <summary>
        /// Unknown axes read 0 and values come back unsmoothed; Unity throws for unknown axes and
        /// smooths keyboard input.
        /// </summary>
        public static float GetAxis(string axisName) => axes.TryGetValue(axisName, out float value) ? value : 0;
    }

    public enum KeyCode
    {
        None,
        Backspace, Tab, Return, Escape, Space, Delete,
        Alpha0, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow, DownArrow, RightArrow, LeftArrow,
        F1, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        LeftShift, RightShift, LeftControl, RightControl, LeftAlt, RightAlt,
        Mouse0, Mouse1, Mouse2
    }

    public enum CursorLockMode
    {
        None,
        Locked,
        Confined
    }

    public static class Cursor
    {
        public static CursorLockMode lockState { get; set; }
        public static bool visible { get; set; } = true;
    }

    public static class Screen
    {
        public static int width => 1920;
        public static int height => 1080;
    }

    public static class Application
    {
        public static bool isPlaying => true;

        /// <summary>
        /// Only sets the flag Host.Run checks; Unity closes the player.
        /// </summary>
        public static void Quit() => Host.QuitRequested = true;
    }
}
