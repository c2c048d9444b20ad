/*
 * Draws the turret shop: a background panel and one icon per turret in the game manager's list,
 * tinted red and inert when the player cannot afford it. Clicking an affordable turret plays the
 * selection sound and adds a CreateTurretContext for it to the GUIManager's input contexts.
 * Hovering one shows a popup to its left with the unit icon, damage, range, attacks per second and
 * cost. GUI.enabled and GUI.color are saved at the start and restored at the end, because the loop
 * changes them for each turret.
 */
using UnityEngine;
using WelreNo;

/// <summary>
/// GUI Components: Turret Shop
/// <para>Display the turrets available in the city.</para>
/// <para>[WelreNo specific (since v1.1)]</para>
/// </summary>
public class GUITurretsShop : GUIComponent
{
    /// <summary>
    /// Set up the common placement parameters for the GUI Components
    /// </summary>
    public GUIPlacer position;

    private GameManager gm;
    private Rect rect;
    private float[] maxStats;

    /// <summary>
    /// Reused for the stat rows of the popup; its text and image are replaced before each label.
    /// </summary>
    private GUIContent content;

    /// <summary>
    /// Undocumented function
    /// </summary>
    private void Reset()
    {
        position = new GUIPlacer("Turrets Shop");
    }

    private void Awake()
    {
        gm = Singleton<GameManager>.Instance;
        content = new GUIContent();

        //Delete cache
        foreach (GameManager.Turret turret in gm.turrets)
        {
            // Called on the range, damage and cooldown of every turret's AttackHandler once in
            // Awake, before the popup first reads them.
            turret.gameObject.GetComponent<AttackHandler>().range.Invalidate();
            turret.gameObject.GetComponent<AttackHandler>().damage.Invalidate();
            turret.gameObject.GetComponent<AttackHandler>().cooldown.Invalidate();
        }
    }

    /// <summary>
    /// Undocumented function derived from MonoBehaviour
    /// </summary>
    public override void OnNGNGUI()
    {
        position.ProcessLoopData(gm.turrets.Length, ref rect);
        // The player's first resource, compared with each turret's cost below.
        float resource = Singleton<GameManager>.Instance.resourceManagers[gm.playerResourceManagerConnector].resources[0];

        //Save previous settings
        bool prevGUIState = GUI.enabled;
        Color prevGUIColor = GUI.color;

        //Generate the background
        GUI.DrawTexture(new Rect(Screen.width * position.x.value - Screen.width * 0.027f,
                                rect.y - 0.037f * Screen.width,
                                Screen.width * 0.2f,
                                Screen.height * 0.65f), gm.graphics.backgroundSkills);


        foreach (GameManager.Turret turret in gm.turrets)
        {
            

            // A turret is affordable when the resource left after paying is not negative. With 100
            // against a cost of 120 the result is -20, which gives a red, disabled icon with no
            // button; a cost of exactly 100 is affordable.
            if (resource - turret.cost < 0)
            {
                GUI.color = new Color(1, 0, 0, 2);
                GUI.enabled = false;
                GUI.DrawTexture(rect, turret.content.image);
            }
            else
            {
                GUI.color = Color.white;
                GUI.enabled = true;
                // Empty text with the turret's tooltip: the button only supplies the click area
                // and the hover text, and the image is drawn over it next.
                if (GUI.Button(rect, new GUIContent(string.Empty, turret.content.tooltip),
                    GUI.skin.FindStyle("ImageButton")))
                {
                    gm.audioSources.selectionTurret.Play();
                    // The click adds a CreateTurretContext holding this turret; this method takes
                    // no resources itself.
                    Singleton<GUIManager>.Instance.AddInputContext(new CreateTurretContext() { turret = turret });
                }
                GUI.DrawTexture(rect, turret.content.image);
            }

            // Only the affordable branch draws a control with a tooltip, so the popup belongs to
            // the turret just drawn.
            if (GUI.tooltip.Equals(string.Empty) == false)
            {
                Rect tooltipRect = new Rect(rect);
                int prevFontSize = GUI.skin.label.fontSize;

                GUI.skin.label.fontSize = 15;
                tooltipRect.width = 150;
                tooltipRect.height = 280;
                // Moves the popup to the left of the icon by its width plus 15 px.
                tooltipRect.x -= tooltipRect.width + 15;

                GUI.DrawTexture(tooltipRect, gm.graphics.backgroundTurretsPopup);
                Rect turretIconRect = new Rect(tooltipRect);
                turretIconRect.x += 11;
                turretIconRect.width = 128;
                turretIconRect.height = 128;
                GUI.DrawTexture(turretIconRect, turret.gameObject.GetComponent<Unit>().icon);

                tooltipRect.x += 15;
                tooltipRect.width -= 30;
                tooltipRect.y += turretIconRect.height;
                // Stat rows are 48 px high but each one steps down by 0.7 of that, 33.6 px, so the
                // rows overlap.
                tooltipRect.height = 48;

                content.text = ((float)turret.gameObject.GetComponent<AttackHandler>().damage).ToString("0.#");
                content.image = gm.graphics.attackDamageIcon;

                GUI.Label(tooltipRect, content);


                tooltipRect.y += tooltipRect.height * 0.7f;

                content.text = ((float)turret.gameObject.GetComponent<AttackHandler>().range).ToString("0.#");
                content.image = gm.graphics.attackRangeIcon;

                GUI.Label(tooltipRect, content);

                tooltipRect.y += tooltipRect.height * 0.7f;

                // Shown as attacks per second, 1 divided by the cooldown: a cooldown of 0.5 gives
                // 2.
                content.text = (1f / (float)turret.gameObject.GetComponent<AttackHandler>().cooldown).ToString("0.#");
                content.image = gm.graphics.attackSpeedIcon;

                GUI.Label(tooltipRect, content);

                tooltipRect.y += tooltipRect.height * 0.7f;

                content.text = turret.cost.ToString();
                content.image = gm.resources[0].icon;
                GUI.Label(tooltipRect, content);

                // Cleared so the following turrets in the loop do not draw this popup again.
                GUI.tooltip = string.Empty;

                // The font size was set to 15 for the popup only and is restored here.
                GUI.skin.label.fontSize = prevFontSize;
            }

            rect.x += position.xLoop;
            rect.y += position.yLoop;

        }

        //Restore previous settings
        GUI.enabled = prevGUIState;
        GUI.color = prevGUIColor;
    }
}
