/*
 * Draws a row of buttons that each toggle another GUI component; enabling one disables the rest
 * and slides it up from the screen's bottom edge. Awake reads each target's position placer
 * through reflection, stores its resting y in pixels and disables the target. A button's icon
 * switches to its disable texture when no unit with skills is selected, or to its special texture
 * when the selected unit has a skill it can take.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using WelreNo;

public class GUIToggleScripts : GUIComponent
{
	[System.Serializable]
	public class ToggleScript
	{
		public GUIComponent	script;		// The script that will be toggled

		public Texture2D	icon;

		public Texture2D	disable;
		public Texture2D	special;

		public	float		realYOffset {get; set;}

		public	GUIPlacer	placer 	{get; set;}
	};

	public List<ToggleScript>	GUIs;

	public GUIPlacer			position;

	GameManager					gm;

	public Rect					rect;

	void Reset()
	{
		position = new GUIPlacer("Toggle Scripts");
	}

	void Awake()
	{
		gm = Singleton<GameManager>.Instance;

		foreach (var gui in GUIs)
		{
			if (gui.script == null)
				continue;

			// Each target needs a public field named position holding a GUIPlacer.
			System.Reflection.	FieldInfo	f = gui.script.GetType().GetField("position");
			GUIPlacer				location = f.GetValue(gui.script) as GUIPlacer;

			gui.placer = location;
			gui.realYOffset = location.y.GetRealValue(Screen.height);

			gui.script.enabled = false;
		}
	}

	public override void OnNGNGUI()
	{
		position.ProcessLoopData(GUIs.Count, ref rect);

		foreach (var gui in GUIs)
		{
			if (GUI.Button(rect, string.Empty, GUI.skin.label) && gui.script != null)
			{
				if (!gui.script.enabled)
				{
					gui.script.enabled = true;

					// Any slide still running is stopped before the new one starts.
					StopAllCoroutines();
					StartCoroutine(ScrollUp(gui.placer, gui.realYOffset));

					DisableOthersExcept(gui);
				}
				else
					gui.script.enabled = false;

				// Leaving after a click skips drawing the remaining buttons for this pass.
				break;
			}

			if (gui.disable != null && (gm.selectionsUnits[0].Count == 0 || gm.selectionsUnits[0][0].skills == null || gm.selectionsUnits[0][0] == gm.headQuarter))
			{
				GUI.DrawTexture(rect, gui.disable);
			}
			else if (gui.special != null && gm.selectionsUnits[0].Count > 0 && gm.selectionsUnits[0][0].skills != null && GotSkillToUp(gm.selectionsUnits[0][0]))
			{
				GUI.DrawTexture(rect, gui.special);
			}
			else
			{
				GUI.DrawTexture(rect, gui.icon);
			}

			rect.x += position.xLoop;
			rect.y += position.yLoop;
		}
	}
	
	public void DisableOthersExcept(ToggleScript exception)
	{
		foreach (var gui in GUIs)
		{
			if (gui != exception && gui.script != null)
				gui.script.enabled = false;
		}
	}

	public IEnumerator ScrollUp(GUIPlacer position, float realYOffset)
	{
		float time = 0.02f;
		float step;

		if (position.y.placement == GUIPlacer.Coord.PLACEMENT.Relative)
		{
			// The slide takes about 15 steps of 0.02 s from the bottom edge to the resting y. For
			// example, a resting y of 600 on a 1000-pixel screen steps 0.0267 from 1 to 0.6 in
			// relative mode, or 26.7 pixels from 1000 in absolute mode.
			step = ((Screen.height - realYOffset) / Screen.height) / 15;
			position.y.value = 1;
			realYOffset /= Screen.height;
		}
		else
		{
			step = (Screen.height - realYOffset) / 15;
			position.y.value = Screen.height;
		}

		position.ProcessCachedVariables();

		yield return new WaitForSeconds(time);
		while (position.y.value >= realYOffset)
		{
			position.y.value -= step;

			// The last step is clamped so the panel stops exactly at its resting y.
			if (position.y.value <= realYOffset)
			{
				position.y.value = realYOffset;
				position.ProcessCachedVariables();

				break;
			}

			position.ProcessCachedVariables();
			yield return new WaitForSeconds(time);
		}
	}
	/// <summary>
	/// Returns true as soon as any empty slot has a root skill whose requirements all pass for the
	/// unit.
	/// </summary>
	private bool GotSkillToUp(Unit u)
	{
		Skills skills = u.skills;
		foreach (var slot in skills.slots)
		{
			foreach (var successor in slot.rootSkills)
			{
					if (slot.skill != null)
					{
						continue;
					}
					else
					{
						bool usable = true;
						foreach (var condition in successor.requirements.conditions)
						{
							if (!condition.Check(u))
							{
								usable = false;
								break;
							}
						}
						if (usable)
						{
							return true;
						}
					}
			}
		}
		return false;
	}
}
