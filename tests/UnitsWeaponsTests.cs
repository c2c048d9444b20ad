/*
 * Spawns enemy prefabs by name from the built list, most with an Attack order on a hero, and
 * checks each weapon through its projectiles' scene objects, their timing and the hits recorded in
 * GameManager.Instance.unitInteractions. Until steps one frame at a time while watching for an
 * object by its clone name, so a test can act at the moment a shot is fired or lands. Covered are
 * missiles, stuns, the watchtower's beam, the arc, rockets, shells, grenades, mines, the slow
 * fields, invisibility in smoke and deaths that dissolve. The last class checks the order in which
 * a unit's own hooks and filters and the global ones run, and removes the global ones in finally
 * blocks.
 */
using System.Linq;
using UnityEngine;
using WelreNo;
using Xunit;

// The other weapons, their shots, the zones, the other defences and deaths, the invisible look; the hooks and filters.
public class UnitsWeaponsTests
{
    static GameManager Gm { get { return GameManager.Instance; } }
    static Unit Hero(int i) { return Gm.heroes[i]; }
    static PointsQuantifier Pool(Unit u, int index) { return u.defendHandler.pointsQuantifiers.First(q => q.index == index); }

    // An enemy of that prefab ordered to attack that hero; placed in reach, it does not move.
    static Unit Spawn(string prefab, float x, float z, Unit target = null)
    {
        // First throws if no prefab bears that name.
        GameObject model = Scenes.built.unitPrefabs.First(p => p.name == prefab);
        Unit u = ((GameObject)Object.Instantiate(model, new Vector3(x, 0f, z), Quaternion.identity)).GetComponent<Unit>();
        if (target != null)
            u.AddOrder(new Order(Order.Type.Attack, target.transform.position, target.gameObject), false);
        return u;
    }

    static UnitInteraction[] Hits(Unit from) { return Gm.unitInteractions.Where(i => i.origin == from).ToArray(); }

    /// <summary>
    /// GameObject.Find sees only active objects, so a deactivated one counts as gone.
    /// </summary>
    static GameObject Find(string name) { return GameObject.Find(name); }

    // Frames one at a time until the object of that name is there (or gone); false if it never was.
    static bool Until(string name, bool there, int frames = 300)
    {
        for (int i = 0; i < frames; i++)
        {
            // Checked before stepping: when the object is already in the wanted state, no frame
            // passes; at most `frames` frames pass before it gives up.
            if ((Find(name) != null) == there)
                return true;
            Play.Do("frames 1");
        }
        return false;
    }

    // A hero taken there, and told to stay (an idle hero goes back to where it last stood).
    static void Put(Unit hero, float x, float z)
    {
        hero.transform.position = new Vector3(x, 0, z);
        // A Move to the spot it already stands on keeps it there.
        hero.SetOrder(new Order(Order.Type.Move, hero.transform.position, null));
    }

    static void Level()
    {
        Play.Start("Level1");
        Play.Do("frames 2");
    }

    [Fact]
    public void TheMissileLauncherFiresItsThreeMissilesThenNoMore()
    {
        Level();
        Unit launcher = Spawn("Artilleur", -4, 14, Hero(0));
        Play.Do("frames 400");
        // The launcher stands 8 from hero 0's post; after 400 frames it has no ammo left and has
        // made exactly three hits, all on hero 0.
        Assert.Equal(0, launcher.attackHandlers[0].ammo);
        Assert.Equal(3, Hits(launcher).Length);
        Assert.All(Hits(launcher), h => Assert.Equal(Hero(0), h.target));
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void AHomingMissileFollowsAHeroThatRunsAndHitsIt()
    {
        Level();
        Unit launcher = Spawn("Artilleur", -4, 14, Hero(0));
        Assert.True(Until("Missile(Clone)", true));
        // Hero 0 runs as soon as the missile exists.
        Hero(0).SetOrder(new Order(Order.Type.Move, new Vector3(-14, 0, 4), null));
        Assert.True(Until("Missile(Clone)", false));
        Assert.Equal(-15f, Hits(launcher)[0].value);
        // 15 damage reached a hero already past x = -6, so the missile followed it instead of
        // landing where it stood.
        Assert.True(Hero(0).transform.position.x < -6f);
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void TheIceGunWillNotShootAHeroStillStunnedByItsLastShot()
    {
        Level();
        Unit gun = Spawn("Cryo", 4, 12, Hero(1));
        Play.Do("frames 40");
        // 40 frames bring one shot and the stun bit.
        Assert.Equal(Scenes_Stunned, Hero(1).states & Scenes_Stunned);
        Assert.Single(Hits(gun));
        // Ordered again while the stun lasts, it lets the order go.
        gun.SetOrder(new Order(Order.Type.Attack, Hero(1).transform.position, Hero(1).gameObject));
        Play.Do("frames 20");
        // No second hit in the next 20 frames, and the order is gone.
        Assert.Single(Hits(gun));
        Assert.Empty(gun.orders);

        // Ordered again as the stun ends (idle, it would soon shoot by itself), it shoots.
        Play.Do("frames 55");
        // 40 + 20 + 55 = 115 frames after the spawn, the stun has worn off.
        Assert.Equal(0, Hero(1).states);
        gun.SetOrder(new Order(Order.Type.Attack, Hero(1).transform.position, Hero(1).gameObject));
        Play.Do("frames 20");
        // A second hit follows the new order.
        Assert.Equal(2, Hits(gun).Length);
        Assert.Empty(Engine.exceptions);
    }

    /// <summary>
    /// Bits 8 and 128 of a unit's state mask, checked by masking states.
    /// </summary>
    const int Scenes_Stunned = 1 << 3, Scenes_Invisible = 1 << 7;

    [Fact]
    public void TheWatchtowerBurnsTheFirstHeroInReachAndCannotBeHurt()
    {
        Level();
        // The tower is already in the scene and is found by its object name.
        Unit tower = GameObject.Find("Tour de guet").GetComponent<Unit>();
        Put(Hero(0), -3, 43);
        Put(Hero(1), 3, 43);
        // Heroes at x = -3 and 3, z = 43; the beam must appear within five frames.
        Assert.True(Until("Rayon(Clone)", true, 5));
        GameObject beam = Find("Rayon(Clone)");
        Assert.Equal(Hero(0), beam.GetComponent<AttackTracker>().target);
        Play.Do("frames 200");
        Assert.All(Hits(tower), h => Assert.Equal(Hero(0), h.target));
        // Over 200 frames every tower hit goes to hero 0, at least twice.
        Assert.True(Hits(tower).Length >= 2);

        // The heroes fire back to no effect.
        Assert.Equal(15f, tower.defendHandler.DefendFrom(Hero(0), 15f));
        Assert.True(tower.gameObject.activeSelf);
        Assert.Equal(0, tower.states);
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void TheWatchtowerDoesNotSeeAnInvisibleHero()
    {
        Level();
        // The invisible bit is set before the hero is placed, so no beam appears in 100 frames.
        Hero(0).AddStates(Scenes_Invisible);
        Put(Hero(0), -3, 43);
        Assert.False(Until("Rayon(Clone)", true, 100));
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void TheBeamFacesItsTargetAndBurnsWhenItsCooldownIsOver()
    {
        Level();
        Put(Hero(0), -3, 43);
        Assert.True(Until("Rayon(Clone)", true, 5));
        GameObject beam = Find("Rayon(Clone)");
        Put(Hero(0), -5, 43);
        Play.Do("frames 1");
        Vector3 to = (Hero(0).transform.position - beam.transform.position).normalized;
        // A dot product above 0.99 keeps the beam's forward within about 8 degrees of the
        // direction to the hero.
        Assert.True(Vector3.Dot(beam.transform.forward, to) > 0.99f);
        // Shield and health still add up to 300 (200 + 100), so nothing has burned yet.
        Assert.Equal(200f, Pool(Hero(0), 0).value + Pool(Hero(0), 1).value - 100f);
        Play.Do("frames 74");
        // Still there after 74 more frames, gone two frames later.
        Assert.True(beam);
        Play.Do("frames 2");
        Assert.False(beam);
        // The burn came out of the shield first.
        Assert.True(Pool(Hero(0), 1).value < 90f);
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void AnArcJumpsToTheOtherHeroAtHalfStrength()
    {
        Level();
        // The tesla is 6.5 from hero 0's post.
        Unit tesla = Spawn("Tesla", -4, 12.5f, Hero(0));
        Assert.True(Until("Arc(Clone)", true));
        Play.Do("frames 20");
        UnitInteraction[] hits = Hits(tesla);
        Assert.Equal(2, hits.Length);
        Assert.Equal(Hero(0), hits[0].target);
        Assert.Equal(-20f, hits[0].value);
        Assert.Equal(Hero(1), hits[1].target);
        // Two hits: 20 on hero 0, then 10, half of it, on hero 1.
        Assert.Equal(-10f, hits[1].value);
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void ARocketFliesToWhereTheTargetStood()
    {
        Level();
        Spawn("Roquettier", -4, 15, Hero(0));
        Assert.True(Until("Roquette(Clone)", true));
        GameObject rocket = Find("Roquette(Clone)");
        // Hero 0 is moved away the moment the rocket exists.
        Hero(0).transform.position = new Vector3(-10, 0, 6);
        Vector3 last = rocket.transform.position;
        while (rocket)
        {
            last = rocket.transform.position;
            Play.Do("frames 1");
        }
        // The rocket's last position lies within 1.5 of the old post at (-4, 0, 6), so it flew to
        // where the hero stood and not to where it went.
        Assert.True((last - new Vector3(-4, 0, 6)).magnitude < 1.5f);
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void AShellArcsHighAndAGrenadeComesDownOnItsRunningTarget()
    {
        Level();
        Spawn("Mortier", -4, 19, Hero(0));
        Assert.True(Until("Obus(Clone)", true));
        GameObject shell = Find("Obus(Clone)");
        float top = 0f;
        int frames = 0;
        // Tracks the highest point of the shell and counts frames until it is destroyed.
        for (; shell; frames++)
        {
            top = Mathf.Max(top, shell.transform.position.y);
            Play.Do("frames 1");
        }
        // Zero decimals allow anything that rounds to 5.
        Assert.Equal(5f, top, 0);
        Assert.InRange(frames, 72, 78);   // a second and a half

        // The level is reloaded so the grenade part starts from the same setup as Level().
        Play.Start("Level1");
        Play.Do("frames 2");
        Spawn("Grenadier", 4, 13, Hero(1));
        Assert.True(Until("Grenade(Clone)", true));
        GameObject grenade = Find("Grenade(Clone)");
        Hero(1).SetOrder(new Order(Order.Type.Move, new Vector3(10, 0, 6), null));
        Vector3 last = Vector3.zero;
        while (grenade)
        {
            last = grenade.transform.position;
            Play.Do("frames 1");
        }
        Assert.True(Hero(1).transform.position.x > 5f, "hero at " + Hero(1).transform.position);
        // The grenade ends within 1 of the running hero; the messages print the positions if it
        // fails.
        Assert.True((last - Hero(1).transform.position).magnitude < 1f, "last " + last + " hero " + Hero(1).transform.position);
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void TheMineGoesOffASecondAfterAnEnemyComesNear()
    {
        Level();
        // The sapper stands 2.8 from hero 0's post and has up to 400 frames to lay the mine.
        Unit sapper = Spawn("Sapeur", -4, 8.8f, Hero(0));
        Assert.True(Until("Mine(Clone)", true, 400));
        GameObject mine = Find("Mine(Clone)");
        AudioSource bang = mine.GetComponent<AudioSource>();
        Play.Do("frames 45");
        Assert.True(mine);
        // 45 frames after it appears, the mine is still there and silent.
        Assert.False(bang.isPlaying);
        Play.Do("frames 10");
        Assert.False(mine);
        // Its own sound plays as it goes, where it was: its source went with it.
        AudioSource sound = Find("One shot audio").audio;
        Assert.True(sound.isPlaying && !bang.isPlaying);
        Assert.Same(bang.clip, sound.clip);
        // The mine dealt 30.
        Assert.Equal(-30f, Hits(sapper)[0].value);
        Assert.NotNull(Find("Explosion(Clone)"));
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void TheIceStunsItsTargetAndTheShellEveryoneAroundWhereItLands()
    {
        Level();
        Spawn("Cryo", 4, 12, Hero(1));
        Play.Do("frames 40");
        Assert.Equal(Scenes_Stunned, Hero(1).states);
        Assert.Equal(0, Hero(0).states);
        // Exactly one stun component on the target.
        Assert.Single(Hero(1).GetComponents<ChangeStatesStatus>());

        Play.Start("Level1");
        Play.Do("frames 2");
        Unit drone = Spawn("Drone", -5, 7);
        drone.team = 1;
        Spawn("Mortier", -4, 19, Hero(0));
        Assert.True(Until("Obus(Clone)", true));
        // Waits for the shell to appear and then to be gone, plus one frame for its effect.
        Assert.True(Until("Obus(Clone)", false));
        Play.Do("frames 1");
        Assert.Equal(Scenes_Stunned, Hero(0).states);
        Assert.Equal(Scenes_Stunned, drone.states);
        // Hero 0 and the drone near where the shell landed are stunned; hero 1 is not.
        Assert.Equal(0, Hero(1).states);
        Play.Do("frames 110");
        // 110 frames later hero 0's stun has ended.
        Assert.Equal(0, Hero(0).states);
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void AShotLeavesItsEffectBehindForASecondAndTheShellsIsThreeTimesBigger()
    {
        Level();
        Spawn("Mortier", -4, 19, Hero(0));
        Spawn("Cryo", 4, 12, Hero(1));
        Assert.True(Until("Obus(Clone)", true));
        // The shell's source is taken while the shell still exists.
        AudioSource burst = Find("Obus(Clone)").GetComponent<AudioSource>();
        Assert.True(Until("Givre(Clone)", true));
        Assert.True(Until("Explosion(Clone)", true));
        // The shell bursts with one of its sounds, where it burst: its source went with it.
        AudioSource sound = Find("One shot audio").audio;
        Assert.True(sound.isPlaying && !burst.isPlaying);
        Assert.StartsWith("Sounds/obus", sound.clip.name);
        GameObject blast = Find("Explosion(Clone)");
        // The shell's blast is scaled 3 on each axis.
        Assert.Equal(new Vector3(3, 3, 3), blast.transform.localScale);
        Play.Do("frames 51");
        // Gone after 51 frames.
        Assert.False(blast);
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void EnemiesWalkAtHalfSpeedInTheSlowFieldAndNotTheHeroes()
    {
        Level();
        Unit drone = Spawn("Drone", 0, 50);
        drone.SetOrder(new Order(Order.Type.Move, new Vector3(0, 0, 25), null));
        var agent = drone.GetComponent<NavMeshAgent>();
        Play.Do("frames 40");
        // The drone walks from z = 50 to 25: 4 before the field, 2 inside it 60 frames later, 4
        // again after leaving it.
        Assert.Equal(4f, agent.speed);
        Play.Do("frames 60");
        Assert.Equal(2f, agent.speed);
        Play.Do("frames 350");
        Assert.Equal(4f, agent.speed);

        Hero(0).transform.position = new Vector3(0, 0, 38);
        Play.Do("frames 2");
        // A hero put inside the field keeps 6.
        Assert.Equal(6f, Hero(0).GetComponent<NavMeshAgent>().speed);
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void TwoSlowFieldsTogetherUndoTheChangeMadeWhicheverGoesFirst()
    {
        Level();
        Unit drone = Spawn("Drone", 0, 38);
        var agent = drone.GetComponent<NavMeshAgent>();
        Play.Do("frames 2");
        // A second field on the first, slowing less: the change stays the first one's.
        var field = new GameObject("Champ"); field.SetActive(false);
        field.transform.position = new Vector3(0, 0, 38);
        field.AddComponent<SphereCollider>().isTrigger = true;
        AOEChangeMoveSpeed slow = field.AddComponent<AOEChangeMoveSpeed>();
        slow.speed = -30f; slow.radius = 8f; slow.interconnection = true;
        field.SetActive(true);
        Play.Do("frames 2");
        // Still 2 with both fields, so the first field's change stands.
        Assert.Equal(2f, agent.speed);
        Object.Destroy(Find("Champ de ralentissement"));
        Play.Do("frames 2");
        // The first field is destroyed by name and the speed stays 2; only when the second one
        // goes too does it return to 4.
        Assert.Equal(2f, agent.speed);
        Object.Destroy(field);
        Play.Do("frames 2");
        Assert.Equal(4f, agent.speed);
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void AShotWhoseTargetDiedOnTheWayDealsNothing()
    {
        Level();
        Unit drone = Spawn("Drone", -4, 14);
        Unit launcher = Spawn("Artilleur", 4, 16);
        Unit tesla = Spawn("Tesla", -4, 16);
        Play.Do("frames 1");
        // Attack is called on the handlers directly, without orders, so three shots start in the
        // same frame.
        Hero(0).attackHandlers[0].Attack(drone);
        Hero(1).attackHandlers[0].Attack(launcher);
        tesla.attackHandlers[0].Attack(Hero(1));
        // Each target then dies at once from 1000 damage, before any shot lands.
        drone.defendHandler.DefendFrom(null, 1000f);
        launcher.defendHandler.DefendFrom(null, 1000f);
        Hero(1).defendHandler.DefendFrom(null, 1000f);
        Play.Do("frames 30");
        Assert.Empty(Hits(Hero(0)));
        Assert.Empty(Hits(Hero(1)));
        // Nor does the arc, nor does it jump on to the other hero.
        Assert.Empty(Hits(tesla));
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void AnEnemyOnTheMoveShootsTheNearestHero()
    {
        Level();
        Unit drone = Spawn("Drone", 2.5f, 30);
        drone.SetOrder(new Order(Order.Type.Move, new Vector3(2.5f, 0, 0), null));
        Play.Do("frames 10");
        // Both heroes come in its reach at once, the first of the list further away.
        Vector3 at = drone.transform.position;
        // Hero 0 is sqrt(2.5² + 2²) ≈ 3.20 from the drone, hero 1 sqrt(0.5² + 2²) ≈ 2.06, so the
        // first hit must go to hero 1.
        Put(Hero(0), at.x - 2.5f, at.z - 2);
        Put(Hero(1), at.x + 0.5f, at.z - 2);
        Play.Do("frames 20");
        Assert.Equal(Hero(1), Hits(drone)[0].target);
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void TheHeadquartersFireAgainAfterAVolleyWhoseTargetDiedAtOnce()
    {
        Level();
        Unit hq = Find("QG").GetComponent<Unit>();
        // The status component already on the headquarters is added as a status.
        hq.AddStatus(hq.GetComponent<MultiAttackDelayedStatus>());
        LockMask turret = hq.GetComponent<LockMask>();
        // A gun of the upgraded headquarters takes the lock for a volley, and the target dies before its first shot.
        Unit drone = Spawn("Drone", 4, 3);
        // Waits up to 50 frames for a gun to take the lock.
        for (int i = 0; i < 50 && turret.lockedMask == 0; i++)
            Play.Do("frames 1");
        drone.defendHandler.DefendFrom(null, 1000f);
        Play.Do("frames 10");
        // The drone dies at once, and no hit is recorded in 10 frames.
        Assert.Empty(Hits(hq));
        // The lock goes at the cooldown's end: the next enemy is shot.
        Spawn("Drone", 4, 3);
        Play.Do("frames 100");
        Assert.NotEmpty(Hits(hq));
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void WhoStandsInTheSmokeIsInvisibleAndEnemiesDoNotShootIt()
    {
        Level();
        // Hero 0 is walked into the smoke at (-14, 0, 16); after 150 frames its only state bit is
        // the invisible one.
        Play.Do("key F1", "key M", "click " + At(new Vector3(-14, 0, 16)), "frames 150");
        Assert.Equal(Scenes_Invisible, Hero(0).states);
        Unit drone = Spawn("Drone", -14, 20, Hero(0));
        Play.Do("frames 100");
        // A drone 4 away is ordered to attack it and makes no hit in 100 frames.
        Assert.Empty(Hits(drone));

        Hero(0).SetOrder(new Order(Order.Type.Move, new Vector3(-4, 0, 6), null));
        Play.Do("frames 100");
        // Back at its post, the hero loses the bit.
        Assert.Equal(0, Hero(0).states);
        Assert.Empty(Engine.exceptions);
    }

    static string At(Vector3 p)
    {
        // The same conversion as At in the first file: whole GUI pixels with y flipped, in the
        // invariant culture.
        Vector3 s = Camera.main.WorldToScreenPoint(p);
        return string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:0} {1:0}", s.x, UnityEngine.Screen.height - s.y);
    }

    [Fact]
    public void AnInvisibleHeroLooksSeeThroughAndLosesItsGlowUntilItComesOut()
    {
        Level();
        var body = Hero(0).GetComponent<Renderer>();
        var glow = Hero(0).GetComponent<HighlightableObject>();
        Play.Do("key F1");
        Hero(0).transform.position = new Vector3(-14, 0, 16);
        Play.Do("frames 2");
        // Inside the smoke the body gets its see-through material and the selection glow goes off.
        Assert.Equal("Miroslav Vasiliev invisible", body.sharedMaterial.name);
        Assert.False(glow.constantly);

        Hero(0).transform.position = new Vector3(-4, 0, 6);
        Play.Do("frames 2");
        Assert.Equal("Miroslav Vasiliev", body.sharedMaterial.name);
        // Out of the smoke the normal material returns, with the green glow of a selected hero.
        Assert.True(glow.constantly);
        Assert.Equal(Color.green, glow.constantColor);
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void TheMissileLauncherTakesDamageWithoutTheHitHook()
    {
        Level();
        Unit launcher = Spawn("Artilleur", 20, 20);
        Unit drone = Spawn("Drone", 25, 20);
        Play.Do("frames 1");
        int hooked = 0;
        launcher.hooks.onDefendDelegate += u => hooked++;
        drone.hooks.onDefendDelegate += u => hooked += 10;
        // 20 damage takes the launcher from 150 to 130.
        launcher.defendHandler.DefendFrom(Hero(0), 20f);
        Assert.Equal(130f, Pool(launcher, 0).value);
        // The launcher's defend hook is not called, but its hit is still recorded once.
        Assert.Equal(0, hooked);
        Assert.Single(Gm.unitInteractions, i => i.target == launcher);
        drone.defendHandler.DefendFrom(Hero(0), 20f);
        // The drone's hook runs once, adding its 10.
        Assert.Equal(10, hooked);
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void ADeadMissileLauncherDissolvesUntargetableThenGoes()
    {
        Level();
        Unit launcher = Spawn("Artilleur", 20, 20);
        Play.Do("frames 1");
        launcher.defendHandler.DefendFrom(Hero(0), 200f);
        // 200 damage kills the launcher, but 20 frames later it is still active.
        Play.Do("frames 20");
        Assert.True(launcher.gameObject.activeSelf);
        Assert.Equal(Scenes_Stunned | Gm.gameConfigs.deadState, launcher.states);
        Assert.False(launcher.GetComponent<WelreNo.FSM.StateMachine>().enabled);
        // Both the stunned and dead bits are set, and its state machine and attack handler are
        // off, so it neither acts nor shoots while dissolving.
        Assert.False(launcher.attackHandlers[0].enabled);
        Material look = launcher.GetComponent<Renderer>().sharedMaterial;
        Assert.Equal("Dissolve", look.shader.name);
        // Dissolve shader with _Amount above 0; the object is gone after 150 more frames.
        Assert.True(look.GetFloat("_Amount") > 0f);
        Play.Do("frames 150");
        Assert.False(launcher);
        Assert.Empty(Engine.exceptions);
    }
}

// The hooks and filters the units raise.
public class UnitsHooksTests
{
    static GameManager Gm { get { return GameManager.Instance; } }
    static Unit Hero(int i) { return Gm.heroes[i]; }

    static Unit Spawn(int prefab, float x, float z)
    {
        var go = (GameObject)Object.Instantiate(Scenes.built.unitPrefabs[prefab], new Vector3(x, 0f, z), Quaternion.identity);
        return go.GetComponent<Unit>();
    }

    [Fact]
    public void UnitEventsReachTheGlobalHooksAfterTheUnitsOwn()
    {
        Play.Start("Level1");
        Play.Do("frames 2");
        var seen = new System.Collections.Generic.List<string>();
        Plugin.unitHook start = u => seen.Add("start " + u.name), pre = u => seen.Add("pre " + u.name), post = u => seen.Add("post " + u.name);
        GlobalHooks.onUnitStartDelegate += start;
        GlobalHooks.onUnitPreDeathDelegate += pre;
        GlobalHooks.onUnitPostDeathDelegate += post;
        // The global delegates are static, so finally removes them even when an assert fails, and
        // later tests do not run them.
        try
        {
            Unit drone = Spawn(0, 20, 20);
            // Added after the global hooks, yet expected to run first.
            drone.hooks.onPreDeathDelegate += u => seen.Add("own pre");
            Play.Do("frames 1");
            // 100 is more than the drone's 40, so it dies.
            drone.defendHandler.DefendFrom(null, 100f);
            Play.Do("frames 1");
            // Start, the unit's own pre-death hook, the global pre-death hook, then post-death.
            Assert.Equal(new[] { "start Drone(Clone)", "own pre", "pre Drone(Clone)", "post Drone(Clone)" }, seen);
        }
        finally
        {
            GlobalHooks.onUnitStartDelegate -= start;
            GlobalHooks.onUnitPreDeathDelegate -= pre;
            GlobalHooks.onUnitPostDeathDelegate -= post;
        }
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void RewardsRaiseTheLevelAndSkillPointsOnceTheExperiencePassesIt()
    {
        Play.Start("Level1");
        Play.Do("frames 2");
        Unit drone = Spawn(0, 20, 20);
        // The rewards component is added at runtime, and a frame passes before the experience
        // changes.
        OnDeathRewards rewards = drone.gameObject.AddComponent<OnDeathRewards>();
        rewards.level = 0; rewards.experience = 1; rewards.skillPoints = 2;
        Play.Do("frames 1");
        drone.metaData.characteristics[1] = 1500f;
        Play.Do("frames 2");
        // With experience set to 1500, two frames later characteristic 0 must read 2 and
        // characteristic 2 must read 1.
        Assert.Equal(new[] { 2f, 1f }, new[] { drone.metaData.characteristics[0], drone.metaData.characteristics[2] });
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void AHitIsHandedToTheAttackerThenToTheTarget()
    {
        Play.Start("Level1");
        Play.Do("frames 2");
        Unit drone = Spawn(0, 20, 20);
        Play.Do("frames 1");
        var seen = new System.Collections.Generic.List<string>();
        Hero(0).hooks.onInteractionDelegate += i => seen.Add("hero " + i.value);
        drone.hooks.onInteractionDelegate += i => seen.Add("drone " + i.result);
        drone.defendHandler.DefendFrom(Hero(0), 15f);
        // Nothing is delivered in the frame of the hit.
        Assert.Empty(seen);
        Play.Do("frames 1");
        // One frame later the attacker sees the value -15 first, then the target sees result 25,
        // its 40 less 15.
        Assert.Equal(new[] { "hero -15", "drone 25" }, seen);
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void AUnitsFilterRunsBeforeTheGlobalOneOnItsShotsItsPoolsAndItsRange()
    {
        Play.Start("Level1");
        Play.Do("frames 2");
        Plugin.floatFilter plusOne = v => v + 1f;
        GlobalFilters.onAttackDamageDelegate += plusOne;
        try
        {
            Hero(0).filters.onAttackDamageDelegate += v => v * 2f;
            Hero(0).filters.onDefendPQMaxValueDelegate += v => v + 50f;
            Hero(0).filters.onAttackRangeDelegate += v => v * 2f;
            // The unit's filter runs first: 15 × 2 + 1 = 31; in the other order it would be (15 +
            // 1) × 2 = 32.
            Assert.Equal(31f, Hero(0).attackHandlers[0].GetDamage(null));
            Hero(0).defendHandler.ResetPointsQuantifiers();
            // The pools are rebuilt so the max filter applies; the pool at list position 1 comes
            // back at 250, its max with the filter's 50 added.
            Assert.Equal(250f, Hero(0).defendHandler.pointsQuantifiers[1].value);

            // Twice its range: it shoots a drone 25 away.
            Unit drone = Spawn(0, -4, 31);
            drone.AddOrder(new Order(Order.Type.Hold, drone.transform.position, null), false);
            Hero(0).SetOrder(new Order(Order.Type.Attack, drone.transform.position, drone.gameObject));
            Play.Do("frames 100");
            // The hit carries both damage filters, -31, while the hero stays more than 15 from the
            // drone it shot, 25 away from its post.
            Assert.Contains(Gm.unitInteractions, i => i.target == drone && i.value == -31f);
            Assert.True((Hero(0).transform.position - drone.transform.position).magnitude > 15f);
        }
        finally
        {
            GlobalFilters.onAttackDamageDelegate -= plusOne;
        }
        Assert.Empty(Engine.exceptions);
    }
}
