/*
 * Rotates the human player's selection one place left and then fires the selection hook, so A, B,
 * C becomes B, C, A. An empty selection stays empty, but the hook still fires.
 */
using WelreNo;
using UnityEngine;

public class FocusNextSelectionCommand : ShortcutCommand
{
	private GameManager gm;
	
	private void Awake()
	{
		this.gm = GameManager.Instance;
	}
	
	public override void OnCommand()
	{
		Unit firstUnit = null;
		
		if (this.gm.selectionsUnits[(int)Player.Human].Count > 0)
			firstUnit = this.gm.selectionsUnits[(int)Player.Human][0];
		
		for (int i = 0; i < this.gm.selectionsUnits[(int)Player.Human].Count - 1; i++)
			this.gm.selectionsUnits[(int)Player.Human][i] = this.gm.selectionsUnits[(int)Player.Human][i + 1];
		
		if (firstUnit != null)
			this.gm.selectionsUnits[(int)Player.Human][this.gm.selectionsUnits[(int)Player.Human].Count - 1] = firstUnit;
		
		GlobalHooks.OnSelection();
	}
}
