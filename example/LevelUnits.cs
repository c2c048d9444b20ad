using System;
using System.Collections.Generic;
using UnityEngine;
using WelreNo;

public static partial class Scenes
{
    const int UnitLayer = 8, HeroLayer = 9, GroundLayer = 10;
    const int Organic = 1 << 0, Mechanic = 1 << 1, Building = 1 << 2, Living = 1 << 7;
    const int Stunned = 1 << 3, Invisible = 1 << 7;

    /// <summary>The level last built: the tests spawn its unit prefabs.</summary>
    public static Level built;

    /// <summary>The ground tiles and the camera looking down at the map.</summary>
    static partial void World(Level level)
    {
        // Tiles of 40 x 40: the GameManager takes the map bounds from their positions.
        for (int x = -1; x <= 1; x++)
            for (int z = -1; z <= 1; z++)
            {
                GameObject tile = Obj("Ground", null, x * 40f, -0.5f, z * 40f);
                tile.tag = "Ground";
                tile.layer = GroundLayer;
                tile.transform.localScale = new Vector3(40f, 1f, 40f);
                Add<BoxCollider>(tile);
                Activate(tile);
            }

        GameObject camera = Obj("Main Camera", null, 0f, 35f, -20f);
        camera.tag = "MainCamera";
        camera.transform.rotation = Quaternion.Euler(60f, 0f, 0f);
        Add<Camera>(camera, c => c.fieldOfView = 60f);
        Add<AudioListener>(camera);
        level.objects.Add(camera);
    }

    /// <summary>The headquarters, the two heroes, the enemy prefab, and the orders by key.</summary>
    static partial void Units(Level level)
    {
        built = level;
        GameObject shot = Projectile("Balle", 30f);
        level.hq = Headquarters(shot);
        level.objects.Add(level.hq.gameObject);

        // The marker left where a move order was given (loaded by name by the selection).
        GameObject marker = Engine.NewPrefab("ClickMoveFeedback");
        Add<Renderer>(marker);
        Add<ClickMoveFeedback>(marker, c => c.speedScale = 2f);
        Resources.Register("ClickMoveFeedback", marker);

        level.heroes.Add(HeroUnit("Miroslav Vasiliev", -4f, 6f, shot, 15f, 10f, 1f));
        level.heroes.Add(HeroUnit("Ingénieur", 4f, 6f, shot, 10f, 15f, 0.8f));
        foreach (Unit hero in level.heroes)
            level.objects.Add(hero.gameObject);

        level.unitPrefabs.Add(Enemy("Drone", shot, 40f, 4f, 4f, 10f, 10f));
        level.unitPrefabs.Add(Enemy("Rôdeur", shot, 60f, 6f, 1f, 20f, 15f));
        // The prowler is a living soldier.
        level.unitPrefabs[1].GetComponent<DefendHandler>().tags = Organic | Living;
        Variants(level);

        // Orders and selection by key; Shift queues the orders given at once.
        GameObject keys = level.shortcuts;
        Add<MoveCommand>(keys, c => { c.type = EventType.KeyDown; c.keycode = KeyCode.M; });
        Add<AttackCommand>(keys, c => { c.type = EventType.KeyDown; c.keycode = KeyCode.A; });
        Add<PatrolCommand>(keys, c => { c.type = EventType.KeyDown; c.keycode = KeyCode.P; });
        Add<HoldCommand>(keys, c => { c.type = EventType.KeyDown; c.keycode = KeyCode.H; });
        Add<HoldCommand>(keys, c => { c.type = EventType.KeyDown; c.keycode = KeyCode.H; c.shift = true; });
        Add<StopCommand>(keys, c => { c.type = EventType.KeyDown; c.keycode = KeyCode.S; });
        Add<StopCommand>(keys, c => { c.type = EventType.KeyDown; c.keycode = KeyCode.S; c.shift = true; });
        Add<FocusHeroCommand>(keys, c => { c.type = EventType.KeyDown; c.keycode = KeyCode.F1; c.function = true; c.heroIndex = 0; });
        Add<FocusHeroCommand>(keys, c => { c.type = EventType.KeyDown; c.keycode = KeyCode.F2; c.function = true; c.heroIndex = 1; });
        Add<SelectAllHeroesCommand>(keys, c => { c.type = EventType.KeyDown; c.keycode = KeyCode.F3; c.function = true; });
        Add<FocusNextSelectionCommand>(keys, c => { c.type = EventType.KeyDown; c.keycode = KeyCode.Tab; });
        // The range overlay while R is held.
        GameObject circle = Engine.NewPrefab("CercleDePortee");
        Add<Renderer>(circle);
        MetaViewCommand meta = Add<MetaViewCommand>(keys, c => { c.type = EventType.KeyDown; c.keycode = KeyCode.R; c.rangeFeedback = circle; c.requireAnyTags = Mechanic; });
        Add<MetaViewDisablerCommand>(keys, c => { c.type = EventType.KeyUp; c.keycode = KeyCode.R; c.metaView = meta; });
    }

    static Unit Headquarters(GameObject shot)
    {
        GameObject go = Obj("QG", null, 0f, 0f, 0f);
        go.layer = UnitLayer;
        var look = new Material(Shader.Find("Diffuse")) { name = "QG" };
        GameObject model = Obj("Modèle", go, 0f, 1.5f, 0f);
        model.transform.localScale = new Vector3(4f, 3f, 4f);
        Add<Renderer>(model, r => r.sharedMaterial = look);
        Add<BoxCollider>(go, c => { c.size = new Vector3(4f, 3f, 4f); c.center = new Vector3(0f, 1.5f, 0f); });
        Unit u = Add<Unit>(go, x => { x.destroyOnDeath = false; x.icon = Tex("QG"); });
        Add<Rigidbody>(go, r => r.isKinematic = true);   // kinematic: a blast does not push it
        // It never walks: it only turns its cannon.
        Add<RotateOnlyMoveHandler>(go, m => { m.displayName = "Tourelle du QG"; m.lateralAcceleration.Set(360f); });
        AudioSource sound = Add<AudioSource>(go, a => a.clip = (AudioClip)Resources.Load("Sounds/QGTir", typeof(AudioClip)));
        // Its two guns share one turret: while one holds the lock, the other waits. The cannon is aimed by the
        // state machine; the machine gun shoots the first enemy close by itself.
        LockMask turret = Add<LockMask>(go);
        Weapon<IndirectCriticalAttackHandler>(go, "Canon du QG", 20f, 12f, 2f, shot, sound, a =>
        {
            a.criticalChance.Set(25f);
            a.criticalBonus.Set(100f);
            a.lockMaskConnector.lockMask = turret;
            a.lockMaskConnector.mask = LockMaskBit.Bit0;
        });
        AttackHandler machineGun = Weapon<IndirectAttackHandler>(go, "Mitrailleuse du QG", 5f, 6f, 0.5f, shot, sound, a =>
        {
            a.lockMaskConnector.lockMask = turret;
            a.lockMaskConnector.mask = LockMaskBit.Bit0;
        });
        Add<NormalDefendHandler>(go, d =>
        {
            d.displayName = "Quartier général";
            d.tags = Building;
            d.pointsQuantifiers = new List<PointsQuantifier> { new PointsQuantifier(0, 100f, 100f, 0f, true, true) };
        });
        Add<AttackStateMachine>(go);
        Add<NearestHeroExternalUseAttackHandler>(go, e => e.ah = machineGun);
        // Its upgrade: the guns fire in volleys of two (the shared lock holds the other gun meanwhile).
        var volleys = Add<MultiAttackDelayedStatus>(go, s => s.delays = new[] { 0.1f, 0.1f });
        Add<BuildingUpgrade>(go, b => b.upgrades = new List<BuildingUpgrade.Upgrade> { Upgrade(volleys, "upgradeRafale", 200f, "Rafales de deux tirs") });
        // The walls redden as the headquarters loses its points, and flash when hit.
        Add<MaterialColorFunctionOfPQ>(model, m => { m.reference = u; m.pointsQuantifier = 0; m.shaderColorName = "_Color"; m.from = Color.white; m.to = Color.red; });
        Add<FadeShaderOnDefend>(go, f => { f.material = look; f.time = 0.5f; f.color = Color.yellow; });

        // Enemies that get through to the walls hurt the headquarters and are gone.
        GameObject zone = Obj("Zone du QG", go);
        Add<SphereCollider>(zone, c => { c.isTrigger = true; c.radius = 2.8f; });
        Add<DeadZoneScript>(zone, z => z.buildingHQ = go);
        return u;
    }

    /// <summary>A hero: walks, shoots projectiles, has a shield in front of its health.</summary>
    static Unit HeroUnit(string name, float x, float z, GameObject shot, float damage, float range, float cooldown)
    {
        GameObject go = Obj(name, null, x, 0f, z);
        go.layer = HeroLayer;
        Add<Renderer>(go);
        Add<SphereCollider>(go);
        Unit u = Add<Unit>(go, v => { v.destroyOnDeath = false; v.icon = Tex(name); });
        Add<NavMeshAgent>(go);
        Add<MoveHumanHandler>(go, m => { m.displayName = "Marche"; m.lateralAcceleration.Set(720f); });
        AudioSource voice = Add<AudioSource>(go, a => a.clip = (AudioClip)Resources.Load("Sounds/" + name + "Tir", typeof(AudioClip)));
        Weapon<IndirectAttackHandler>(go, "Fusil", damage, range, cooldown, shot, voice);
        Add<NormalDefendHandler>(go, d =>
        {
            d.displayName = name;
            d.tags = Organic;
            d.pointsQuantifiers = new List<PointsQuantifier>
            {
                new PointsQuantifier(1, 100f, 100f, 5f, true, false),
                new PointsQuantifier(0, 200f, 200f, 0f, true, true),
            };
        });
        // Level 1, with one skill point to spend.
        Add<MetaData>(go, m => m.characteristics = new float[] { 1f, 0f, 1f, 0f, 0f });
        // The charge throws its caster with an impulse.
        Add<Rigidbody>(go);
        Add<MoveOrAttackStateMachine>(go);
        // The voice: a line when selected, and one for move, attack and patrol orders.
        AudioSource lines = Add<AudioSource>(Obj("Voix", go));
        Add<SelectionRandomDialog>(go, d => d.audioRandomizer = Lines(lines, name, "Selection"));
        Add<OrderDialog>(go, d =>
        {
            d.moveAudioRandomizer = Lines(lines, name, "Deplacement");
            d.attackAudioRandomizer = Lines(lines, name, "Attaque");
            d.patrolAudioRandomizer = Lines(lines, name, "Patrouille");
        });
        HighlightableObject glow = Add<HighlightableObject>(go);
        Add<LightHeroesSystem>(go, l => { l.NormalLight = new Color(0.2f, 0.4f, 1f); l.SelectionLight = Color.green; });
        // Hidden in the smoke: a see-through look and no glow.
        Renderer body = go.GetComponent<Renderer>();
        body.sharedMaterial = new Material(Shader.Find("Diffuse")) { name = name };
        Add<InvisibleState>(go, i =>
        {
            i.invisibleState = Invisible;
            i.meshes = new[] { body };
            i.visibleMaterial = body.sharedMaterial;
            i.invisibleMaterial = new Material(Shader.Find("Transparent/Diffuse")) { name = name + " invisible" };
            i.m_Ho = glow;
            i.lhs = go.GetComponent<LightHeroesSystem>();
        });
        Add<HeroCollision>(go);
        Add<RespawnHero>(go, r => { r.position = new Vector3(x, 0f, z); r.respawnTime = 5f; });
        return u;
    }

    static AudioRandomizer Lines(AudioSource source, string hero, string kind)
    {
        var lines = new AudioRandomizer { source = source, addRandomVolume = 0.1f };
        lines.clips = new AudioClip[2];
        for (int i = 0; i < lines.clips.Length; i++)
            lines.clips[i] = AudioClip.Create(hero + kind + (i + 1), 44100, 1, 44100, false, false);   // one second each
        return lines;
    }

    /// <summary>An enemy of the waves: walks to its orders and shoots what it meets.</summary>
    static GameObject Enemy(string name, GameObject shot, float health, float speed, float range, float damage, float cost)
    {
        return Enemy<IndirectAttackHandler, NormalDefendHandler>(name, shot, health, speed, range, damage, cost);
    }

    /// <summary>An enemy with this weapon and this defence; set gives the weapon its own values.</summary>
    static GameObject Enemy<TWeapon, TDefence>(string name, GameObject shot, float health, float speed, float range, float damage, float cost, Action<TWeapon> set = null)
        where TWeapon : AttackHandler where TDefence : DefendHandler
    {
        GameObject prefab = Engine.NewPrefab(name);
        prefab.layer = UnitLayer;
        Add<Renderer>(prefab);
        Add<SphereCollider>(prefab);
        Add<Unit>(prefab, u => { u.team = 1 << 1; u.icon = Tex(name); });
        Add<NavMeshAgent>(prefab);
        // The energy blast pushes it back.
        Add<Rigidbody>(prefab);
        Add<MoveHumanHandler>(prefab, m => { m.displayName = "Vol"; m.speed.Set(speed); m.lateralAcceleration.Set(360f); });
        AudioSource sound = Add<AudioSource>(prefab, a => a.clip = (AudioClip)Resources.Load("Sounds/" + name + "Tir", typeof(AudioClip)));
        Weapon<TWeapon>(prefab, "Laser", damage, range, GameManager.Instance.attackHandlerDefaultSettings.attackHandlerCooldown, shot, sound, a =>
        {
            // A hero hidden in the smoke is not seen.
            a.blockedByAnyTargetStates |= Invisible;
            if (set != null) set(a);
        });
        Add<TDefence>(prefab, d =>
        {
            d.displayName = name;
            d.tags = Mechanic;
            d.pointsQuantifiers = new List<PointsQuantifier> { new PointsQuantifier(0, health, health, 0f, true, true) };
        });
        // Level, experience, skill points, reward, cost.
        Add<MetaData>(prefab, m => m.characteristics = new float[] { 1f, 0f, 0f, cost, cost });
        Add<MoveAndAttackStateMachine>(prefab);
        return prefab;
    }

    /// <summary>A weapon of the object that shoots output, with the firing sound of that source; set gives it its own values.</summary>
    static T Weapon<T>(GameObject go, string name, float damage, float range, float cooldown, GameObject output, AudioSource sound, Action<T> set = null) where T : AttackHandler
    {
        return Add<T>(go, a =>
        {
            a.displayName = name;
            a.damage.Set(damage);
            a.range.Set(range);
            a.cooldown.Set(cooldown);
            a.outputObject = output;
            a.outputPosition = go.transform;
            a.audioRandomizer.source = sound;
            a.audioRandomizer.clips = new[] { sound.clip };
            if (set != null) set(a);
        });
    }

    /// <summary>A shot that flies at its target and deals the weapon's damage when it lands.</summary>
    static GameObject Projectile(string name, float speed)
    {
        GameObject prefab = Engine.NewPrefab(name);
        Add<DirectMoveToTarget>(prefab, m => m.speed = speed);
        Add<BasicAttack>(prefab);
        return prefab;
    }

    /// <summary>
    /// The other enemies, each with its own weapon or defence, as prefabs for the waves; an enemy outpost in the
    /// north (a watchtower and one of each); a slow field in front of it and a smoke cloud west of the heroes.
    /// </summary>
    static void Variants(Level level)
    {
        // A homing missile that keeps to the ground; the launcher carries three.
        GameObject missile = Engine.NewPrefab("Missile");
        Add<NavMeshAgent>(missile, a => { a.speed = 12f; a.acceleration = 100f; });
        Add<TimeHomingMissile>(missile, m => m.lifeTime = 4f);
        level.unitPrefabs.Add(Enemy<IndirectAmmoAttackHandler, DefenseLessDefendHandler>("Artilleur", missile, 150f, 3f, 9f, 15f, 20f, a =>
        {
            a.displayName = "Lance-missiles";
            a.maxAmmo.Set(3f);
            a.cooldown.Set(1.5f);
        }));
        Unit artillery = level.unitPrefabs[level.unitPrefabs.Count - 1].GetComponent<Unit>();
        Add<AnimationOnDeath>(artillery.gameObject, d => { d.untargetable = Stunned; d.dissolveShader = Shader.Find("Dissolve"); d.clouds = Tex("nuages"); });

        // An ice shard: it stuns what it hits, and the gun waits for the stun to wear off before shooting it again.
        GameObject ice = Projectile("Glace", 25f);
        GameObject stun = Engine.NewPrefab("Gel");
        Add<ChangeStatesStatus>(stun, t => { t.states = Stunned; t.durationRemaining = 2f; });
        Add<StatusOnDestroy>(ice, o => o.status = stun.GetComponents<Status>());
        GameObject frost = Engine.NewPrefab("Givre");
        Add<Renderer>(frost);
        Add<PlayAnimationOnDestroy>(ice, p => { p.fx = frost; p.timeBeforeEnd = 1f; });
        level.unitPrefabs.Add(Enemy<IndirectCriticalNoStackAttackHandler, NormalDefendHandler>("Cryo", ice, 150f, 3f, 7f, 5f, 20f, a =>
        {
            a.displayName = "Canon à glace";
            a.cooldown.Set(0.5f);
            a.states = Stunned;
            a.criticalChance.Set(10f);
        }));

        // An arc that jumps on to the nearest other hero, at half its strength.
        GameObject arc = Engine.NewPrefab("Arc");
        Add<DirectMoveToTarget>(arc, m => m.speed = 40f);
        Add<ChainAttack>(arc, c => { c.range = 12f; c.reduction = 0f; c.chainReduction = 50f; c.maxChain = 1; });
        level.unitPrefabs.Add(Enemy("Tesla", arc, 150f, 3f, 7f, 20f, 20f));
        // Its coils keep a shield in front of its health, as the heroes have.
        level.unitPrefabs[level.unitPrefabs.Count - 1].GetComponent<DefendHandler>().pointsQuantifiers.Insert(0, new PointsQuantifier(1, 50f, 50f, 0f, true, false));

        // A lobbed shell that bursts where the target stood and stuns everyone around.
        GameObject shell = Engine.NewPrefab("Obus");
        Add<BellMoveToPosition>(shell, b => { b.amplitude = 5f; b.timeToTarget = 1.5f; });
        Add<BasicAttack>(shell);
        Add<AOEStatusOnDestroy>(shell, o => { o.AOE = 3f; o.status = stun.GetComponents<Status>(); });
        GameObject blast = Engine.NewPrefab("Explosion");
        Add<Renderer>(blast);
        Add<Billboard>(blast);
        // The shell bursts with one of its two sounds.
        AudioSource burst = Add<AudioSource>(shell);
        Add<PlayRandomAudioOnDestroy>(shell, p => p.randomizer = new AudioRandomizer { source = burst, clips = new[] { ExtrasClip("obus1"), ExtrasClip("obus2") } });
        Add<PlayScaledAnimationOnDestroy>(shell, p => { p.fx = blast; p.timeBeforeEnd = 1f; p.scale = 3f; });
        level.unitPrefabs.Add(Enemy<IndirectAttackHandler, NormalDefendHandler>("Mortier", shell, 150f, 3f, 14f, 15f, 25f, a => a.cooldown.Set(3f)));

        // A grenade lobbed after the target as it runs.
        GameObject grenade = Engine.NewPrefab("Grenade");
        Add<BellMoveToTarget>(grenade, b => { b.amplitude = 3f; b.timeToTarget = 1f; });
        Add<BasicAttack>(grenade);
        level.unitPrefabs.Add(Enemy<IndirectAttackHandler, NormalDefendHandler>("Grenadier", grenade, 150f, 3f, 8f, 15f, 20f, a => a.cooldown.Set(2f)));

        // A rocket that flies to where the target stood.
        GameObject rocket = Engine.NewPrefab("Roquette");
        Add<DirectMoveToPosition>(rocket, m => m.speed = 20f);
        Add<BasicAttack>(rocket);
        level.unitPrefabs.Add(Enemy<IndirectAttackHandler, NormalDefendHandler>("Roquettier", rocket, 150f, 3f, 10f, 15f, 20f, a => a.cooldown.Set(2f)));

        // A mine laid at its feet: it goes off a second after an enemy comes near.
        GameObject mine = Engine.NewPrefab("Mine");
        Add<SphereCollider>(mine, c => c.isTrigger = true);
        Add<DestroyOnTrigger>(mine, d => { d.radius = 4f; d.delayDestroy = 1f; });
        Add<AudioSource>(mine, a => a.clip = ExtrasClip("mine"));
        Add<PlayAudioOnDestroy>(mine);
        Add<BasicAttack>(mine);
        Add<PlayAnimationOnDestroy>(mine, p => { p.fx = blast; p.timeBeforeEnd = 1f; });
        level.unitPrefabs.Add(Enemy<IndirectAttackHandler, NormalDefendHandler>("Sapeur", mine, 150f, 4f, 3f, 30f, 20f, a => a.cooldown.Set(3f)));

        // The outpost: a tower nothing can hurt, whose beam burns the first enemy in reach for one cooldown.
        GameObject beam = Engine.NewPrefab("Rayon");
        Add<LookTowardTarget>(beam);
        Add<DelayDestroy>(beam);
        Add<BasicAttack>(beam);
        GameObject tower = Obj("Tour de guet", null, 0f, 0f, 50f);
        tower.layer = UnitLayer;
        Add<Renderer>(tower);
        Add<BoxCollider>(tower);
        Add<Unit>(tower, u => { u.team = 1 << 1; u.destroyOnDeath = false; u.icon = Tex("Tour de guet"); });
        Add<Rigidbody>(tower, r => r.isKinematic = true);   // kinematic: a blast does not push it
        Add<RotateOnlyMoveHandler>(tower, m => { m.displayName = "Tourelle"; m.lateralAcceleration.Set(360f); });
        AudioSource hum = Add<AudioSource>(tower, a => a.clip = (AudioClip)Resources.Load("Sounds/RayonTir", typeof(AudioClip)));
        AttackHandler gun = Weapon<IndirectAttackHandler>(tower, "Rayon", 15f, 10f, 1.5f, beam, hum, a => a.blockedByAnyTargetStates |= Invisible);
        Add<NoDefendHandler>(tower, d => { d.displayName = "Tour de guet"; d.tags = Building; d.pointsQuantifiers = new List<PointsQuantifier>(); });
        Add<NearestHeroExternalUseAttackHandler>(tower, e => e.ah = gun);
        level.objects.Add(tower);
        level.placed.Add(() =>
        {
            for (int i = 2; i < level.unitPrefabs.Count; i++)
                level.objects.Add(Outpost(level.unitPrefabs[i], -21f + (i - 2) * 6f, 56f));
        });

        // The slow field in front of the outpost: enemies walk through it at half speed.
        GameObject field = Obj("Champ de ralentissement", null, 0f, 0f, 38f);
        Add<SphereCollider>(field, c => c.isTrigger = true);
        Add<AOEChangeMoveSpeed>(field, z => { z.speed = -50f; z.radius = 8f; z.interconnection = true; });
        level.objects.Add(field);

        // The smoke cloud west of the heroes' post: who stands in it is invisible.
        GameObject smoke = Obj("Fumigène", null, -14f, 0f, 16f);
        Add<SphereCollider>(smoke, c => c.isTrigger = true);
        Add<AOEChangeStates>(smoke, z => { z.states = Invisible; z.radius = 6f; });
        level.objects.Add(smoke);
    }

    /// <summary>A unit of the prefab placed in the scene, guarding its spot.</summary>
    static GameObject Outpost(GameObject prefab, float x, float z)
    {
        // An instance of the prefab in the scene: it wakes with the scene.
        prefab.SetActive(false);
        GameObject go = (GameObject)UnityEngine.Object.Instantiate(prefab, new Vector3(x, 0f, z), Quaternion.Euler(0f, 180f, 0f));
        prefab.SetActive(true);
        go.name = prefab.name;
        return go;
    }
}
