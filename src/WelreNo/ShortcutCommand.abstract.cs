/*
 * Base component for a keyboard shortcut. The key, event type and modifier flags describe the
 * binding, and ShortcutManager folds the four flags into modifiers at startup.
 */
using UnityEngine;

namespace WelreNo
{
    public abstract class ShortcutCommand : MonoBehaviour
    {
        public bool enabled;
        public EventType type;
        public KeyCode keycode;

        public bool shift;
        public bool control;
        public bool alt;
        public bool function;
        public EventModifiers modifiers { get; set; }

        public abstract void OnCommand();
    }
}
