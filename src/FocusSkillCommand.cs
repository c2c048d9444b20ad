/*
 * Focuses skill slot skillIndex of the first selected unit if that skill exists and can focus, and
 * then uses up the GUI event. Nothing happens when nothing is selected or when that unit has no
 * skills.
 */
using WelreNo;
using UnityEngine;
using System.Collections.Generic;

public class FocusSkillCommand : ShortcutCommand
{
	public int skillIndex;
	private GameManager gm;
	
	private void Awake()
	{
		this.gm = GameManager.Instance;
	}
	
	public override void OnCommand()
	{
		if (this.gm.selectionsUnits[(int)Player.Human].Count == 0 || this.gm.selectionsUnits[(int)Player.Human][0].skills == null)
			return;

		List<SkillSlot> slots = this.gm.selectionsUnits[(int)Player.Human][0].skills.slots;

		if (slots[skillIndex].skill != null && slots[skillIndex].skill.CanFocus())
		{
			slots[skillIndex].skill.OnFocus();
			Event.current.Use();
		}
	}
}
