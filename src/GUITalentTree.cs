/*
 * Draws the skill choices of the first selected unit over a background panel, unless nothing is
 * selected or that unit is the headquarter. Slots step baseRect by the placer's loop offsets, and
 * each root skill in a slot is shifted further by the multi-successor offsets. Clicking a usable
 * skill upgrades the slot and animates its icon toward that slot's place in skillsComponent's bar.
 * The hovered skill's tooltip is drawn last, so it sits above every icon.
 */
using UnityEngine;

using WelreNo;
using WelreNo.Conditions.SkillSuccessor;

public class GUITalentTree : GUIComponent
{
	public GUIUnitSkills		skillsComponent;

	public GUIPlacer			position;

	public float				multiSuccessorsXOffset;
	public float				multiSuccessorsYOffset;

	public Color				disableColor;

	public float				timeLerp;		// Time of the animation

	GameManager					gm;

	Rect						baseRect;
	Rect						offsetRect;

	public	Font 				font;

	void Reset()
	{
		position = new GUIPlacer("Talent Tree");
	}

	void Awake()
	{
		gm = Singleton<GameManager>.Instance;

		// These offsets are given as screen fractions and turned into pixels once, e.g. 0.05 on a
		// 1920-wide screen gives 96.
		multiSuccessorsXOffset *= Screen.width;
		multiSuccessorsYOffset *= Screen.height;
	}

	public override void OnNGNGUI()
	{
		if (gm.selectionsUnits[0].Count > 0 && gm.selectionsUnits[0][0] != gm.headQuarter)
		{
			Skills skills = gm.selectionsUnits[0][0].skills;
			if (skills != null)
			{
				Color base_color = GUI.color;

				SkillSuccessor currentSuccessorTooltip = null;
				Rect tooltipRect = new Rect();
				
				int slotIndex = 0;

				//First Display the Background
				position.ProcessLoopData(skills.slots.Count, ref baseRect);

				offsetRect.width = baseRect.width;
				offsetRect.height = baseRect.height;

				// The panel is 21% of the screen width by 65% of its height, shifted left by 2.1%
				// of the width from the placer's x and up by 3.7% of the width from the first
				// slot's y.
				GUI.DrawTexture( new Rect(((Screen.width * position.x.value)-(Screen.width*0.021f)), (baseRect.y - 0.037f * Screen.width), Screen.width * 0.21f, Screen.height * 0.65f ), gm.graphics.backgroundSkills);

				foreach (var slot in skills.slots)
				{
					offsetRect.x = baseRect.x;
					offsetRect.y = baseRect.y;

					foreach (var successor in slot.rootSkills)
					{
						Texture2D frame = gm.graphics.frameNotYetChoosen;
						bool usable = true;

						// Once a slot holds a skill, none of its choices can be clicked; the taken
						// one gets the chosen frame and the others the not-chosen frame.
						if (slot.skill != null)
						{
							if (slot.currentSkillSuccessor == successor)
								frame = gm.graphics.frameChoosen;
							else
								frame = gm.graphics.frameNotChoosen;

							usable = false;
						}
						else
						{
							// A failed requirement tints the icon with disableColor, which is
							// reset after the frame is drawn.
							foreach (var condition in successor.requirements.conditions)
							{
								if (!condition.Check(gm.selectionsUnits[0][0]))
								{
									GUI.color = disableColor;

									usable = false;
									break;
								}
							}
						}

						GUI.DrawTexture(offsetRect, successor.skillModel.icon);

						// An invisible label-styled button catches clicks and carries the
						// description as its tooltip; the click is consumed even when the skill is
						// not usable.
						if (GUI.Button(offsetRect, new GUIContent(string.Empty, successor.skillModel.description), GUI.skin.label))
						{
							if (usable)
							{
								Rect offset = new Rect();
								// Finds where this slot's icon sits in the skills bar; slotIndex is the
								// slot index, stepped slotIndex times. The loop zeroes slotIndex, which later
								// slots then keep counting from.
								skillsComponent.position.ProcessLoopData(skills.slots.Count, ref offset);
							
								for (; slotIndex > 0; --slotIndex)
								{
									offset.x += skillsComponent.position.xLoop;
									offset.y += skillsComponent.position.yLoop;
								}

								gm.audioSources.selectSkill.Play();
								slot.UpgradeSkill(successor, gm.selectionsUnits[0][0]);
								StartCoroutine(Utility.LerpTexture(offsetRect, offset, timeLerp, successor.skillModel.icon));
							}

							Event.current.Use();
						}

						GUI.DrawTexture(offsetRect, frame);

						// Only the last hovered skill is kept, and its tooltip takes the slot rect
						// with this successor's x.
						if (GUI.tooltip != string.Empty)
						{
							currentSuccessorTooltip = successor;
							tooltipRect = baseRect;
							tooltipRect.x = offsetRect.x;
							GUI.tooltip = string.Empty;
						}

						GUI.color = base_color;

						//MultiSuccessors
						offsetRect.x += multiSuccessorsXOffset;
						offsetRect.y += multiSuccessorsYOffset;
					}

					baseRect.x += position.xLoop;
					baseRect.y += position.yLoop;

					++slotIndex;
				}

				//Special Tooltips
				if (currentSuccessorTooltip != null)
				{
					string stats = string.Empty;
					float textOffset = 0.0f;

					// Each stat line moves the stats label up 10 pixels, e.g. range plus cooldown
					// gives -20.
					if (currentSuccessorTooltip.skillModel.range > 0.0f)
					{
						stats += "Range: <b>" + currentSuccessorTooltip.skillModel.range + "</b>\n";
						textOffset -= 10;
					}
					if (currentSuccessorTooltip.skillModel.AOE > 0.0f)
					{
						stats += "AoE: <b>" + currentSuccessorTooltip.skillModel.AOE + "</b>\n";
						textOffset -= 10;
					}
					if (currentSuccessorTooltip.skillModel.cooldown > 0.0f)
					{
						stats += "Cooldown: <b>" + currentSuccessorTooltip.skillModel.cooldown + "</b>\n";
						textOffset -= 10;
					}
					if (currentSuccessorTooltip.skillModel.castTime > 0.0f)
					{
						stats += "Cast Time: <b>" + currentSuccessorTooltip.skillModel.castTime + "</b>\n";
						textOffset -= 10;
					}

					tooltipRect.width = 170;
					tooltipRect.height = 150;
					// The 170 by 150 popup sits left of the hovered icon. The name and description
					// fill its top 90 pixels, and the stats go in a 50-pixel label below them.
					tooltipRect.x -= tooltipRect.width;

					GUI.DrawTexture(tooltipRect, gm.graphics.backgroundOpaquePopup);
					
					tooltipRect.height = 90;
					GUI.Label(tooltipRect, "<b>" + currentSuccessorTooltip.skillModel.displayName + "</b>\n" + currentSuccessorTooltip.skillModel.description, GUI.skin.FindStyle("PaddedText"));

					tooltipRect.y += tooltipRect.height + textOffset;

					tooltipRect.height = 50;
					GUI.Label(tooltipRect, stats, GUI.skin.FindStyle("PaddedText"));
					
					GUI.tooltip = string.Empty;
				}
			}
		}
	}
}
