/*
 * Draws the first selected unit's skill slots over a row of placeholder frames, with the icon,
 * focus overlay and cooldown overlay the headquarter panel also uses, and shows a popup with the
 * hovered skill's name, description and stats. Nothing is drawn when the selection is empty, the
 * unit has no skills, or the unit is the headquarter. Awake paints two slot-sized overlays once,
 * and OnNGNGUI rereads the slots on each call and lays them out through position. Clicking a slot
 * calls its skill's OnFocus, consumes the event and stops drawing for that event.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using WelreNo;

/// <summary>
/// GUI Components: Unit Skills
/// <para>Display the skills of the selected unit.</para>
/// <para>[WelreNo specific (since v1.1)]</para>
/// </summary>
public class GUIUnitSkills : GUIComponent
{
    /// <summary>
    /// Set up the common placement parameters for the GUI Components
    /// </summary>
    public GUIPlacer position;
    /// <summary>
    /// Undocumented variable
    /// </summary>
    public Vector2 tooltipPosition;
    /// <summary>
    /// The color that will be displayed when a skill is available again
    /// </summary>
    public Color endCDHighlightColor;

    private GameManager gm;
    private Rect rect;
    private Rect texture;
    /// <summary>
    /// Half-transparent gray overlay for the part of a slot still cooling down.
    /// </summary>
    private Texture2D disableSkill;
    /// <summary>
    /// Red overlay at 60% opacity for a slot whose skill's CanFocus returns false.
    /// </summary>
    private Texture2D disableByFocus;

    /// <summary>
    /// Undocumented function
    /// </summary>
    private void Reset()
    {
        position = new GUIPlacer("Skills");
    }

    /// <summary>
    /// Undocumented function derived from MonoBehaviour
    /// </summary>
    private void Awake()
    {
        Color overlayColor = Color.gray;

        gm = Singleton<GameManager>.Instance;

        //Generate cached variables
        position.ProcessCachedVariables();

        // Read only after ProcessCachedVariables, so each overlay covers one slot.
        disableSkill = new Texture2D((int)position.absoluteWidth, (int)position.absoluteHeight);
        disableByFocus = new Texture2D((int)position.absoluteWidth, (int)position.absoluteHeight);


        //Colorize the disable skill
        overlayColor.a = 0.5f;
        Utility.DrawSquare(disableSkill, 0, 0, disableSkill.width, disableSkill.height, overlayColor);

        overlayColor = Color.red;
        overlayColor.a = 0.6f;
        Utility.DrawSquare(disableByFocus, 0, 0, disableSkill.width, disableSkill.height, overlayColor);
    }

    /// <summary>
    /// Undocumented function derived from MonoBehaviour
    /// </summary>
    public override void OnNGNGUI()
    {
        // The empty-selection test comes first, so the [0][0] reads that follow always have an
        // element. The headquarter is left out even when it is selected.
        if (gm.selectionsUnits[0].Count == 0 || gm.selectionsUnits[0][0].skills == null || gm.selectionsUnits[0][0] == gm.headQuarter)
            return;

        List<SkillSlot> skillsHUD = gm.selectionsUnits[0][0].skills.slots;
        Rect textureRect = new Rect();
        float oldTextureHeight = 0;

        //Preload skill place holders, under the skills drawn next
        position.ProcessLoopData(skillsHUD.Count, ref textureRect);
        // Always draws four placeholders, whatever the slot count, laid out from the same start as
        // the slots.
        for (int i = 0; i < 4; i++)
        {
            GUI.DrawTexture(textureRect, gm.graphics.skillPlaceHolder);
            textureRect.x += position.xLoop;
            textureRect.y += position.yLoop;
        }

        // Called again to put textureRect back at the first slot after the placeholder loop moved
        // it.
        position.ProcessLoopData(skillsHUD.Count, ref textureRect);
        oldTextureHeight = textureRect.height;
        //Display the skills of on unit
        for (int i = 0; i < skillsHUD.Count; i++)
        {
            if (skillsHUD[i].skill != null)
            {
                Color previousColor = GUI.color;

                GUI.enabled = skillsHUD[i].skill.CanFocus();

                if (skillsHUD[i].skill.cooldownRemaining > 0 && skillsHUD[i].skill.cooldownRemaining < 1)
                {
                    // In the last second of cooldown the slot is tinted by the elapsed fraction:
                    // 0.4 s left gives endCDHighlightColor times 0.6.
                    GUI.color = endCDHighlightColor * (1 - skillsHUD[i].skill.cooldownRemaining);
                }

                //Texture
                if (GUI.Button(textureRect, new GUIContent(string.Empty, skillsHUD[i].skill.model.description), GUI.skin.label))
                {
                    skillsHUD[i].skill.OnFocus();
                    Event.current.Use();
                    return;
                }
                GUI.DrawTexture(textureRect, skillsHUD[i].skill.model.icon);

                if (!GUI.enabled)
                {
                    GUI.DrawTexture(textureRect, disableByFocus);
                }

                GUI.enabled = true;

                //Skill in cooldown
                if (skillsHUD[i].skill.cooldownRemaining > 0)
                {
                    //Resize the texture to fit.
                    float howMuchToDisable = (textureRect.height * skillsHUD[i].skill.cooldownRemaining / skillsHUD[i].skill.model.cooldown);

                    // A 64 px slot with 3 s left of a 12 s cooldown gets a 16 px overlay from its
                    // top edge.
                    textureRect.height = howMuchToDisable;
                    GUI.DrawTexture(textureRect, disableSkill);

                    //Restore the size of the texture
                    textureRect.height = oldTextureHeight;

                    TextAnchor alignmentSave = GUI.skin.label.alignment;
                    GUI.skin.label.alignment = TextAnchor.MiddleCenter;
                    // Remaining seconds are truncated, so 2.9 shows as 2.
                    GUI.Label(textureRect, ((int)skillsHUD[i].skill.cooldownRemaining).ToString());
                    GUI.skin.label.alignment = alignmentSave;

                }

                // Restored before the popup so the highlight tint does not color it.
                GUI.color = previousColor;

                //Check if we need to display the tooltips
                if (GUI.tooltip.Equals(string.Empty) == false)
                {
                    Rect tooltipRect = new Rect(textureRect);

                    //Generate the string of the skill properties
                    string morePopup = string.Empty;
                    // Each stat line present lowers this by 10, which pulls the stats label up
                    // toward the description.
                    float moreHeight = 0;

                    if (skillsHUD[i].currentSkillSuccessor.skillModel.range > 0)
                    {
                        morePopup += "Range: <b>" + skillsHUD[i].currentSkillSuccessor.skillModel.range + "</b>\n";
                        moreHeight -= 10;
                    }
                    if (skillsHUD[i].currentSkillSuccessor.skillModel.AOE > 0)
                    {
                        morePopup += "AoE: <b>" + skillsHUD[i].currentSkillSuccessor.skillModel.AOE + "</b>\n";
                        moreHeight -= 10;
                    }
                    if (skillsHUD[i].currentSkillSuccessor.skillModel.cooldown > 0)
                    {
                        morePopup += "Cooldown: <b>" + skillsHUD[i].currentSkillSuccessor.skillModel.cooldown + "</b>\n";
                        moreHeight -= 10;
                    }
                    if (skillsHUD[i].currentSkillSuccessor.skillModel.castTime > 0)
                    {
                        morePopup += "Cast Time: <b>" + skillsHUD[i].currentSkillSuccessor.skillModel.castTime + "</b>\n";
                        moreHeight -= 10;
                    }

                    tooltipRect.width = 170;
                    tooltipRect.height = 150;
                    // The popup is 170 by 150 px and sits directly above the slot.
                    tooltipRect.y -= tooltipRect.height;
                    GUI.DrawTexture(tooltipRect, gm.graphics.backgroundOpaquePopup);

                    tooltipRect.height = 90;
                    GUI.Label(tooltipRect, "<b>" + skillsHUD[i].currentSkillSuccessor.skillModel.displayName + "</b>\n" + skillsHUD[i].currentSkillSuccessor.skillModel.description, GUI.skin.FindStyle("PaddedText"));
                    // With two stat lines the stats label starts 90 - 20 = 70 px below the popup
                    // top, inside the 90 px description area.
                    tooltipRect.y += tooltipRect.height + moreHeight;
                    tooltipRect.height = 50;
                    GUI.Label(tooltipRect, morePopup, GUI.skin.FindStyle("PaddedText"));

                    // Cleared so later slots in the loop do not draw the popup again.
                    GUI.tooltip = string.Empty;
                }
            }
            // Advances even for empty slots, so each slot keeps its place in the row.
            textureRect.x += position.xLoop;
            textureRect.y += position.yLoop;
        }
    }

}
