/*
 * Exercises the level's HUD end to end. Each test starts Level1 through Level(), then drives it
 * with typed Play commands such as clicks, keys and frame counts. It then checks either the text
 * dump from Play.Screen() or the draw records in GUI.drawn. Drawn turns a texture name into its
 * first draw record, and At turns a world point into click coordinates, so tests can click on
 * units without fixed pixel values. Damage is dealt straight through a unit's
 * defendHandler.DefendFrom with a null source, and at least one frame is run before reading
 * GUI.drawn again.
 */
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using WelreNo;
using Xunit;

// The in-game HUD of the level.
public class HudTests
{
    /// <summary>
    /// Every test calls Level() first, so Instance here is the manager of the freshly started
    /// level.
    /// </summary>
    static GameManager Gm { get { return GameManager.Instance; } }
    /// <summary>
    /// Index 0 is the hero that key F1 selects and index 1 the one F2 selects, as the tests below
    /// expect.
    /// </summary>
    static Unit Hero(int i) { return Gm.heroes[i]; }

    /// <summary>
    /// Gives null when no draw used that texture; tests that need a later draw of the same texture
    /// use GUI.drawn.Last or an index instead.
    /// </summary>
    static GUIDraw Drawn(string texture) { return GUI.drawn.FirstOrDefault(d => d.texture == texture); }

    static string At(Vector3 p)
    {
        // WorldToScreenPoint counts y from the bottom, while the click commands count from the
        // top, hence Screen.height - s.y below.
        Vector3 s = Camera.main.WorldToScreenPoint(p);
        // Invariant culture and the "0" format give whole numbers with no locale separator, e.g.
        // (512.4, 300.6) on a 768-high screen gives "512 467".
        return string.Format(CultureInfo.InvariantCulture, "{0:0} {1:0}", s.x, Screen.height - s.y);
    }

    static void Level()
    {
        Play.Start("Level1");
        // Two frames are run after loading before any test reads the screen or GUI.drawn.
        Play.Do("frames 2");
    }

    [Fact]
    public void TheFrameAndTheMoneyAreDrawn()
    {
        Level();
        string screen = Play.Screen();
        // The spaces after the draw kind are part of the expected text and must match the
        // Play.Screen output exactly.
        Assert.Contains("Texture       <GUI/backgroundInterface> at 0,0 size 1024x768", screen);
        Assert.Contains("Label         \"500\" <GUI/argent>", screen);
    }

    [Fact]
    public void TheHeadquartersGaugeShrinksAndTurnsYellowWhenHit()
    {
        Level();
        // The assertions below expect this 50-point hit to halve the gauge and tint the wireframe
        // (1, 0.5, 0.5).
        Gm.headQuarter.defendHandler.DefendFrom(null, 50f);
        Play.Do("frames 1");
        GUIDraw wireframe = Drawn("GUI/headQuarterHalfWireframe");
        GUIDraw bar = Drawn("GUI/backgroundPQ");
        // The fill is taken as the draw made just before the GUI/backgroundPQ bar, so this lookup
        // depends on the HUD drawing the fill first.
        GUIDraw fill = GUI.drawn[GUI.drawn.IndexOf(bar) - 1];
        // The last argument is a precision of one decimal place, not a tolerance in pixels.
        Assert.Equal(bar.rect.width / 2, fill.rect.width, 1);
        Assert.Equal(new Color(1f, 0.5f, 0.5f), wireframe.color);
    }

    [Fact]
    public void APortraitClickSelectsItsHeroAndALowShieldBlinks()
    {
        Level();
        // The click at 40,90 must land on the first portrait: it selects Hero(0) alone in group 0
        // and moves the selection frame onto that portrait.
        Play.Do("click 40 90");
        Assert.Equal(new[] { Hero(0) }, Gm.selectionsUnits[0]);
        Assert.Equal(Drawn("GUI/Miroslav Vasiliev").rect, Drawn("GUI/selectedHero").rect);
        // The bars under the portrait: shield then health.
        Assert.Equal(61f, Drawn("GUI/barreBouclier").rect.width, 0);

        // After 80 points on Hero(1), its shield bar must shrink to 12 and a red GUI/selectedHero
        // frame must sit over its portrait.
        Hero(1).defendHandler.DefendFrom(null, 80f);
        Play.Do("frames 1");
        // Several shield bars are drawn; the x < 20 filter with Last picks the latest one drawn
        // near the left edge.
        Assert.Equal(12f, GUI.drawn.Last(d => d.texture == "GUI/barreBouclier" && d.rect.x < 20f).rect.width, 0);
        // Two GUI/selectedHero frames can be drawn, the selection's and the warning; the test
        // expects the warning to be drawn last.
        GUIDraw blink = GUI.drawn.Last(d => d.texture == "GUI/selectedHero");
        Assert.Equal(Drawn("GUI/Ingénieur").rect, blink.rect);
        Assert.Equal(Color.red, blink.color);
    }

    [Fact]
    public void AnArrowPointsAtAHeroOffTheScreen()
    {
        Level();
        // No arrow is drawn while both heroes are in view.
        Assert.DoesNotContain(GUI.drawn, d => d.texture == "GUI/flecheHeros");
        // At x 60 the hero is off screen; its arrow must then reach past x 1000 on the 1024-wide
        // screen, while its portrait stays drawn.
        Hero(1).transform.position = new Vector3(60, 0, 6);
        Play.Do("frames 2");
        GUIDraw arrow = Drawn("GUI/flecheHeros");
        Assert.True(arrow.rect.x + arrow.rect.width > 1000f);
        Assert.NotNull(Drawn("GUI/Ingénieur"));
    }

    [Fact]
    public void TheSelectedUnitShowsItsPortraitStatsAndPools()
    {
        Level();
        Play.Do("key F2");
        // The portrait camera instance must be parented to the hero that F2 selected.
        GameObject portrait = GameObject.Find("CameraPortrait(Clone)");
        Assert.Equal(Hero(1).transform, portrait.transform.parent);
        string screen = Play.Screen();
        // Each expected label is matched with its quotes, so the text must be the whole label,
        // including the bold tags around the values.
        foreach (string line in new[] { "\"Bouclier\"", "\"PV\"", "\"<b>10</b>\"", "\"Portée\"", "\"<b>15</b>\"", "\"Vitesse\"", "\"100/100\"", "\"200/200\"" })
            Assert.Contains(line, screen);
    }

    [Fact]
    public void ASelectedBuildingShowsItsWholeSheetWithNoRangeAndTheKeysStillWork()
    {
        Level();
        // Clicks on the screen point of a spot one unit above the Avant-poste object's position.
        Play.Do("click " + At(GameObject.Find("Avant-poste").transform.position + Vector3.up));
        string screen = Play.Screen();
        foreach (string line in new[] { "\"Dégâts\"", "\"Portée\"", "\"<b>0</b>\"" })
            Assert.Contains(line, screen);
        // A building shows range 0 and gets no range circle.
        Assert.Null(GameObject.Find("CercleDePortee(Clone)"));
        // After the building was selected, F1 must still select Hero(0) alone, with no exception
        // raised in between.
        Play.Do("key F1");
        Assert.Equal(Hero(0), Gm.selectionsUnits[0].Single());
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void EveryUnitOnScreenHasItsOverheadBars()
    {
        Level();
        Play.Do("frames 1");
        // Two bars for each hero, one for the headquarters.
        Assert.Equal(5, GUI.drawn.Count(d => d.texture == "GUI/cadreBarre"));
        Hero(0).defendHandler.DefendFrom(null, 150f);
        Play.Do("frames 1");
        // The overhead frame is 70 wide; the fill with an empty texture name is checked against 70
        // × 150 / 200 = 52.5, within 0.01.
        Assert.Contains(GUI.drawn, d => d.texture == "GUI/cadreBarre" && d.rect.width == 70f);
        // The health bar of the hit hero: a quarter gone.
        Assert.Contains(GUI.drawn, d => d.texture == "" && Mathf.Abs(d.rect.width - 70f * 150f / 200f) < 0.01f);
    }

    [Fact]
    public void SelectedUnitsGetRingsAndTheHeadquartersItsRangeCircle()
    {
        Level();
        Play.Do("key F3");
        // Rings are counted by clone name among Renderers, so only ring instances that carry a
        // renderer are counted.
        var rings = Object.FindObjectsOfType(typeof(Renderer)).Cast<Renderer>().Where(r => r.gameObject.name == "AnneauSelection(Clone)").ToArray();
        // After F3 the test expects exactly two rings, one of them under Hero(0).
        Assert.Equal(2, rings.Length);
        Assert.Contains(rings, r => r.transform.parent == Hero(0).transform);

        Play.Do("click " + At(Gm.headQuarter.transform.position + Vector3.up));
        GameObject circle = GameObject.Find("CercleDePortee(Clone)");
        Assert.Equal(Gm.headQuarter.transform, circle.transform.parent);
        // lossyScale includes the parents' scale, so this checks the circle's size as it appears
        // in the world, 24 to one decimal.
        Assert.Equal(24f, circle.transform.lossyScale.x, 1);
    }

    [Fact]
    public void TheTargetOfTheSelectedHeroIsMarked()
    {
        Level();
        var drone = ((GameObject)Object.Instantiate(Scenes.built.unitPrefabs[0], new Vector3(-4, 0, 30), Quaternion.identity)).GetComponent<Unit>();
        // The Hold order keeps the drone where it was placed.
        drone.AddOrder(new Order(Order.Type.Hold, Vector3.zero, null), false);
        // F1 selects Hero(0); a right click on the drone must make it the target that carries the
        // mark.
        Play.Do("key F1", "frames 1", "click " + At(drone.transform.position) + " right", "frames 1");
        Assert.Equal(drone.transform, GameObject.Find("MarqueCible(Clone)").transform.parent);
    }

    [Fact]
    public void TheOrderPanelGivesOrdersAndShowsTheirTips()
    {
        Level();
        // Hovering the order button at 793,676 shows its tip.
        Play.Do("key F1", "mouse 793 676");
        Assert.Contains("\"Déplacer (M)\"", Play.Screen());
        // Clicking the button and then the ground gives Hero(0) a Move order.
        Play.Do("click 793 676", "click " + At(new Vector3(-8, 0, 2)));
        Assert.Equal(Order.Type.Move, Hero(0).orders[0].type);
        // The button at 959,726 must replace the first order with Hold.
        Play.Do("click 959 726");
        Assert.Equal(Order.Type.Hold, Hero(0).orders[0].type);
    }

    [Fact]
    public void TheScreenFlashesWhenTheHeadquartersIsHit()
    {
        Level();
        // Even a 10-point hit must show the red flash within two frames, and it must be gone 60
        // frames later.
        Gm.headQuarter.defendHandler.DefendFrom(null, 10f);
        Play.Do("frames 2");
        Assert.Contains(GUI.drawn, d => d.texture == "GUI/flashRouge");
        Play.Do("frames 60");
        Assert.DoesNotContain(GUI.drawn, d => d.texture == "GUI/flashRouge");
    }

    [Fact]
    public void TheSkillIconsAreDrawnOverTheirPlaceHolders()
    {
        Level();
        Play.Do("key F1", "frames 1");
        // GUI.drawn is in draw order, so indices compare which draw lies on top.
        int icon = GUI.drawn.FindIndex(d => d.kind == "Texture" && d.texture == "ScriptEngine/SkillModels/Charge_lvl1/Charge_lvl1");
        // InRange also fails when no placeholder was drawn (-1) or when the icon is the very first
        // draw.
        Assert.InRange(GUI.drawn.FindLastIndex(d => d.texture == "GUI/skillPlaceHolder"), 0, icon - 1);
    }

    [Fact]
    public void AToggleWithANewPowerMarkButNoGreyIconIsDrawnWithNothingSelected()
    {
        Level();
        // Clearing every toggle's disable reference and emptying selection group 0 gives the case
        // with no grey icon and nothing selected.
        GUIManager.Instance.GetComponent<GUIToggleScripts>().GUIs.ForEach(g => g.disable = null);
        Gm.selectionsUnits[0].Clear();
        Play.Do("frames 1");
        Assert.NotNull(Drawn("GUI/GUITalentTree"));
        Assert.Empty(Engine.exceptions);
    }

    static Unit Drone(float x, float z)
    {
        // The same spawn as in TheTargetOfTheSelectedHeroIsMarked: a unit from the first prefab at
        // (x, 0, z), told to hold.
        var drone = ((GameObject)Object.Instantiate(Scenes.built.unitPrefabs[0], new Vector3(x, 0, z), Quaternion.identity)).GetComponent<Unit>();
        drone.AddOrder(new Order(Order.Type.Hold, Vector3.zero, null), false);
        return drone;
    }

    [Fact]
    public void AClickOnAPartOfAUnitSelectsOrTargetsTheUnit()
    {
        Level();
        Unit drone = Drone(-4, 10);
        foreach (Unit u in new[] { Hero(1), drone })
        {
            // Each unit gets a child with a 2-unit sphere collider on the unit's own layer,
            // centred on it, so a click at the unit's position can strike the child.
            var part = new GameObject("Bouclier") { layer = u.gameObject.layer };
            part.transform.parent = u.transform;
            part.transform.localPosition = Vector3.zero;
            part.AddComponent<SphereCollider>().radius = 2f;
        }
        Play.Do("click " + At(Hero(1).transform.position));
        Assert.Equal(new[] { Hero(1) }, Gm.selectionsUnits[0]);
        Play.Do("click " + At(drone.transform.position) + " right");
        // Assert.Same on the GameObject: the order's target must be the drone itself, not its
        // Bouclier child.
        Assert.Same(drone.gameObject, Hero(1).orders[0].target);
    }

    [Fact]
    public void PoolBarsFilledFromTheRightOrFromTheBottomKeepTheirPlaces()
    {
        Level();
        // Hero(0) is hit for 150 so at least one pool is below its maximum, and the bars differ
        // from their full size.
        var bars = GUIManager.Instance.GetComponent<GUIDefendHandlerPointsQuantifier>();
        Hero(0).defendHandler.DefendFrom(null, 150f);
        Play.Do("key F1");
        foreach (GUIPlacer.DIRECTION direction in new[] { GUIPlacer.DIRECTION.Horizontal, GUIPlacer.DIRECTION.Vertical })
        {
            // Two layouts are tried, horizontal and vertical, both filled from bottom right to top
            // left.
            bars.position.direction = direction;
            bars.position.alignment = GUIPlacer.ALIGNMENT.BottomRightToTopLeft;
            // Engine.Call reruns Awake so the changed placement settings are applied before the
            // next frame draws.
            Engine.Call(bars, "Awake");
            Play.Do("frames 1");
            // Each bar's label is drawn over the bar: the second bar ends a step before the first.
            Rect[] r = GUI.drawn.Where(d => d.kind == "Label" && Regex.IsMatch(d.text, @"^[\d.]+/\d+$")).Select(d => d.rect).ToArray();
            // The labels matched by the pattern, such as "50/200", stand for the bars; the first
            // must be narrower or shorter than a full bar.
            Assert.True(r[0].width < bars.position.absoluteWidth || r[0].height < bars.position.absoluteHeight);
            // The step between the two bars' far edges must equal xLoop and yLoop, to one decimal.
            Assert.Equal(bars.position.xLoop, r[1].xMax - r[0].xMax, 1);
            Assert.Equal(bars.position.yLoop, r[1].yMax - r[0].yMax, 1);
        }
    }

    [Fact]
    public void TheFogCoversAgainWhereADeadUnitSaw()
    {
        Level();
        Unit drone = Drone(-4, 30);
        // The drone is made to see through the fog by adding a FogOfWarSlave.
        drone.gameObject.AddComponent<FogOfWarSlave>();
        // The pixels are read from the FogOfWar renderer's own texture, the one it draws with.
        var fog = (Texture2D)GameObject.Find("FogOfWar").renderer.sharedMaterial.mainTexture;
        Play.Do("frames 1");
        // A hero is moved before each read, and the test relies on that move to make the fog
        // recompute.
        Hero(0).transform.position -= Vector3.right;
        Play.Do("frames 2");
        // Alpha 0 at the pixel the test reads shows that the drone's sight has cleared it.
        Assert.Equal(0f, fog.GetPixel(64 + 4, 64 - 30).a);
        Object.Destroy(drone.gameObject);
        // A hero steps aside: the fog is drawn again.
        Hero(0).transform.position += Vector3.right;
        Play.Do("frames 2");
        // Once the drone is destroyed, the same pixel must be opaque again.
        Assert.Equal(1f, fog.GetPixel(64 + 4, 64 - 30).a);
    }
}
