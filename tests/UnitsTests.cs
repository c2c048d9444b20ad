/*
 * Plays Level1 through scripted input commands and frame steps, then checks the game's state. The
 * first class covers selection by click and drag box, orders from right clicks, order keys and
 * Shift queueing, hero keys, the camera, voice lines and glow, and the grid path search. The
 * second class covers automatic fighting, the headquarters' guns, shield and health damage, death,
 * respawn and the range overlay. Each test reloads the level with two frame steps, spawns drones
 * from the built prefab list, drives commands through Play.Do and reads the live GameManager. Each
 * test ends by asserting Engine.exceptions is empty, so an exception thrown during any frame fails
 * it.
 */
using System.Globalization;
using System.Linq;
using UnityEngine;
using WelreNo;
using Xunit;

// The units of the level: selection, orders, the state machines, fights, death and respawn.
public class UnitsTests
{
    /// <summary>
    /// A property rather than a stored field, so each read goes to GameManager.Instance as it is at
    /// that moment, including after a later Play.Start.
    /// </summary>
    static GameManager Gm { get { return GameManager.Instance; } }
    static Unit Hero(int i) { return Gm.heroes[i]; }
    /// <summary>
    /// The first player's selection list, read live: an assert after a command sees what that
    /// command left in it.
    /// </summary>
    static System.Collections.Generic.List<Unit> Selection { get { return Gm.selectionsUnits[0]; } }

    /// <summary>
    /// Instantiates by index into the built prefab list at ground height; tests that click or hit a
    /// freshly spawned unit step a frame first so it has started.
    /// </summary>
    static Unit Spawn(int prefab, float x, float z)
    {
        var go = (GameObject)Object.Instantiate(Scenes.built.unitPrefabs[prefab], new Vector3(x, 0f, z), Quaternion.identity);
        return go.GetComponent<Unit>();
    }

    // Where a point of the ground or a unit is on the screen, in GUI pixels (y down).
    static string At(Vector3 p)
    {
        // Screen y grows upward while the click commands take GUI pixels with y growing downward,
        // hence Screen.height - s.y: a point at screen y 100 on a 768-pixel-high screen gives 668.
        Vector3 s = Camera.main.WorldToScreenPoint(p);
        // Rounds to whole pixels and formats with the invariant culture, so the command text reads
        // the same whatever the machine's locale.
        return string.Format(CultureInfo.InvariantCulture, "{0:0} {1:0}", s.x, Screen.height - s.y);
    }
    /// <summary>
    /// Half a unit above the pivot, so the click lands on the unit's body rather than on the ground
    /// at its feet.
    /// </summary>
    static string At(Unit u) { return At(u.transform.position + Vector3.up * 0.5f); }

    /// <summary>
    /// Reloads the scene and steps two frames so the heroes, the headquarters and the GameManager
    /// are set up before the test touches them.
    /// </summary>
    static void Level()
    {
        Play.Start("Level1");
        Play.Do("frames 2");
    }

    [Fact]
    public void AnEnemyOrderedToAttackTheHeadquartersWalksToItAndHurtsIt()
    {
        Level();
        Unit hq = Gm.headQuarter;
        // Three, as a wave sends them: the cannon of the headquarters shoots the first ones.
        for (int i = 0; i < 3; i++)
        {
            // i * 2 - 2 places the three drones at x = -2, 0 and 2, side by side at z = -30.
            Unit drone = Spawn(0, i * 2 - 2, -30);
            drone.AddOrder(new Order(Order.Type.Attack, hq.transform.position, hq.gameObject), false);
        }
        Play.Do("frames 400");

        // The headquarters' first pool starts at 100, as the cannon test asserts, so any hit that
        // gets through brings it below 100.
        Assert.True(hq.defendHandler.pointsQuantifiers[0].value < 100f);
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void AClickSelectsAnOwnUnitAndADragBoxSelectsAllInside()
    {
        Level();
        Unit drone = Spawn(0, 0, 12);
        // The frame lets the spawned drone start before the first click.
        Play.Do("frames 1", "click " + At(Hero(0)));
        // A single click replaces the selection with just the clicked hero.
        Assert.Equal(new[] { Hero(0) }, Selection);

        // Only the player's units: the box also holds the enemy.
        Play.Do("drag " + At(new Vector3(-8, 0, 9)) + " " + At(new Vector3(8, 0, 3)));
        // Both ground corners are turned into screen pixels, so the box is drawn on screen around
        // the heroes' posts; hero 0 stands at (-4, 0, 6).
        Assert.Equal(2, Selection.Count);
        Assert.Contains(Hero(1), Selection);
        Assert.DoesNotContain(drone, Selection);

        // Clicking an enemy empties the selection instead of selecting it.
        Play.Do("click " + At(drone));
        Assert.Empty(Selection);
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void ARightClickMovesToTheGroundAttacksAnEnemyAndFollowsAFriend()
    {
        Level();
        Play.Do("click " + At(Hero(0)));
        // A right click on open ground gives the selected hero a Move order and shows the click
        // feedback object.
        Play.Do("click " + At(new Vector3(-10, 0, 0)) + " right");
        Assert.Equal(Order.Type.Move, Hero(0).orders[0].type);
        Assert.NotNull(GameObject.Find("ClickMoveFeedback(Clone)"));

        // Shift queues the next order behind the move.
        Play.Do("hold LeftShift", "click " + At(new Vector3(-10, 0, 10)) + " right", "release LeftShift");
        Assert.Equal(2, Hero(0).orders.Count);
        // 200 frames cover both legs; the hero must end within 1.5 of the second point.
        Play.Do("frames 200");
        Assert.True((Hero(0).transform.position - new Vector3(-10, 0, 10)).magnitude < 1.5f);

        Unit drone = Spawn(0, -10, 25);
        // A right click on an enemy replaces the queue with an Attack whose target is the drone's
        // GameObject.
        Play.Do("frames 1", "click " + At(drone) + " right");
        Assert.Equal(Order.Type.Attack, Hero(0).orders[0].type);
        Assert.Equal(drone.gameObject, Hero(0).orders[0].target);

        // A right click on an own hero gives a Follow order; after 150 frames hero 0 must be
        // within 3 of hero 1.
        Play.Do("click " + At(Hero(1)) + " right");
        Assert.Equal(Order.Type.Follow, Hero(0).orders[0].type);
        Play.Do("frames 150");
        Assert.True((Hero(0).transform.position - Hero(1).transform.position).magnitude < 3f);
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void AnOrderKeyWaitsForItsTargetAndARightClickCancelsIt()
    {
        Level();
        Unit drone = Spawn(0, 0, 25);
        // F1 selects hero 0 and M arms a move, so the next left click is taken as the move's
        // target and not as a new selection, which keeps the selection at one.
        Play.Do("key F1", "key M", "click " + At(new Vector3(-8, 0, 2)));
        Assert.Equal(Order.Type.Move, Hero(0).orders[0].type);
        Assert.Single(Selection);

        // With A armed, the left click on the drone becomes an Attack target.
        Play.Do("key A", "click " + At(drone));
        Assert.Equal(Order.Type.Attack, Hero(0).orders[0].type);

        Play.Do("key P", "click " + At(new Vector3(-8, 0, 10)));
        Assert.Equal(Order.Type.Patrol, Hero(0).orders[0].type);

        // Cancelled: the next left click selects again.
        Play.Do("key M", "click 600 500 right", "click " + At(Hero(1)));
        // The right click disarmed M before any target was picked, so the Patrol given earlier is
        // still first.
        Assert.Equal(Order.Type.Patrol, Hero(0).orders[0].type);
        Assert.Equal(new[] { Hero(1) }, Selection);
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void HoldAndStopKeysOrderTheSelectionAndShiftQueuesThem()
    {
        Level();
        Play.Do("key F3");
        // F3 selects every hero, in the order of the heroes list.
        Assert.Equal(Gm.heroes, Selection);
        Play.Do("key H");
        Assert.All(Gm.heroes, h => Assert.Equal(Order.Type.Hold, h.orders[0].type));

        Play.Do("hold LeftShift", "key S", "release LeftShift");
        // With Shift held, Stop goes behind Hold instead of replacing it.
        Assert.Equal(new[] { Order.Type.Hold, Order.Type.Stop }, Hero(0).orders.Select(o => o.type));

        // Without Shift, Stop replaces the queue, and within three frames it has run and left the
        // queue empty.
        Play.Do("key S", "frames 3");
        Assert.Empty(Hero(0).orders);
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void HeroKeysSelectAHeroThenCentreTheCameraAndTabCyclesTheLead()
    {
        Level();
        Play.Do("key F2");
        Assert.Equal(new[] { Hero(1) }, Selection);
        // Pressing the same hero key a second time centres the camera on that hero; the assert
        // allows two decimals around the viewport's middle.
        Play.Do("key F2");
        Vector3 centre = Camera.main.WorldToViewportPoint(Hero(1).transform.position);
        Assert.Equal(0.5f, centre.x, 2);
        Assert.Equal(0.5f, centre.y, 2);

        // F3 selects [hero 0, hero 1]; Tab moves the lead, giving [hero 1, hero 0].
        Play.Do("key F3", "key Tab");
        Assert.Equal(new[] { Hero(1), Hero(0) }, Selection);
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void TheLeadHeroSpeaksWhenSelectedAndWhenOrderedAndGlowsWhileSelected()
    {
        Level();
        // The same audio source plays both the selection line and the order lines, so its clip
        // name tells which line played last.
        AudioSource voice = Hero(0).GetComponent<OrderDialog>().moveAudioRandomizer.source;
        var glow = Hero(0).GetComponent<HighlightableObject>();
        // The idle glow colour; it turns green while the hero is selected and returns to this
        // colour once F2 leaves hero 0 out of the selection.
        Assert.Equal(new Color(0.2f, 0.4f, 1f), glow.constantColor);

        Play.Do("key F1");
        Assert.True(voice.isPlaying);
        Assert.StartsWith("Miroslav VasilievSelection", voice.clip.name);
        Assert.Equal(Color.green, glow.constantColor);

        // A line is never cut: the order waits for the selection line to end.
        Play.Do("key M", "click " + At(new Vector3(-8, 0, 2)));
        // The move line was held back, so the selection clip is still the one loaded.
        Assert.StartsWith("Miroslav VasilievSelection", voice.clip.name);
        // 50 frames later the selection line has ended, and the next move order plays its own
        // line.
        Play.Do("frames 50", "key M", "click " + At(new Vector3(-8, 0, 6)));
        Assert.StartsWith("Miroslav VasilievDeplacement", voice.clip.name);
        Play.Do("key F2");
        Assert.Equal(new Color(0.2f, 0.4f, 1f), glow.constantColor);
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void TheGridSearchCostsTenAStraightStepAndFourteenADiagonalAndEndsOnTheCellAsked()
    {
        Level();
        // Open ground there: more than 16 from the centre of every ground tile.
        Hero(0).transform.position = new Vector3(20, 0, 20);
        // From cell (20, 20) to (23, 23) is three diagonal steps: 3 × 14 = 42, the cost g
        // accumulated at the end node.
        AStarSearch.Node end = Gm.astar.Find(Hero(0), 23, 23);
        Assert.Equal(new[] { 23f, 23f, 42f }, new[] { end.x, end.y, end.g });
        // From between two cells the search starts from the cell it stands in.
        Hero(0).transform.position = new Vector3(20.5f, 0, 20.5f);
        // 20.5 falls in cell 20, so the search covers dx 3, dy 2: two diagonals and one straight,
        // 28 + 10 = 38; starting from cell 21 would give 14 + 10 = 24.
        end = Gm.astar.Find(Hero(0), 23, 22);
        Assert.Equal(new[] { 23f, 22f, 38f }, new[] { end.x, end.y, end.g });
    }
}

// The state machines, the weapons, damage, death and respawn in the level.
public class UnitsFightTests
{
    static GameManager Gm { get { return GameManager.Instance; } }
    static Unit Hero(int i) { return Gm.heroes[i]; }
    /// <summary>
    /// Looks a pool up by its index field, not by its position in the list; DefendFrom drains pool
    /// 1 first and pool 0 after it, as the shield test shows.
    /// </summary>
    static PointsQuantifier Pool(Unit u, int index) { return u.defendHandler.pointsQuantifiers.First(q => q.index == index); }

    static Unit Spawn(int prefab, float x, float z)
    {
        var go = (GameObject)Object.Instantiate(Scenes.built.unitPrefabs[prefab], new Vector3(x, 0f, z), Quaternion.identity);
        return go.GetComponent<Unit>();
    }

    static void Level()
    {
        Play.Start("Level1");
        Play.Do("frames 2");
    }

    [Fact]
    public void AnIdleHeroEngagesAnEnemyInRangeAndKillsIt()
    {
        Level();
        // The drone stands 12 in front of hero 0's post at (-4, 0, 6); a destroyed Unity object
        // converts to false.
        Unit drone = Spawn(0, -4, 18);
        Play.Do("frames 400");
        Assert.False(drone);
        // The kill gives its reward as experience to the hero that made it.
        Assert.Equal(10f, Hero(0).metaData.characteristics[1] + Hero(1).metaData.characteristics[1]);
        // Back at its post after the chase.
        Assert.True((Hero(0).transform.position - new Vector3(-4, 0, 6)).magnitude < 0.5f);
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void TheHeadquartersCannonShootsEnemiesThatComeInReach()
    {
        Level();
        Unit drone = Spawn(0, 0, -30);
        // The drone walks from z = -30 to z = -9, into the headquarters' reach.
        drone.AddOrder(new Order(Order.Type.Move, new Vector3(0, 0, -9), null), false);
        Play.Do("frames 700");
        Assert.False(drone);
        // The cannon kills it before it can hit, so the headquarters keeps all 100 points.
        Assert.Equal(100f, Pool(Gm.headQuarter, 0).value);
        Assert.Empty(Engine.exceptions);
    }

    // A drone of 5000 points there; walking to the headquarters' reach when asked.
    static Unit Target(float z, bool walks)
    {
        Unit drone = Spawn(0, 0, z);
        // A 5000-point pool keeps the drone alive through many hits, so the test can count and
        // time the shots.
        Pool(drone, 0).maxValue.Set(5000f);
        Pool(drone, 0).value = 5000f;
        if (walks)
            drone.AddOrder(new Order(Order.Type.Move, new Vector3(0, 0, -9), null), false);
        return drone;
    }

    /// <summary>
    /// Hits are the recorded interactions, picked out by their origin.
    /// </summary>
    static UnitInteraction[] HitsByTheHeadquarters() { return Gm.unitInteractions.Where(i => i.origin == Gm.headQuarter).ToArray(); }
    static UnitInteraction[] Hits(Unit from) { return Gm.unitInteractions.Where(i => i.origin == from).ToArray(); }

    [Fact]
    public void TheHeadquartersMachineGunShootsByItselfButWaitsWhileTheCannonHoldsTheirLock()
    {
        Level();
        // A drone that stands close by: the machine gun fires first, while the cannon turns; the cannon shoots it too.
        Target(-5f, false);
        Play.Do("frames 100");
        // Damage is recorded as a negative value; the first hit, at 5, is the machine gun's.
        Assert.Equal(-5f, HitsByTheHeadquarters()[0].value);
        // Cannon hits are those of 20 or more.
        Assert.Contains(HitsByTheHeadquarters(), h => h.value <= -20f);

        Target(-30f, true);
        Play.Do("frames 500");
        UnitInteraction[] hits = HitsByTheHeadquarters();
        float cannon = hits.First(h => h.value <= -20f).time;
        // In 500 frames the walking drone must take at least three cannon hits.
        Assert.True(hits.Count(h => h.value <= -20f) >= 3);
        // Once the first cannon shot has landed, no machine-gun hit may come more than 0.01 later;
        // the slack lets a hit in the same frame through.
        Assert.DoesNotContain(hits, h => h.value == -5f && h.time > cannon + 0.01f);
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void TheHeadquartersUpgradeFiresItsCannonInVolleysOfTwo()
    {
        Level();
        // One unit above the headquarters' pivot, with y flipped to GUI pixels as in At.
        Vector3 hq = Camera.main.WorldToScreenPoint(Gm.headQuarter.transform.position + Vector3.up);
        Play.Do(string.Format(CultureInfo.InvariantCulture, "click {0} {1}", hq.x, Screen.height - hq.y));
        GUIDraw upgrade = GUI.drawn.First(d => d.texture == "GUI/upgradeRafale");
        // 32 pixels in from the button's corner, so the click lands inside it.
        Play.Do(string.Format(CultureInfo.InvariantCulture, "click {0} {1}", upgrade.rect.x + 32, upgrade.rect.y + 32), "frames 1");
        // The player starts with 500, as the bounty test asserts, so the upgrade took 200.
        Assert.Equal(300f, Gm.resourceManagers[0].resources[0]);

        Target(-30f, true);
        Play.Do("frames 500");
        float[] cannon = HitsByTheHeadquarters().Where(h => h.value <= -20f).Select(h => h.time).ToArray();
        Assert.True(cannon.Length >= 4);
        // The two shots of a volley land 0.05 to 0.15 apart; the next volley follows 1.8 to 2.2
        // later.
        Assert.InRange(cannon[1] - cannon[0], 0.05f, 0.15f);
        Assert.InRange(cannon[2] - cannon[1], 1.8f, 2.2f);
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void AnEnemyThatReachesTheHeadquartersHurtsItAndDies()
    {
        Level();
        Unit prowler = Spawn(1, 0, -16);
        prowler.AddOrder(new Order(Order.Type.Attack, Vector3.zero, Gm.headQuarter.gameObject), false);
        Play.Do("frames 300");
        Assert.False(prowler);
        // Its weapon hits once, at full damage.
        Assert.Equal(80f, Pool(Gm.headQuarter, 0).value);
        // One that would dissolve on death is gone at once too, and neither pays its bounty.
        Unit launcher = Spawn(2, 0, -2.5f);
        Play.Do("frames 3");
        Assert.False(launcher);
        Assert.Equal(500f, Gm.resourceManagers[0].resources[0]);
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void AHeroOnHoldShootsFromWhereItStandsAndAPatrolGoesBackAndForth()
    {
        Level();
        Play.Do("key F1", "key H");
        // The far drone holds 19 from hero 0's post, out of its reach; it keeps its full 40 and
        // hero 0 does not move.
        Unit far = Spawn(0, -4, 25);
        far.AddOrder(new Order(Order.Type.Hold, Vector3.zero, null), false);
        Play.Do("frames 100");
        Assert.Equal(new Vector3(-4, 0, 6), Hero(0).transform.position);
        Assert.Equal(40f, Pool(far, 0).value);

        // The near drone holds 8 away, in reach, and hero 0 kills it without leaving its post.
        Unit near = Spawn(0, -4, 14);
        near.AddOrder(new Order(Order.Type.Hold, Vector3.zero, null), false);
        Play.Do("frames 200");
        Assert.False(near);
        Assert.NotEmpty(Hits(Hero(0)));
        Assert.Equal(new Vector3(-4, 0, 6), Hero(0).transform.position);

        Hero(1).SetOrder(new Order(Order.Type.Patrol, new Vector3(12, 0, 6), null));
        float farthest = 0f;
        // Samples x every 10 frames for 400 frames: the peak passing 11.5 shows the patrol reached
        // (12, 0, 6), and the final x below 11 shows it turned back.
        for (int i = 0; i < 40; i++)
        {
            Play.Do("frames 10");
            farthest = Mathf.Max(farthest, Hero(1).transform.position.x);
        }
        Assert.True(farthest > 11.5f);
        Assert.True(Hero(1).transform.position.x < 11f);
        Assert.Equal(Order.Type.Patrol, Hero(1).orders[0].type);
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void ShieldSoaksDamageFirstRegrowsAndADeadHeroComesBackAtItsPost()
    {
        Level();
        Unit hero = Hero(0);
        // 130 damage: the 100 of shield absorb the first part, and the other 30 leave 170 of the
        // 200 health.
        hero.defendHandler.DefendFrom(null, 130f);
        Assert.Equal(0f, Pool(hero, 1).value);
        Assert.Equal(170f, Pool(hero, 0).value);
        Play.Do("frames 50");
        // 50 frames later the shield has grown back to 5, within one decimal.
        Assert.Equal(5f, Pool(hero, 1).value, 1);

        // Moved away from its post, so the respawn must be seen to put it back.
        hero.transform.position = new Vector3(-10, 0, 0);
        // 500 is more than shield and health together, so the hero dies.
        hero.defendHandler.DefendFrom(null, 500f);
        Play.Do("frames 2");
        Assert.False(hero.gameObject.activeSelf);
        // The dead state is the lowest bit here, so the masked value is 1.
        Assert.Equal(1, hero.states & Gm.gameConfigs.deadState);
        // 260 frames later the hero is active again, with no state bits, full health and its post
        // at (-4, 0, 6) instead of (-10, 0, 0).
        Play.Do("frames 260");
        Assert.True(hero.gameObject.activeSelf);
        Assert.Equal(0, hero.states);
        Assert.Equal(200f, Pool(hero, 0).value);
        Assert.Equal(new Vector3(-4, 0, 6), hero.transform.position);
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void UnitsIdleOnHoldOrOnPatrolShootTheEnemiesInReachEvenThoseThatStandStill()
    {
        Level();
        Hero(1).SetOrder(new Order(Order.Type.Patrol, new Vector3(4, 0, 12), null));
        // Target(0, false) spawns each drone with 5000 points so it lives through 150 frames; each
        // is then moved to where hero 0 can reach it.
        Unit idle = Target(0, false), held = Target(0, false), patrol = Target(0, false);
        idle.transform.position = new Vector3(-7, 0, 8);
        held.transform.position = new Vector3(-1, 0, 8);
        held.AddOrder(new Order(Order.Type.Hold, Vector3.zero, null), false);
        patrol.transform.position = new Vector3(-4, 0, 9.5f);
        patrol.AddOrder(new Order(Order.Type.Patrol, new Vector3(-4, 0, 8.5f), null), false);
        Play.Do("frames 150");
        Assert.NotEmpty(Hits(idle));
        Assert.NotEmpty(Hits(held));
        Assert.NotEmpty(Hits(patrol));
        Assert.NotEmpty(Hits(Hero(1)));
        // Hero 0 fights from where it stands and is still at its post.
        Assert.Equal(new Vector3(-4, 0, 6), Hero(0).transform.position);
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void AnAttackOrderChasesATargetThatWalksOutOfRangeAndTheHeadquartersDropsOneOutOfItsReach()
    {
        Level();
        Unit drone = Target(14, false);
        drone.transform.position = new Vector3(-4, 0, 14);
        drone.AddOrder(new Order(Order.Type.Move, new Vector3(-4, 0, 40), null), false);
        Hero(0).SetOrder(new Order(Order.Type.Attack, Vector3.zero, drone.gameObject));
        Play.Do("frames 300");
        // The drone walks off toward z = 40; the Attack order makes hero 0 follow it past z = 20
        // and still hit it after 4 seconds.
        Assert.True(Hero(0).transform.position.z > 20f);
        Assert.Contains(Hits(Hero(0)), h => h.time > 4f);

        // The headquarters cannot walk: an order on a drone out of its reach, or one that leaves it, is dropped.
        Unit hq = Gm.headQuarter;
        hq.SetOrder(new Order(Order.Type.Attack, Vector3.zero, drone.gameObject));
        Play.Do("frames 1");
        // The drone is out of the headquarters' reach, so the order is dropped within one frame.
        Assert.Empty(hq.orders);
        Unit near = Target(-8, true);
        near.SetOrder(new Order(Order.Type.Move, new Vector3(0, 0, -30), null));
        hq.SetOrder(new Order(Order.Type.Attack, Vector3.zero, near.gameObject));
        Play.Do("frames 2");
        // The near drone is in reach, so after two frames the order is still there; it is dropped
        // once the drone walks out of reach.
        Assert.Single(hq.orders);
        Play.Do("frames 300");
        Assert.Empty(hq.orders);
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void AnActionOrderOnWhatHasNoActionIsDropped()
    {
        Level();
        Unit drone = Spawn(0, 0, -30);
        drone.AddOrder(new Order(Order.Type.Action, Vector3.zero, Gm.headQuarter.gameObject), false);
        drone.AddOrder(new Order(Order.Type.Move, new Vector3(0, 0, -25), null), false);
        Hero(0).SetOrder(new Order(Order.Type.Action, Vector3.zero, Gm.headQuarter.gameObject));
        Play.Do("frames 2");
        // The drone's unusable Action is dropped, and its queued Move becomes first.
        Assert.Equal(Order.Type.Move, drone.orders[0].type);
        // The hero had only the Action, so its queue ends empty.
        Assert.Empty(Hero(0).orders);
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void TheHeadquartersWallsRedden()
    {
        Level();
        Unit hq = Gm.headQuarter;
        hq.defendHandler.DefendFrom(null, 50f);
        Play.Do("frames 40");
        Color c = hq.GetComponentInChildren<Renderer>().sharedMaterial.GetColor("_Color");
        // 50 damage, then 40 frames for the colour to settle on the walls' material.
        Assert.Equal(new Color(1f, 0.5f, 0.5f), c);
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void TheRangeOverlayShowsWhileRIsHeldAndFollowsTheUnits()
    {
        Level();
        Unit drone = Spawn(0, 20, 20);
        // The drone is started first, then R is held for one frame.
        Play.Do("frames 1", "hold R", "frames 1");
        // One circle a mechanical unit: the drone's is the last handed out.
        GameObject circle = Object.FindObjectsOfType(typeof(Transform)).Cast<Transform>().Last(t => t.name == "CercleDePortee(Clone)").gameObject;
        Assert.True(circle.activeSelf);
        Assert.Equal(new Vector3(20, 0, 20), circle.transform.position);
        // The circle sits on the drone with this scale.
        Assert.Equal(new Vector3(8, 1, 8), circle.transform.localScale);
        Play.Do("release R", "frames 1");
        // Releasing R hides it.
        Assert.False(circle.activeSelf);

        drone.transform.position = new Vector3(25, 0, 20);
        Play.Do("hold R", "frames 1", "release R");
        Assert.True(circle.activeSelf);
        // Shown again, it has followed the drone to its new place.
        Assert.Equal(new Vector3(25, 0, 20), circle.transform.position);
        Assert.Empty(Engine.exceptions);
    }
}
