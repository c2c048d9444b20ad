using UnityEngine;
using WelreNo;

/// <summary>
/// GUI Components: Unit Status
/// <para>Display the status of the selected unit.</para>
/// <para>[WelreNo specific (since v1.1)]</para>
/// </summary>
public class GUIUnitStatus : GUIComponent
{
    /// <summary>
    /// Set up the common placement parameters for the GUI Components
    /// </summary>
    public GUIPlacer position;

    private GameManager gm;
    private Rect rect;

    /// <summary>
    /// Undocumented function
    /// </summary>
    private void Reset()
    {
        position = new GUIPlacer("Status");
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
            position.ProcessLoopData(gm.selectionsUnits[0][0].status.Count, ref rect);

            foreach (Status curStatus in gm.selectionsUnits[0][0].status)
            {
                // Statuses without an icon take no slot, so the icons stay packed.
                if (curStatus.icon != null)
                {
                    GUI.DrawTexture(rect, curStatus.icon);
                    rect.x += position.xLoop;
                    rect.y += position.yLoop;
                }
            }
        }
    }
}
