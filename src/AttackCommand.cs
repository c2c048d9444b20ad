/*
 * Adds an attack-type SelectionOrderContext to the GUI manager's input contexts each time the
 * shortcut command fires.
 */
using UnityEngine;
using WelreNo;

public class AttackCommand : ShortcutCommand
{
	public AttackCommand() : base()
	{
	}

	public override void OnCommand()
	{
		SelectionOrderContext ctx = new SelectionOrderContext(Order.Type.Attack);
		Singleton<GUIManager>.Instance.AddInputContext(ctx);
	}

}
