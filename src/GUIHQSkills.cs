/*
 * Draws the headquarter's skill slots as a row of clickable icons, dims each one by its remaining
 * cooldown, and plays a sound as a skill comes off cooldown. Awake caches the game manager and the
 * headquarter's Skills, and paints two slot-sized overlay textures once. OnNGNGUI then rereads the
 * slots list on each call and lays the slots out through position, stepping by xLoop and yLoop.
 * Clicking a slot calls its skill's OnFocus and ends the pass. Warning0 and Warning1 are not
 * called directly; Invoke runs them by name for slots 0 and 1.
 */
using UnityEngine;
using System.Collections.Generic;
using WelreNo;

/// <summary>
/// GUI Component: HQ Skills
/// <para>Display and trigger the skills of the Headquarter.</para>
/// <para>[WelreNo specific (since v1.1)]</para>
/// </summary>
public class GUIHQSkills : GUIComponent
{
    /// <summary>
    /// Set up the common placement parameters for the GUI Components
    /// </summary>
    public GUIPlacer position;
    /// <summary>
    /// Set up the popup tooltip position
    /// </summary>
    public Vector2 tooltipPosition;
    /// <summary>
    /// Set up the color that will be displayed when a skill is available again
    /// </summary>
    public Color endCDHighlightColor;

    private GameManager gm;
    private Rect rect;
    private Rect texture;
    /// <summary>
    /// Half-transparent gray overlay, drawn over the part of a slot that is still cooling down.
    /// </summary>
    private Texture2D disableSkill;
    /// <summary>
    /// Red overlay at 60% opacity, drawn over a slot whose skill's CanFocus returns false.
    /// </summary>
    private Texture2D disableByFocus;

    private GUIContent content;
    private Skills headQuarterSkills;

    private void Reset()
    {
        position = new GUIPlacer("HQ Skills");
    }

    private void Awake()
    {
        Color overlayColor = Color.gray;

        gm = Singleton<GameManager>.Instance;

        //Generate cached variables
        position.ProcessCachedVariables();

        // Sized from absoluteWidth and absoluteHeight, which are read only after
        // ProcessCachedVariables has run, so each overlay covers one slot.
        disableSkill = new Texture2D((int)position.absoluteWidth, (int)position.absoluteHeight);
        disableByFocus = new Texture2D((int)position.absoluteWidth, (int)position.absoluteHeight);
        content = new GUIContent();
        headQuarterSkills = gm.headQuarter.skills;

        //Colorize the disable skill
        overlayColor.a = 0.5f;
        Utility.DrawSquare(disableSkill, 0, 0, disableSkill.width, disableSkill.height, overlayColor);

        overlayColor = Color.red;
        overlayColor.a = 0.6f;
        Utility.DrawSquare(disableByFocus, 0, 0, disableSkill.width, disableSkill.height, overlayColor);
    }

    public override void OnNGNGUI()
    {
        List<SkillSlot> skillsHUD = headQuarterSkills.slots;
        Rect textureRect = new Rect();
        // Stays -1 until a tooltip is drawn, then holds that slot's index, so at most one tooltip
        // is drawn per call.
        int notifyWarning = -1;
        float oldTextureHeight = 0;

        position.ProcessLoopData(skillsHUD.Count, ref textureRect);
        // Kept so the full slot height can be restored after the cooldown overlay shrinks
        // textureRect.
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
                    // In the last second of cooldown the slot is tinted with endCDHighlightColor
                    // scaled by the elapsed fraction: 0.25 s left gives the color times 0.75.
                    GUI.color = endCDHighlightColor * (1 - skillsHUD[i].skill.cooldownRemaining);

                    // Cancelling first keeps one pending call per slot. Each call reschedules it
                    // for the time still left, so slot 0 plays the earthquake sound and slot 1 the
                    // missile sound about when the cooldown reaches zero.
                    CancelInvoke("Warning" + i);
                    Invoke("Warning" + i, skillsHUD[i].skill.cooldownRemaining);
                }

                //Simple tooltips :
                content.tooltip = skillsHUD[i].skill.model.description;
                // A label-styled button acts as an invisible hit area that carries the tooltip,
                // and the icon is drawn over it afterwards. After a click the event is consumed
                // and the remaining slots are not drawn for this event.
                if (GUI.Button(textureRect, content, GUI.skin.label))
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

                // Reset so the cooldown overlay and its number are drawn whatever the focus state.
                GUI.enabled = true;

                //Skill in cooldown
                if (skillsHUD[i].skill.cooldownRemaining > 0)
                {
                    //Resize the texture to fit.
                    float howMuchToDisable = (textureRect.height * skillsHUD[i].skill.cooldownRemaining / skillsHUD[i].skill.model.cooldown);

                    // The overlay height is the remaining share of the full cooldown: a 64 px slot
                    // with 5 s left of 10 s gets 32 px from its top edge.
                    textureRect.height = howMuchToDisable;
                    GUI.DrawTexture(textureRect, disableSkill);

                    //Restore the size of the texture
                    textureRect.height = oldTextureHeight;

                    TextAnchor alignmentSave = GUI.skin.label.alignment;
                    GUI.skin.label.alignment = TextAnchor.MiddleCenter;
                    // Remaining seconds are truncated, so 4.7 shows as 4.
                    GUI.Label(textureRect, ((int)skillsHUD[i].skill.cooldownRemaining).ToString());
                    GUI.skin.label.alignment = alignmentSave;
                }

                // Restored before the tooltip so the highlight tint does not color it.
                GUI.color = previousColor;

                //Check if we need to display the tooltips
                if (notifyWarning == -1 && GUI.tooltip.Equals(string.Empty) == false)
                {
                    Rect tooltipRect = new Rect(textureRect);
                    tooltipRect.x += tooltipPosition.x;
                    tooltipRect.y += tooltipPosition.y;
                    tooltipRect.width = 150;
                    tooltipRect.height = 50;
                    GUI.DrawTexture(tooltipRect, gm.graphics.backgroundOpaquePopup);

                    GUI.Label(tooltipRect, GUI.tooltip, GUI.skin.FindStyle("ArialText"));

                    // Cleared so later slots in the loop do not draw the same tooltip again.
                    GUI.tooltip = string.Empty;
                    notifyWarning = i;
                }
            }
            // Advances even for empty slots, so each slot keeps its place in the row.
            textureRect.x += position.xLoop;
            textureRect.y += position.yLoop;
        }
    }

    private void Warning0()
    {
        gm.audioSources.earthquakeReady.Play();
    }

    private void Warning1()
    {
        gm.audioSources.missileReady.Play();
    }
}
