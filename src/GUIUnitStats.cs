/*
 * Lists stat rows for the first selected unit: shield, hit points, damage, then attack speed for
 * turrets, range, and movement speed for other units. Each row writes a caption and, 70 px to its
 * right, the bold value, then steps rect by xLoop and yLoop so the next row follows. hp and shield
 * hold point-quantifier indices and turretTag holds a tag mask, all chosen in the inspector.
 * Nothing is drawn when the selection is empty or its first entry is null.
 */
using UnityEngine;
using WelreNo;

/// <summary>
/// GUI Components: Unit Statistics
/// <para>Display the statistics of the selected unit.</para>
/// <para>[WelreNo specific (since v1.1)]</para>
/// </summary>
public class GUIUnitStats : GUIComponent
{
    /// <summary>
    /// Set up the common placement parameters for the GUI Components
    /// </summary>
    public GUIPlacer position;

    /// <summary>
    /// Undocumented variable
    /// </summary>
    [CustomSetting(CustomSetting.PointQuantifier)]
    public int hp;
    /// <summary>
    /// Undocumented variable
    /// </summary>
    [CustomSetting(CustomSetting.PointQuantifier)]
    public int shield;
    /// <summary>
    /// Undocumented variable
    /// </summary>
    [CustomSettingFlags(CustomSetting.Tag)]
    public int turretTag;

    private GameManager gm;
    private Rect rect;

    /// <summary>
    /// Undocumented function
    /// </summary>
    private void Reset()
    {
        position = new GUIPlacer("Stats");
    }

    /// <summary>
    /// Undocumented function derived from MonoBehaviour
    /// </summary>
    private void Awake()
    {
        gm = Singleton<GameManager>.Instance;
    }

    /// <summary>
    /// Undocumented function derived from MonoBehaviour
    /// </summary>
    public override void OnNGNGUI()
    {
        if (gm.selectionsUnits[0].Count > 0 &&
            gm.selectionsUnits[0][0] != null)
        {
            Unit unit = gm.selectionsUnits[0][0];
            // The start position is derived from the unit's status count, and the rows are placed
            // from there.
            position.ProcessLoopData(unit.status.Count, ref rect);

            //Defend parameters
            foreach (PointsQuantifier pq in unit.defendHandler.pointsQuantifiers)
            {
                // Only the first quantifier with the shield index is shown; with none, the row is
                // skipped and the following rows move up.
                if (pq.index == shield)
                {
                    GUI.Label(rect, "Bouclier", GUI.skin.FindStyle("Stats"));
                    // The value column sits 70 px right of the caption; moving back keeps rect on
                    // the caption column before stepping.
                    rect.x += 70;
                    GUI.Label(rect, "<b>" + pq.value.ToString("0") + "</b>", GUI.skin.FindStyle("Stats"));
                    rect.x -= 70;

                    rect.x += position.xLoop;
                    rect.y += position.yLoop;

                    break;
                }
            }

            //Defend parameters
            foreach (PointsQuantifier pq in unit.defendHandler.pointsQuantifiers)
            {
                if (pq.index == hp)
                {
                    GUI.Label(rect, "PV", GUI.skin.FindStyle("Stats"));
                    rect.x += 70;
                    GUI.Label(rect, "<b>" + pq.value.ToString("0") + "</b>", GUI.skin.FindStyle("Stats"));
                    rect.x -= 70;

                    rect.x += position.xLoop;
                    rect.y += position.yLoop;

                    break;
                }
            }

            //Attack parameters
            GUI.Label(rect, "Dégâts", GUI.skin.FindStyle("Stats"));
            rect.x += 70;
            // Damage and range are truncated to whole numbers: 12.9 shows as 12.
            GUI.Label(rect, "<b>" + ((int)unit.attackHandlers[0].damage).ToString() + "</b>", GUI.skin.FindStyle("Stats"));
            rect.x -= 70;

            rect.x += position.xLoop;
            rect.y += position.yLoop;

            // A unit counts as a turret when its defend tags share a bit with turretTag; only
            // turrets get the attack speed row.
            if ((unit.defendHandler.tags & turretTag) != 0)
            {
                GUI.Label(rect, "Vit. Atq.", GUI.skin.FindStyle("Stats"));
                rect.x += 70;
                // Attacks per second: a cooldown of 2 seconds shows 0.5.
                GUI.Label(rect, "<b>" + (1 / (float)unit.attackHandlers[0].cooldown).ToString("0.#") + "</b>", GUI.skin.FindStyle("Stats"));
                rect.x -= 70;

                rect.x += position.xLoop;
                rect.y += position.yLoop;
            }

            GUI.Label(rect, "Portée", GUI.skin.FindStyle("Stats"));
            rect.x += 70;
            GUI.Label(rect, "<b>" + ((int)unit.attackHandlers[0].range).ToString() + "</b>", GUI.skin.FindStyle("Stats"));
            rect.x -= 70;

            rect.x += position.xLoop;
            rect.y += position.yLoop;

            // The opposite test shows movement speed for every unit that is not a turret; as the
            // last row, it does not step rect.
            if ((unit.defendHandler.tags & turretTag) == 0)
            {
                GUI.Label(rect, "Vitesse", GUI.skin.FindStyle("Stats"));
                rect.x += 70;
                GUI.Label(rect, "<b>" + ((int)unit.moveHandler.speed).ToString() + "</b>", GUI.skin.FindStyle("Stats"));
            }
        }
    }
}
