using System.Globalization;
using System.Linq;
using UnityEngine;
using WelreNo;
using Xunit;

// The units of the level: selection, orders, the state machines, fights, death and respawn.
public class UnitsTests
{
    static GameManager Gm { get { return GameManager.Instance; } }
    static Unit Hero(int i) { return Gm.heroes[i]; }
    static System.Collections.Generic.List<Unit> Selection { get { return Gm.selectionsUnits[0]; } }

    static Unit Spawn(int prefab, float x, float z)
    {
        var go = (GameObject)Object.Instantiate(Scenes.built.unitPrefabs[prefab], new Vector3(x, 0f, z), Quaternion.identity);
        return go.GetComponent<Unit>();
    }

    // Where a point of the ground or a unit is on the screen, in GUI pixels (y down).
    static string At(Vector3 p)
    {
        Vector3 s = Camera.main.WorldToScreenPoint(p);
        return string.Format(CultureInfo.InvariantCulture, "{0:0} {1:0}", s.x, Screen.height - s.y);
    }
    static string At(Unit u) { return At(u.transform.position + Vector3.up * 0.5f); }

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
        Unit drone = Spawn(0, 0, -30);
        drone.AddOrder(new Order(Order.Type.Attack, hq.transform.position, hq.gameObject), false);
        Play.Do("frames 400");

        Assert.True(drone.transform.position.z > -10f);
        Assert.True(hq.defendHandler.pointsQuantifiers[0].value < 2000f);
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void AClickSelectsAnOwnUnitAndADragBoxSelectsAllInside()
    {
        Level();
        Unit drone = Spawn(0, 0, 12);
        Play.Do("frames 1", "click " + At(Hero(0)));
        Assert.Equal(new[] { Hero(0) }, Selection);

        // Only the player's units: the box also holds the enemy.
        Play.Do("drag " + At(new Vector3(-8, 0, 9)) + " " + At(new Vector3(8, 0, 3)));
        Assert.Equal(2, Selection.Count);
        Assert.Contains(Hero(1), Selection);
        Assert.DoesNotContain(drone, Selection);

        Play.Do("click " + At(drone));
        Assert.Empty(Selection);
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void ARightClickMovesToTheGroundAttacksAnEnemyAndFollowsAFriend()
    {
        Level();
        Play.Do("click " + At(Hero(0)));
        Play.Do("click " + At(new Vector3(-10, 0, 0)) + " right");
        Assert.Equal(Order.Type.Move, Hero(0).orders[0].type);
        Assert.NotNull(GameObject.Find("ClickMoveFeedback(Clone)"));

        // Shift queues the next order behind the move.
        Play.Do("hold LeftShift", "click " + At(new Vector3(-10, 0, 10)) + " right", "release LeftShift");
        Assert.Equal(2, Hero(0).orders.Count);
        Play.Do("frames 200");
        Assert.True((Hero(0).transform.position - new Vector3(-10, 0, 10)).magnitude < 1.5f);

        Unit drone = Spawn(0, -10, 25);
        Play.Do("frames 1", "click " + At(drone) + " right");
        Assert.Equal(Order.Type.Attack, Hero(0).orders[0].type);
        Assert.Equal(drone.gameObject, Hero(0).orders[0].target);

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
        Play.Do("key F1", "key M", "click " + At(new Vector3(-8, 0, 2)));
        Assert.Equal(Order.Type.Move, Hero(0).orders[0].type);
        Assert.Single(Selection);

        Play.Do("key A", "click " + At(drone));
        Assert.Equal(Order.Type.Attack, Hero(0).orders[0].type);

        Play.Do("key P", "click " + At(new Vector3(-8, 0, 10)));
        Assert.Equal(Order.Type.Patrol, Hero(0).orders[0].type);

        // Cancelled: the next left click selects again.
        Play.Do("key M", "click 600 500 right", "click " + At(Hero(1)));
        Assert.Equal(Order.Type.Patrol, Hero(0).orders[0].type);
        Assert.Equal(new[] { Hero(1) }, Selection);
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void HoldAndStopKeysOrderTheSelectionAndShiftQueuesThem()
    {
        Level();
        Play.Do("key F3");
        Assert.Equal(Gm.heroes, Selection);
        Play.Do("key H");
        Assert.All(Gm.heroes, h => Assert.Equal(Order.Type.Hold, h.orders[0].type));

        Play.Do("hold LeftShift", "key S", "release LeftShift");
        Assert.Equal(new[] { Order.Type.Hold, Order.Type.Stop }, Hero(0).orders.Select(o => o.type));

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
        Play.Do("key F2");
        Vector3 centre = Camera.main.WorldToViewportPoint(Hero(1).transform.position);
        Assert.Equal(0.5f, centre.x, 2);
        Assert.Equal(0.5f, centre.y, 2);

        Play.Do("key F3", "key Tab");
        Assert.Equal(new[] { Hero(1), Hero(0) }, Selection);
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void TheLeadHeroSpeaksWhenSelectedAndWhenOrderedAndGlowsWhileSelected()
    {
        Level();
        AudioSource voice = Hero(0).GetComponent<OrderDialog>().moveAudioRandomizer.source;
        var glow = Hero(0).GetComponent<HighlightableObject>();
        Assert.Equal(new Color(0.2f, 0.4f, 1f), glow.constantColor);

        Play.Do("key F1");
        Assert.True(voice.isPlaying);
        Assert.StartsWith("Miroslav VasilievSelection", voice.clip.name);
        Assert.Equal(Color.green, glow.constantColor);

        // A line is never cut: the order waits for the selection line to end.
        Play.Do("key M", "click " + At(new Vector3(-8, 0, 2)));
        Assert.StartsWith("Miroslav VasilievSelection", voice.clip.name);
        Play.Do("frames 50", "key M", "click " + At(new Vector3(-8, 0, 6)));
        Assert.StartsWith("Miroslav VasilievDeplacement", voice.clip.name);
        Play.Do("key F2");
        Assert.Equal(new Color(0.2f, 0.4f, 1f), glow.constantColor);
        Assert.Empty(Engine.exceptions);
    }
}
