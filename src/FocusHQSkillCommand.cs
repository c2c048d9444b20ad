/*
 * Focuses the skill in slot skillIndex of the headquarters' skill set, if one is there and
 * CanFocus allows it, and then uses up the current GUI event.
 */
using WelreNo;
using UnityEngine;
using System.Collections.Generic;

public class FocusHQSkillCommand : ShortcutCommand
{
	public Skills headQuarterSkills;
	public int skillIndex;
	
	public override void OnCommand()
	{
		List<SkillSlot> slots = this.headQuarterSkills.slots;
		
		if (slots[skillIndex].skill != null && slots[skillIndex].skill.CanFocus())
		{
			slots[skillIndex].skill.OnFocus();
			Event.current.Use();
		}
	}
}
