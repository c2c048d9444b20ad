/*
 * Starts a move order by pushing a selection order context onto the GUI input.
 */
using WelreNo;

public class MoveCommand : ShortcutCommand
{
	public override void OnCommand()
	{
		SelectionOrderContext context = new SelectionOrderContext(Order.Type.Move);
		GUIManager.Instance.AddInputContext(context);
	}
}
