/*
 * At Awake, collects the ShortcutCommand components on its own GameObject and computes each
 * command's modifier mask.
 */
using UnityEngine;
using System.Collections.Generic;

namespace WelreNo
{
    public class ShortcutManager : Singleton<ShortcutManager>
    {
        public List<ShortcutCommand> shortcutCommands { get; private set; }

        void Awake()
        {
            // Set directly, so Instance does not need a scene search.
            ShortcutManager.instance = this;
            shortcutCommands = new List<ShortcutCommand>();

            ShortcutCommand[] scs = GetComponents<ShortcutCommand>();

            foreach (ShortcutCommand sc in scs)
            {
                // Starts from None so that each flag adds its modifier; for example, shift and alt
                // give Shift | Alt.
                sc.modifiers = EventModifiers.None;
                if (sc.shift) sc.modifiers |= EventModifiers.Shift;
                if (sc.control) sc.modifiers |= EventModifiers.Control;
                if (sc.alt) sc.modifiers |= EventModifiers.Alt;
                if (sc.function) sc.modifiers |= EventModifiers.FunctionKey;
                this.shortcutCommands.Add(sc);
            }
        }
    }
}
