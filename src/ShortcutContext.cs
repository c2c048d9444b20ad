/*
 * Background context that runs keyboard shortcuts. On each event that is not layout or repaint, it
 * compares the event type, key code and modifiers with each ShortcutCommand from the
 * ShortcutManager singleton. It runs the first exact match and consumes the event.
 */
using WelreNo;
using WelreNo.ScriptEngine;
using UnityEngine;

public class ShortcutContext : InputContext
{
    private ShortcutManager sm;

    public ShortcutContext() : base("ShortcutContext", Type.Background)
    {
        sm = Singleton<ShortcutManager>.Instance;
    }

    public override object Clone()
    {
        return new ShortcutContext();
    }

    public override bool OnGUI()
    {
        // on pause, only layout and repaint
        if (gameManager.timeScale == 0.0f && Event.current.type != EventType.Layout && Event.current.type != EventType.Repaint)
            return false;

        // Shortcuts are tested only against input events, never against layout or repaint passes.
        if (Event.current.type == EventType.Repaint || Event.current.type == EventType.Layout)
            return false;
        
        // Modifiers must match exactly, so Ctrl+Shift+K does not fire a command bound to Ctrl+K.
        // Only the first match runs.
        foreach (ShortcutCommand sc in sm.shortcutCommands)
            if (Event.current.type == sc.type && Event.current.keyCode == sc.keycode && Event.current.modifiers == sc.modifiers)
            {
                sc.OnCommand();

                return true;
            }

        return false;
    }
}
