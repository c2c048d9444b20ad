/*
 * Starts a patrol order by pushing a selection order context onto the GUI input.
 */
using WelreNo;

public class PatrolCommand : ShortcutCommand
{
    public override void OnCommand()
    {
        SelectionOrderContext context = new SelectionOrderContext(Order.Type.Patrol);
        GUIManager.Instance.AddInputContext(context);
    }
}
