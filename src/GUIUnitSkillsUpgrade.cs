using UnityEngine;
using WelreNo;

/// <summary>
/// GUI Component: Unit Skill Upgrade
/// <para>Display the available skills to improve.</para>
/// <para>[WelreNo specific (since v1.1)]</para>
/// </summary>
public class GUIUnitSkillsUpgrade : MonoBehaviour
{
    /// <summary>
    /// Set up the common placement parameters for the GUI Components
    /// </summary>
    public GUIPlacer position;
    /// <summary>
    /// Set up the x distance between two squares
    /// </summary>
    public float multiSuccessorsXOffset;
    /// <summary>
    /// Set up the y distance between two squares
    /// </summary>
    public float multiSuccessorsYOffset;

    private GameManager gm;
    private Skills skills;
    private Rect baseRect;
    private Rect offsetRect;

    /// <summary>
    /// Undocumented function
    /// </summary>
    private void Reset()
    {
        position = new GUIPlacer("Skills Upgrade");
    }

    /// <summary>
    /// Undocumented function derived from MonoBehaviour
    /// </summary>
    private void Start()
    {
        gm = Singleton<GameManager>.Instance;
    }

    /// <summary>
    /// Undocumented function derived from MonoBehaviour
    /// </summary>
    private void OnGUI()
    {
        //Fetch info
        if (gm.selectionsUnits[0].Count > 0)
        {
            skills = gm.selectionsUnits[0][0].skills;

            //Verify if there is a selected unit corresponding to the condition
            if (skills != null)
            {
                position.ProcessLoopData(skills.slots.Count, ref baseRect);
                offsetRect.width = baseRect.width;
                offsetRect.height = baseRect.height;

                // Each slot gets a column from baseRect; its successors are offset from that by
                // the multi-successor offsets.
                foreach (SkillSlot slot in skills.slots)
                {
                    offsetRect.x = baseRect.x;
                    offsetRect.y = baseRect.y;

                    foreach (SkillSuccessor skill in slot.currentSkills)
                    {
                        // A successor is offered only when every one of its conditions holds for
                        // the selected unit.
                        bool conditionsMet = true;
                        foreach (WelreNo.Conditions.SkillSuccessor.SkillSuccessorCondition condition in
                            skill.requirements.conditions)
                        {
                            if (condition.Check(gm.selectionsUnits[0][0]) == false)
                            {
                                conditionsMet = false;
                                break;
                            }
                        }

                        //Verify text or texture
                        if (conditionsMet && GUI.Button(offsetRect, new GUIContent(skill.skillModel.icon, skill.skillModel.description),
                            GUI.skin.label))
                        {
                            slot.UpgradeSkill(skill, gm.selectionsUnits[0][0]);
                            Event.current.Use();
                            // Upgrading changes slot.currentSkills while it is being iterated, so
                            // the loop must be left at once.
                            return;
                        }

                        offsetRect.x += multiSuccessorsXOffset;
                        offsetRect.y += multiSuccessorsYOffset;
                    }

                    baseRect.x += position.xLoop;
                    baseRect.y += position.yLoop;
                }
            }
        }
    }
}
