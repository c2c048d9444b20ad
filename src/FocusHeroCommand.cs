/*
 * Selects one hero alone on first use. When that hero is already the only selected unit, it moves
 * the main camera onto it instead.
 */
using WelreNo;
using UnityEngine;

public class FocusHeroCommand : ShortcutCommand
{
	/**
	* Variables
	*/
	public int heroIndex;
	private GameManager gm;
	
	private void Awake()
	{
		this.gm = GameManager.Instance;
	}
	
	/**
	* Controler
	*/
	public override void OnCommand()
	{
		if (this.gm.heroes.Length <= this.heroIndex)
			return;
		
		// The camera moves back along its view axis and keeps its height and angle: a height gap
		// of 10 with forward.y -0.5 puts it 20 units back.
		if (this.gm.selectionsUnits[(int)Player.Human].Count == 1 && this.gm.selectionsUnits[(int)Player.Human][0] == this.gm.heroes[this.heroIndex])
			Camera.main.transform.position = this.gm.selectionsUnits[(int)Player.Human][0].transform.position + -Camera.main.transform.forward *
				Mathf.Abs((Camera.main.transform.position.y - this.gm.selectionsUnits[(int)Player.Human][0].transform.position.y) / Camera.main.transform.forward.y);
		else
		{
			this.gm.selectionsUnits[(int)Player.Human].Clear();
			this.gm.selectionsUnits[(int)Player.Human].Add(this.gm.heroes[this.heroIndex]);
			GlobalHooks.OnSelection();
		}
	}
}
