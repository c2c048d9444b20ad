// Stand-in for the Unity engine (UnityEngine): Input fed by the host, the OnGUI Event, key codes. Not Unity's code.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127,
        UpArrow = 273, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
        F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
        Mouse0 = 323, Mouse1, Mouse2
    }

    public enum EventType
    {
        MouseDown = 0, MouseUp = 1, MouseMove = 2, MouseDrag = 3, KeyDown = 4, KeyUp = 5, ScrollWheel = 6,
        Repaint = 7, Layout = 8, Ignore = 11, Used = 12,
        mouseDown = 0, mouseUp = 1, mouseDrag = 3
    }

    [Flags]
    public enum EventModifiers { None = 0, Shift = 1, Control = 2, Alt = 4, Command = 8, Numeric = 16, CapsLock = 32, FunctionKey = 64 }

    public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

    public class Event
    {
        public static Event current;
        public EventType type;
        public Vector2 mousePosition;
        public int button;
        public KeyCode keyCode;
        public EventModifiers modifiers;

        public bool isKey { get { return type == EventType.KeyDown || type == EventType.KeyUp; } }
        public bool isMouse { get { return type == EventType.MouseDown || type == EventType.MouseUp || type == EventType.MouseDrag || type == EventType.MouseMove; } }
        public void Use() { type = EventType.Used; }
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), before = new HashSet<KeyCode>();
        static readonly bool[] buttons = new bool[3], buttonsBefore = new bool[3];
        static Vector2 guiMouse, guiMouseBefore;
        static float scroll;
        static readonly Dictionary<string, KeyCode> virtualButtons = new Dictionary<string, KeyCode>
        {
            { "Escape", KeyCode.Escape }
        };

        // Host side: the mouse in GUI coordinates (y down from the top), buttons, keys and the wheel.
        public static void SetMouse(float x, float y) { guiMouse = new Vector2(x, y); }
        public static void SetMouseButton(int button, bool down) { buttons[button] = down; }
        public static void SetKey(KeyCode key, bool down) { if (down) held.Add(key); else held.Remove(key); }
        public static void SetScroll(float value) { scroll = value; }

        internal static void Clear()
        {
            held.Clear(); before.Clear(); scroll = 0f;
            for (int i = 0; i < buttons.Length; i++) buttons[i] = buttonsBefore[i] = false;
        }
        internal static void EndFrame()
        {
            before.Clear();
            before.UnionWith(held);
            Array.Copy(buttons, buttonsBefore, buttons.Length);
            guiMouseBefore = guiMouse;
            scroll = 0f;
        }

        // The OnGUI events of this frame: each input event that changed after a Layout, then Layout and Repaint.
        internal static IEnumerable<Event> FrameEvents()
        {
            var input = new List<Event>();
            for (int b = 0; b < buttons.Length; b++)
            {
                if (buttons[b] && !buttonsBefore[b]) input.Add(Make(EventType.MouseDown, b));
                else if (buttons[b] && guiMouse != guiMouseBefore) input.Add(Make(EventType.MouseDrag, b));
            }
            foreach (KeyCode k in held) if (!before.Contains(k)) input.Add(Make(EventType.KeyDown, 0, k));
            for (int b = 0; b < buttons.Length; b++)
                if (!buttons[b] && buttonsBefore[b]) input.Add(Make(EventType.MouseUp, b));
            foreach (KeyCode k in before) if (!held.Contains(k)) input.Add(Make(EventType.KeyUp, 0, k));
            if (scroll != 0f) input.Add(Make(EventType.ScrollWheel));
            input.Add(Make(EventType.Repaint));
            foreach (Event e in input)
            {
                yield return Make(EventType.Layout);
                yield return e;
            }
        }

        static Event Make(EventType type, int button = 0, KeyCode key = KeyCode.None)
        {
            EventModifiers mods = EventModifiers.None;
            if (held.Contains(KeyCode.LeftShift) || held.Contains(KeyCode.RightShift)) mods |= EventModifiers.Shift;
            if (held.Contains(KeyCode.LeftControl) || held.Contains(KeyCode.RightControl)) mods |= EventModifiers.Control;
            if (held.Contains(KeyCode.LeftAlt) || held.Contains(KeyCode.RightAlt)) mods |= EventModifiers.Alt;
            if (key >= KeyCode.UpArrow && key <= KeyCode.F12) mods |= EventModifiers.FunctionKey;
            return new Event { type = type, button = button, keyCode = key, modifiers = mods, mousePosition = guiMouse };
        }

        public static Vector3 mousePosition { get { return new Vector3(guiMouse.x, Screen.height - guiMouse.y, 0f); } }

        public static bool GetKey(KeyCode key) { return held.Contains(key); }
        public static bool GetKeyDown(KeyCode key) { return held.Contains(key) && !before.Contains(key); }

        /// <summary>
        /// Only the Escape button exists here, and any other name throws, even one that a Unity
        /// project defines in its Input Manager.
        /// </summary>
        public static bool GetButton(string name)
        {
            if (!virtualButtons.TryGetValue(name, out KeyCode key)) throw new ArgumentException("Input Button " + name + " is not setup.");
            return GetKey(key);
        }

        /// <summary>
        /// Only the Mouse ScrollWheel axis exists here, and it gives the raw value set by the host;
        /// other names throw, even where a Unity project's Input Manager defines them.
        /// </summary>
        public static float GetAxis(string name)
        {
            if (name == "Mouse ScrollWheel") return scroll;
            throw new ArgumentException("Input Axis " + name + " is not setup.");
        }

        public static bool GetMouseButton(int button) { return buttons[button]; }
        public static bool GetMouseButtonDown(int button) { return buttons[button] && !buttonsBefore[button]; }
        public static bool GetMouseButtonUp(int button) { return !buttons[button] && buttonsBefore[button]; }
    }
}
