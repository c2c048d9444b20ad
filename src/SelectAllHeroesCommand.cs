/*
 * Replaces the human player's selection with every hero, in array order, and then fires the
 * selection hook.
 */
using WelreNo;
using UnityEngine;

public class SelectAllHeroesCommand : ShortcutCommand
{
	private GameManager gm;
	
	private void Awake()
	{
		this.gm = GameManager.Instance;
	}
	
	public override void OnCommand()
	{
		this.gm.selectionsUnits[(int)Player.Human].Clear();
		
		foreach (Unit u in this.gm.heroes)
			this.gm.selectionsUnits[(int)Player.Human].Add(u);
		
		GlobalHooks.OnSelection();
	}
}
