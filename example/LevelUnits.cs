using System.Collections.Generic;
using UnityEngine;
using WelreNo;

public static partial class Scenes
{
    const int UnitLayer = 8, HeroLayer = 9, GroundLayer = 10;
    const int Organic = 1 << 0, Mechanic = 1 << 1, Building = 1 << 2;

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
        level.hq = Headquarters();
        level.objects.Add(level.hq.gameObject);

        GameObject shot = Projectile("Balle", 30f);
        level.heroes.Add(HeroUnit("Miroslav Vasiliev", -4f, 6f, shot, 15f, 10f, 1f));
        level.heroes.Add(HeroUnit("Ingénieur", 4f, 6f, shot, 10f, 15f, 0.8f));
        foreach (Unit hero in level.heroes)
            level.objects.Add(hero.gameObject);

        level.unitPrefabs.Add(Enemy("Drone", shot, 40f, 4f, 10f, 10f));
    }

    static Unit Headquarters()
    {
        GameObject go = Obj("QG", null, 0f, 0f, 0f);
        go.layer = UnitLayer;
        go.transform.localScale = new Vector3(4f, 3f, 4f);
        Add<Renderer>(go);
        Add<BoxCollider>(go);
        Unit u = Add<Unit>(go, x => { x.destroyOnDeath = false; x.icon = Tex("QG"); });
        Add<NormalDefendHandler>(go, d =>
        {
            d.displayName = "Quartier général";
            d.tags = Building;
            d.pointsQuantifiers = new List<PointsQuantifier> { new PointsQuantifier(0, 2000f, 2000f, 0f, true, true) };
        });
        // It never moves, but the creeps' idle scan reads the move handler of every unit.
        Add<NoMoveHandler>(go);
        Add<IdleStateMachine>(go);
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
        Add<MoveHumanHandler>(go, m => m.displayName = "Marche");
        AudioSource voice = Add<AudioSource>(go, a => a.clip = (AudioClip)Resources.Load("Sounds/" + name + "Tir", typeof(AudioClip)));
        Add<IndirectAttackHandler>(go, a =>
        {
            a.displayName = "Fusil";
            a.damage.Set(damage);
            a.range.Set(range);
            a.cooldown.Set(cooldown);
            a.outputObject = shot;
            a.outputPosition = go.transform;
            a.audioRandomizer.source = voice;
            a.audioRandomizer.clips = new[] { voice.clip };
        });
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
        Add<MetaData>(go, m => m.characteristics = new float[] { 1f, 0f, 0f, 0f, 0f });
        Add<MoveOrAttackStateMachine>(go);
        return u;
    }

    /// <summary>An enemy of the waves: walks to its orders and shoots what it meets.</summary>
    static GameObject Enemy(string name, GameObject shot, float health, float range, float damage, float cost)
    {
        GameObject prefab = Engine.NewPrefab(name);
        prefab.layer = UnitLayer;
        Add<Renderer>(prefab);
        Add<SphereCollider>(prefab);
        Add<Unit>(prefab, u => { u.team = 1 << 1; u.icon = Tex(name); });
        Add<NavMeshAgent>(prefab);
        Add<MoveHumanHandler>(prefab, m => { m.displayName = "Vol"; m.speed.Set(4f); });
        AudioSource sound = Add<AudioSource>(prefab, a => a.clip = (AudioClip)Resources.Load("Sounds/" + name + "Tir", typeof(AudioClip)));
        Add<IndirectAttackHandler>(prefab, a =>
        {
            a.displayName = "Laser";
            a.damage.Set(damage);
            a.range.Set(range);
            a.outputObject = shot;
            a.outputPosition = prefab.transform;
            a.audioRandomizer.source = sound;
            a.audioRandomizer.clips = new[] { sound.clip };
        });
        Add<NormalDefendHandler>(prefab, d =>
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

    /// <summary>A shot that flies at its target and deals the weapon's damage when it lands.</summary>
    static GameObject Projectile(string name, float speed)
    {
        GameObject prefab = Engine.NewPrefab(name);
        Add<DirectMoveToTarget>(prefab, m => m.speed = speed);
        Add<BasicAttack>(prefab);
        return prefab;
    }
}
