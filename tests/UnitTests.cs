/*
 * Tests units, their orders, hooks, death, statuses, team alliances and the state machine in a
 * hand-built scene. Each test clears the engine and then builds a GameManager before any unit,
 * because Unit.Reset copies the manager's defaults. Engine.Frames advances time at 0.02 s a frame,
 * which the tests use for their distance and duration numbers, and Engine.exceptions must stay
 * empty. The state machine test uses a small machine subclass and states that log every call to
 * check the order of enters, leaves, updates and order passing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using WelreNo;
using WelreNo.FSM;
using Xunit;

// The unit, its orders and hooks, its death, its statuses, the state machine and team alliance.
public class UnitTests
{
    /// <summary>
    /// The bit the manager is told marks a dead unit; the tests mask u.states with it.
    /// </summary>
    const int DeadState = 1 << 5;

    /// <summary>
    /// The object stays inactive while its settings are filled; in Unity the Awake and OnEnable of
    /// a component on an inactive object wait until it is activated, so they see these values.
    /// </summary>
    static GameManager MakeGameManager(int teams)
    {
        var go = new GameObject("GameManager");
        go.SetActive(false);
        GameManager gm = go.AddComponent<GameManager>();
        gm.gameConfigs = new GameManager.GameConfigs();
        gm.gameConfigs.deadState = DeadState;
        gm.unitDefaultSettings = new GameManager.UnitDefaultSettings();
        gm.unitDefaultSettings.team = 1;
        gm.unitDefaultSettings.sightRange = 12f;
        gm.unitDefaultSettings.destroyOnDeath = true;
        gm.moveHandlerDefaultSettings = new GameManager.MoveHandlerDefaultSettings();
        gm.moveHandlerDefaultSettings.moveHandlerSpeed = 10f;
        gm.defendHandlerDefaultSettings = new GameManager.DefendHandlerDefaultSettings();
        gm.heroes = new Unit[0];
        gm.teams = new List<Team>();
        // A unit's team is a bit, and teams[i] belongs to bit 1 << i, so the default team 1 is
        // teams[0].
        for (int i = 0; i < teams; i++)
            gm.teams.Add(new Team());
        go.SetActive(true);
        return gm;
    }

    // Built as the editor would: components added to an inactive object, each reset, then activated.
    static Unit MakeUnit(string name, params Type[] components)
    {
        var go = new GameObject(name);
        go.SetActive(false);
        Unit u = go.AddComponent<Unit>();
        // Engine.Call runs Reset by name, the way the editor does when a component is added, and
        // Unit.Reset needs the manager to exist already.
        Engine.Call(u, "Reset");
        foreach (Type t in components)
        {
            Component c = go.AddComponent(t);
            Engine.Call(c, "Reset");
            // Each defend handler gets one points quantifier, whose value the death test zeroes
            // and then expects back at 100.
            if (c is DefendHandler dh)
                dh.pointsQuantifiers = new List<PointsQuantifier> { new PointsQuantifier(0, 100f, 100f, 0f, true, true) };
        }
        go.SetActive(true);
        return u;
    }

    [Fact]
    public void ResetAppliesTheUnitDefaultsOfTheGameManager()
    {
        Engine.Clear();
        MakeGameManager(2);
        Unit u = MakeUnit("Soldier");

        Assert.Equal(1, u.team);
        Assert.Equal(12f, (float)u.sightRange);
        Assert.True(u.destroyOnDeath);
    }

    [Fact]
    public void OrdersQueueRaiseTheOrderHookAndDriveTheStateMachine()
    {
        Engine.Clear();
        MakeGameManager(2);
        Unit u = MakeUnit("Soldier", typeof(NavMeshAgent), typeof(MoveHumanHandler), typeof(MoveOrAttackStateMachine));
        var heard = new List<Order>();
        u.hooks.onOrderDelegate += heard.Add;
        // One frame lets the components start before any order is given.
        Engine.Frames(1);

        var first = new Order(Order.Type.Move, new Vector3(4, 0, 0), null);
        var second = new Order(Order.Type.Move, new Vector3(4, 0, 4), null);
        // With notify true, the order hook hears both the set and the added order.
        u.SetOrder(first, true);
        u.AddOrder(second, true);
        Assert.Equal(new[] { first, second }, u.orders);
        Assert.Equal(new[] { first, second }, heard);
        // The machine took the first order at once.
        Assert.Equal(new Vector3(4, 0, 0), u.GetComponent<NavMeshAgent>().destination);

        // 10 per second at 0.02 s a frame: 4 units take 20 frames; the order is dropped on arrival.
        Engine.Frames(25);
        // After 25 frames the first leg of 4 units, which takes 20 frames at this speed, is done
        // and only the second order is left.
        Assert.Equal(new[] { second }, u.orders);
        Engine.Frames(25);
        Assert.Empty(u.orders);
        Assert.True((u.transform.position - new Vector3(4, 0, 4)).sqrMagnitude < 0.01f);
        // The way walked: 4 east, then 4 north.
        Assert.Equal(8f, u.moveHandler.distanceTraveled, 1);

        // SetOrder replaces the queue; without notify nothing is told.
        u.AddOrder(first, false);
        u.SetOrder(second, false);
        Assert.Equal(new[] { second }, u.orders);
        // The count is still 2 from before, so the calls without notify raised nothing.
        Assert.Equal(2, heard.Count);
        u.RemoveOrder(false);
        Assert.Empty(u.orders);
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void GameTimeRunsAtTheGameManagersTimeScale()
    {
        Engine.Clear();
        GameManager gm = MakeGameManager(2);
        // At half speed, 50 frames of 0.02 s are 1 real second and add 0.5 to GameManager.time;
        // the first frame makes sure the start is read with the manager already running.
        gm.timeScale = 0.5f;
        Engine.Frames(1);
        float start = GameManager.time;
        Engine.Frames(50);
        Assert.Equal(start + 0.5f, GameManager.time, 3);
    }

    [Fact]
    public void AStopOrderStopsTheUnitAndRemovesItself()
    {
        Engine.Clear();
        MakeGameManager(2);
        Unit u = MakeUnit("Soldier", typeof(NavMeshAgent), typeof(MoveHumanHandler), typeof(MoveOrAttackStateMachine));
        Engine.Frames(1);
        u.SetOrder(new Order(Order.Type.Move, new Vector3(10, 0, 0), null), true);
        // 5 frames at 10 per second move the unit about 1 unit east before the stop, which is why
        // x must lie between 0.5 and 2.
        Engine.Frames(5);

        u.SetOrder(new Order(Order.Type.Stop, Vector3.zero, null), true);
        // Two frames let the stop take effect; the 10 frames after them must not move the unit.
        Engine.Frames(2);
        Vector3 stoppedAt = u.transform.position;
        Engine.Frames(10);

        Assert.Empty(u.orders);
        Assert.Equal(stoppedAt, u.transform.position);
        Assert.True(stoppedAt.x > 0.5f && stoppedAt.x < 2f);
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void StatesRaiseTheStatesChangeHook()
    {
        Engine.Clear();
        MakeGameManager(2);
        Unit u = MakeUnit("Soldier");
        int changes = 0;
        u.hooks.onStatesChangeDelegate += x => changes++;

        // Setting mask 5 and then clearing bit 1 leaves 4, and each call raises the hook once, so
        // the count is 2.
        u.AddStates(1 | 4);
        u.DelStates(1);

        Assert.Equal(4, u.states);
        Assert.Equal(2, changes);
    }

    [Fact]
    public void ADeathKeptByAPreDeathHookOnlyDeactivatesAndOnAliveBringsTheUnitBack()
    {
        Engine.Clear();
        GameManager gm = MakeGameManager(2);
        Unit u = MakeUnit("Hero", typeof(NormalDefendHandler));
        var events = new List<string>();
        // The pre-death hook turns off destroyOnDeath on the dying unit, so the death only
        // deactivates it.
        u.hooks.onPreDeathDelegate += x => { events.Add("pre"); x.destroyOnDeath = false; };
        u.hooks.onPostDeathDelegate += x => events.Add("post");
        u.hooks.onAliveDelegate += x => events.Add("alive");
        // The first frame raises the alive hook once and registers the unit with the manager.
        Engine.Frames(1);
        Assert.Equal(new[] { "alive" }, events);
        Assert.Contains(u, gm.units);

        // Points exhausted: the defend handler calls OnDeath.
        u.defendHandler.pointsQuantifiers[0].value = 0f;
        Engine.Frames(1);
        Assert.Equal(new[] { "alive", "pre", "post" }, events);
        Assert.False(u.gameObject.activeSelf);
        // The object still exists, so Unity's bool conversion gives true.
        Assert.True(u);
        Assert.DoesNotContain(u, gm.units);
        Assert.Equal(DeadState, u.states & DeadState);

        // OnAlive reactivates the unit, raises the alive hook again, clears the dead bit and
        // refills the points to 100.
        u.OnAlive();
        Engine.Frames(1);
        Assert.Equal(new[] { "alive", "pre", "post", "alive" }, events);
        Assert.True(u.gameObject.activeSelf);
        Assert.Contains(u, gm.units);
        Assert.Equal(0, u.states & DeadState);
        Assert.Equal(100f, u.defendHandler.pointsQuantifiers[0].value);
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void ADeathDestroysTheUnitWhenDestroyOnDeathIsSet()
    {
        Engine.Clear();
        GameManager gm = MakeGameManager(2);
        Unit u = MakeUnit("Creep", typeof(NormalDefendHandler));
        Engine.Frames(1);

        // destroyOnDeath is true from the manager's defaults, and the destroy takes effect within
        // the next frame.
        u.OnDeath();
        Engine.Frames(1);

        Assert.False(u);
        Assert.DoesNotContain(u, gm.units);
    }

    [Fact]
    public void AStatusEndsAfterItsDuration()
    {
        Engine.Clear();
        MakeGameManager(2);
        Unit u = MakeUnit("Soldier");
        ChangeStatesStatus s = u.gameObject.AddComponent<ChangeStatesStatus>();
        // The status lasts 0.1 s and sets bit 8 while it runs.
        s.Init(u, 0.1f, 8);
        Assert.Equal(new Status[] { s }, u.status);

        Engine.Frames(2);
        Assert.Equal(8, u.states);
        Assert.True(s.durationRemaining < 0.1f);

        // 8 frames make 0.16 s in all, longer than 0.1 s, so the status has ended, its bit is
        // cleared and its component is gone.
        Engine.Frames(6);
        Assert.Equal(0, u.states);
        Assert.Empty(u.status);
        Assert.False(s);
    }

    [Fact]
    public void AStatusModelCopiedToAUnitRunsOnThatUnitOnly()
    {
        Engine.Clear();
        MakeGameManager(2);
        Unit holder = MakeUnit("Building");
        Unit u = MakeUnit("Soldier");
        // A model from an inspector list: never given a unit, it does nothing itself.
        ChangeStatesStatus model = holder.gameObject.AddComponent<ChangeStatesStatus>();
        model.states = 2;
        model.durationRemaining = 1f;

        // The unit runs its own status from the model's values, while the model on the holder
        // stays idle and changes nothing there.
        u.AddStatus(model);
        Engine.Frames(2);

        Assert.Equal(2, u.states);
        Assert.Equal(0, holder.states);
        Assert.Single(u.status);
        Assert.Empty(holder.status);
    }

    [Fact]
    public void TeamsAreAlliedWithThemselvesAndWithTheTeamsOfTheirMask()
    {
        Engine.Clear();
        GameManager gm = MakeGameManager(3);
        // Team 1 is teams[0]'s own bit; bit 2 is teams[1], which is not in its mask.
        Assert.True(gm.teams[0].IsAllied(1));
        Assert.False(gm.teams[0].IsAllied(2));

        // Team 2 counts team 0 as an ally; team 0 does not return it.
        gm.teams[2].allies |= 1;
        // GetTeam(4) is teams[2]; after the mask change it counts bit 1 as an ally, but neither
        // team 1 nor team 2 counts it.
        Assert.True(gm.GetTeam(4).IsAllied(4));
        Assert.True(gm.GetTeam(4).IsAllied(1));
        Assert.False(gm.GetTeam(4).IsAllied(2));
        Assert.False(gm.GetTeam(1).IsAllied(4));
    }

    [Fact]
    public void TheStateMachineEntersLeavesAndUpdatesItsChainOfStates()
    {
        Engine.Clear();
        var log = new List<string>();
        // The machine needs no manager; TestMachine only exposes SetFirstState.
        TestMachine sm = new GameObject("Machine").AddComponent<TestMachine>();
        var root = new LogState(sm, "root", log) { takesOrders = true };
        var a = new LogState(sm, "a", log);
        var b = new LogState(sm, "b", log);
        var c = new LogState(sm, "c", log);
        var d = new LogState(sm, "d", log);

        // Each state_change_son attaches a child under the given state and enters it, so the log
        // shows the chain in order.
        sm.Begin(root);
        sm.state_change_son(root, a);
        sm.state_change_son(a, b);
        Assert.Equal(new[] { "root.Enter", "a.Enter", "b.Enter" }, log);

        // Every state is updated, the root first; a state removed during the pass is skipped.
        log.Clear();
        // When a's update kills b, b leaves and a is told at once, and b's own update is skipped.
        a.onUpdate = () => sm.state_kill_me(b);
        Engine.Frames(1);
        Assert.Equal(new[] { "root.Update", "a.Update", "b.Leave", "a.ChildLeaved" }, log);
        a.onUpdate = null;

        // A new child replaces the old one, which leaves with its children, the deepest first.
        sm.state_change_son(a, b);
        sm.state_change_son(b, c);
        log.Clear();
        // Giving root the new child d removes the chain a, b, c, deepest first, and then d enters.
        sm.state_change_son(root, d);
        Assert.Equal(new[] { "c.Leave", "b.Leave", "a.Leave", "d.Enter" }, log);

        log.Clear();
        // state_change_me puts c in d's place under root, and root hears ChildChanged between the
        // leave and the enter.
        sm.state_change_me(d, c);
        Assert.Equal(new[] { "d.Leave", "root.ChildChanged", "c.Enter" }, log);

        // A new order goes from the leaf up until a state takes it.
        log.Clear();
        // c does not take orders, so the order passes to its parent root, which takes it and stops
        // the search.
        sm.OnNewOrder();
        Assert.Equal(new[] { "c.NewOrder", "root.NewOrder" }, log);

        log.Clear();
        // After the kill and one frame, c has left, root was told, and root is the only state left
        // to update.
        sm.state_kill_me(c);
        Engine.Frames(1);
        Assert.Equal(new[] { "c.Leave", "root.ChildLeaved", "root.Update" }, log);
    }

    /// <summary>
    /// Exposes SetFirstState so the test can give the machine its root.
    /// </summary>
    class TestMachine : StateMachine
    {
        public void Begin(WelreNo.FSM.State first)
        {
            this.SetFirstState(first);
        }
    }

    /// <summary>
    /// Logs every callback as "id.Event" so the test can compare the exact call order.
    /// </summary>
    class LogState : WelreNo.FSM.State
    {
        readonly string id;
        readonly List<string> log;
        public bool takesOrders;
        public System.Action onUpdate;

        public LogState(StateMachine sm, string id, List<string> log) : base(sm)
        {
            this.id = id;
            this.log = log;
        }

        public override void OnEnter() { log.Add(id + ".Enter"); }
        public override void OnLeave() { log.Add(id + ".Leave"); }
        /// <summary>
        /// The hook runs after the log entry, so a test can change the machine in the middle of an
        /// update pass.
        /// </summary>
        public override void OnUpdate() { log.Add(id + ".Update"); onUpdate?.Invoke(); }
        public override void OnChildLeaved() { log.Add(id + ".ChildLeaved"); }
        public override void OnChildChanged() { log.Add(id + ".ChildChanged"); }
        /// <summary>
        /// The return value decides whether an order stops here or goes on to the parent.
        /// </summary>
        public override bool OnNewOrder() { log.Add(id + ".NewOrder"); return takesOrders; }
    }
}
