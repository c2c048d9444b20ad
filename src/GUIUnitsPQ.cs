using UnityEngine;
using WelreNo;

/// <summary>
/// GUI Component: Unit Point Quantifiers
/// <para>Display points quantifiers of all the units of the map.</para>
/// <para>[WelreNo specific (since v1.1)]</para>
/// </summary>
public class GUIUnitsPQ : GUIComponent
{
    /// <summary>
    /// Undocumented variable
    /// </summary>
    [CustomSetting(CustomSetting.PointQuantifier)]
    public int firstPQ;
    /// <summary>
    /// Undocumented variable
    /// </summary>
    [CustomSetting(CustomSetting.PointQuantifier)]
    public int secondPQ;

    /// <summary>
    /// Undocumented variable
    /// </summary>
    public Texture2D firstPQForeground;
    /// <summary>
    /// Undocumented variable
    /// </summary>
    public Texture2D secondPQForeground;

    /// <summary>
    /// Undocumented variable
    /// </summary>
    public Color fromFirstPQColor;
    /// <summary>
    /// Undocumented variable
    /// </summary>
    public Color toFirstPQColor;

    private GameManager gm;
    private Rect rect;
    private Rect PQRect;

    /// <summary>
    /// Undocumented variable
    /// </summary>
    public int width = 70/* Default */;
    /// <summary>
    /// Undocumented variable
    /// </summary>
    public int height = 10/* Default */;
    /// <summary>
    /// Undocumented variable
    /// </summary>
    public float offsetY = .3f/* Default */;

    private float PQMaxWidth;
    private float PQOffsetY;

    private Texture2D firstPQBackground;
    private Texture2D secondPQBackground;

    private Color diffColor;

    /// <summary>
    /// Undocumented function derived from MonoBehaviour
    /// </summary>
    private void Awake()
    {
        gm = Singleton<GameManager>.Instance;
        // Half the bar width, used to centre the bar on the unit: 70 gives 35.
        PQMaxWidth = width >> 1;
        PQOffsetY = offsetY * height;
        PQRect = new Rect(0, 0, width, height);

        firstPQBackground = new Texture2D(width, height);
        secondPQBackground = new Texture2D(width, height);
        // The first bar's colour is interpolated from fromFirstPQColor at full value toward
        // toFirstPQColor at empty.
        diffColor = toFirstPQColor - fromFirstPQColor;
    }

    /// <summary>
    /// Undocumented function derived from MonoBehaviour
    /// </summary>
    public override void OnNGNGUI()
    {
        foreach (Unit unit in gm.units)
        {
            Vector3 unitPosition = unit.transform.position;
            // The bar is anchored at the top of the unit's mesh.
            unitPosition.y += unit.meshSize.y;

            Vector3 coordHUD = Camera.mainCamera.WorldToScreenPoint(unitPosition);

            //Avoid processing OnGUI if the point is not in the sceen
            if (coordHUD.x < 0 || coordHUD.x >= Screen.width ||
                coordHUD.y < 0 || coordHUD.y >= Screen.height)
                continue;

            PQRect.x = coordHUD.x - PQMaxWidth;
            // Screen coordinates have y at the bottom and GUI coordinates have y at the top, hence
            // the flip; offsetY 0.3 with height 10 raises the bar 3 pixels.
            PQRect.y = Screen.height - coordHUD.y - PQOffsetY;

            foreach (PointsQuantifier pq in unit.defendHandler.pointsQuantifiers)
            {
                if (pq.index == firstPQ || pq.index == secondPQ)
                {
                    float percent;
                    // Values above the maximum are clamped to a full bar.
                    if (pq.value >= pq.maxValue)
                    {
                        percent = 1;
                    }
                    else
                    {
                        percent = pq.value / (float)pq.maxValue;
                    }

                    if (percent != 1)
                        PQRect.width = percent * width;
                    else
                        PQRect.width = width;

                    if (pq.index == firstPQ)
                    {
                        Color blendColor = fromFirstPQColor;
                        blendColor += diffColor * (1 - percent);

                        // The texture is repainted only when the colour changes, because
                        // DrawSquare rewrites every pixel. The texture is shared by all units, so
                        // units with different values repaint it in turn.
                        if (firstPQBackground.GetPixel(0, 0) != blendColor)
                            Utility.DrawSquare(firstPQBackground, 0, 0, width, height, blendColor);

                        GUI.DrawTexture(PQRect, firstPQBackground);
                    }
                    else
                    {
                        if (secondPQBackground.GetPixel(0, 0) != Color.blue)
                            Utility.DrawSquare(secondPQBackground, 0, 0, width, height, Color.blue);

                        GUI.DrawTexture(PQRect, secondPQBackground);
                    }

                    PQRect.width = width;
                    if (pq.index == firstPQ)
                        GUI.DrawTexture(PQRect, firstPQForeground);
                    else
                        GUI.DrawTexture(PQRect, secondPQForeground);

                    // When both quantifiers are present, the second bar is stacked under the
                    // first.
                    PQRect.y += PQRect.height;
                }
            }
        }
    }
}
