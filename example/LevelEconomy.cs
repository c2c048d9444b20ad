using System.Collections.Generic;
using UnityEngine;
using WelreNo;

public static partial class Scenes
{
    /// <summary>
    /// Turrets and their positions, the buildings to capture, the resources and incomes, the waves and
    /// their paths, and the save on victory.
    /// </summary>
    static partial void Economy(Level level)
    {
        GameManager gm = level.gm;
        GameObject sounds = gm.gameObject;
        gm.audioSources.selectionTurret = Sound(sounds, "selectionTurret");
        gm.audioSources.newTurret = Sound(sounds, "newTurret");
        gm.audioSources.sellTurret = Sound(sounds, "sellTurret");
        gm.audioSources.nextWaveWarning = Sound(sounds, "nextWaveWarning");
        gm.audioSources.readyWave = Sound(sounds, "readyWave");
        gm.graphics.backgroundTurretsPopup = Tex("backgroundTurretsPopup");
        gm.sellSettings.towerOn = (Material)Resources.Load("Materials/towerOn", typeof(Material));
        gm.sellSettings.towerOff = (Material)Resources.Load("Materials/towerOff", typeof(Material));

        // The turret catalogue of the shop.
        GameObject bullet = Engine.NewPrefab("Balle de tourelle");
        gm.turrets = new[]
        {
            TurretType("Mitrailleuse", bullet, 150, 12f, 10f, 0.5f, 2),
            TurretType("Canon", bullet, 300, 40f, 14f, 2f, 1),
            // It slows what it hits by half for three seconds.
            TurretType("Givreuse", bullet, 200, 5f, 10f, 1f, 1, true),
        };

        // Turret positions in the open, beside the way the waves come.
        GameObject positions = Obj("Emplacements");
        TurretPosition(positions, -5f, 14f, true);
        TurretPosition(positions, 5f, 14f, true);
        TurretPosition(positions, 9f, -4f, true);
        level.objects.Add(positions);

        // An outpost that gives two more turret positions once captured, and a refinery behind it that
        // pays an income once captured.
        GameObject outpost = Obj("Zone avant-poste", null, -16f, 0f, 8f);
        Unit outpostUnit = CaptureBuilding(outpost, "Avant-poste", 0f, 0f);
        TurretPosition(outpostUnit.gameObject, -3.5f, -3.5f, false);
        TurretPosition(outpostUnit.gameObject, 3.5f, -3.5f, false);
        Add<BuildingsSystem>(outpost, z => { z.buildings = new[] { outpostUnit.gameObject }; z.conditionToCapture = new GameObject[0]; });
        level.objects.Add(outpost);

        GameObject refineryZone = Obj("Zone raffinerie", null, -16f, 0f, -6f);
        Unit refinery = CaptureBuilding(refineryZone, "Raffinerie", 0f, 0f);
        refinery.GetComponent<Capture>().ProductRessource = true;
        Add<ResourceManagerConnector>(refinery.gameObject);
        Add<IncomesOverTimeCapture>(refinery.gameObject, i => { i.interval = 2f; i.incomesPerInterval = new[] { 10f }; i.enabled = false; });
        GameObject antenna = Obj("Antenne", refinery.gameObject, 0f, 4f, 0f);
        Add<Renderer>(antenna);
        antenna.SetActive(false);
        var sight = Add<SightRangeStatus>(refinery.gameObject, s => { s.range = 50f; s.durationRemaining = 100000f; });
        Add<BuildingUpgrade>(refinery.gameObject, b => b.upgrades = new List<BuildingUpgrade.Upgrade> { Upgrade(sight, "upgradeAntenne", 200f, "Antenne : vue +50 %", antenna) });
        Add<BuildingsSystem>(refineryZone, z => { z.buildings = new[] { refinery.gameObject }; z.conditionToCapture = new[] { outpost }; z.allZoneToCapture = true; });
        level.objects.Add(refineryZone);

        // A bastion by the east road: two more turret positions, and while it is held the player's units
        // hit critically more often and harder.
        GameObject bastionZone = Obj("Zone bastion", null, 18f, 0f, 14f);
        Unit bastion = CaptureBuilding(bastionZone, "Bastion", 0f, 0f);
        TurretPosition(bastion.gameObject, -3.5f, -3.5f, false);
        TurretPosition(bastion.gameObject, 3.5f, -3.5f, false);
        var criticalChance = Add<AttackCriticalChanceStatus>(bastion.gameObject, s => s.chance = 25f);
        var criticalDamage = Add<AttackCriticalDamageStatus>(bastion.gameObject, s => s.damage = 20f);
        Add<OverallStatusBonus>(bastion.gameObject, o => { o.requireAnyTeam = 1; o.status = new Status[] { criticalChance, criticalDamage }; });
        Add<BuildingsSystem>(bastionZone, z => { z.buildings = new[] { bastion.gameObject }; z.conditionToCapture = new GameObject[0]; });
        level.objects.Add(bastionZone);

        // A radar in the east: once captured, the fog of war is lifted (its switch is set with the fog).
        GameObject radarZone = Obj("Zone radar", null, 20f, 0f, -6f);
        Unit radar = CaptureBuilding(radarZone, "Radar", 0f, 0f);
        radar.GetComponent<Capture>().radarBuilding = true;
        Add<BuildingsSystem>(radarZone, z => { z.buildings = new[] { radar.gameObject }; z.conditionToCapture = new GameObject[0]; });
        level.objects.Add(radarZone);

        // The shop, the radial upgrade menu and the wave counter (the money counter is in the HUD).
        Add<GUITurretsShop>(level.gui, s => { s.position = Placer(0.9f, 0.3f, 0.06f, 0.08f); s.enabled = true; });
        Add<GUIBuildingUpgrade>(level.gui, b => { b.sellAnglePosition = 180f; b.enabled = true; });
        Add<GUISpawnCount>(level.gui, c => { c.position = Placer(0.6f, 0.01f, 0.25f, 0.04f); c.TimerFlashing = 0.25f; c.font = (Font)Resources.Load("Fonts/Vague", typeof(Font)); c.enabled = true; });
        GameObject pathLine = Engine.NewPrefab("Chemin");
        Add<CustomLineRenderer>(pathLine);
        GameObject pathLight = Obj("Lumière", pathLine);
        Add<Light>(pathLight, l => l.intensity = 2f);
        Add<LightPathSystem>(pathLight);
        Add<GUISpawnPath>(level.gui, p => p.m_PathObject = pathLine);

        // The enemies pay a bounty to the player when they die.
        foreach (GameObject prefab in level.unitPrefabs)
        {
            if (prefab.tag == "Untagged")
                prefab.tag = "Unit";
            // The freeze turret slows what it hits.
            Add<statutTmp>(prefab);
            if (prefab.GetComponent<IncomesOnDeath>() == null)
            {
                Add<ResourceManagerConnector>(prefab, r => r.resourceManagerIndex = 0);
                Add<IncomesOnDeath>(prefab, i => i.incomesOnDeath = new[] { 15f });
            }
        }

        // Two spawners; the wave director on the GameManager gives each its quota per wave.
        Vector3 hq = level.hq.transform.position;
        GameObject north = Spawner("Spawn nord", level, new Vector3(0f, 0f, 34f), new Vector3(0f, 0f, 12f), hq);
        GameObject east = Spawner("Spawn est", level, new Vector3(34f, 0f, 4f), new Vector3(12f, 0f, 4f), hq);
        Add<DataManagerSpawnPoint>(gm.gameObject, d =>
        {
            d.m_pSpawnsPoints = new List<GameObject> { north, east };
            d.AudioWaveStart = Sound(sounds, "waveStart");
            d.m_pUnits = new List<GameObject>(level.unitPrefabs);
            d.m_pDelayUnit = level.unitPrefabs.ConvertAll(u => 1f);
            d.m_pDataWavesKeys = new List<string> { "Nord", "Est" };
            d.m_pDataWaveValues = new List<DataSpawn> { Waves(level.unitPrefabs.Count, 20, 45, 70), Waves(level.unitPrefabs.Count, 0, 30, 50) };
            d.m_pPriorityKey = new List<GameObject> { north, east };
            d.m_pPriorityValue = new List<DataSpawnPriority> { Priority("Nord"), Priority("Est") };
            d.m_fWaitBetweenWave = 20f;
        });
        level.objects.Add(north);
        level.objects.Add(east);

        GameObject save = Obj("Sauvegarde");
        Add<SaveGameOnWin>(save);
        level.objects.Add(save);

        // Buy a turret, sell the selected turrets.
        Add<CreateTurretCommand>(level.shortcuts, c => { c.type = EventType.KeyUp; c.keycode = KeyCode.T; c.turretId = 0; });
        Add<CreateTurretCommand>(level.shortcuts, c => { c.type = EventType.KeyUp; c.keycode = KeyCode.Y; c.turretId = 1; });
        Add<SellSelectedTurretsCommand>(level.shortcuts, c => { c.type = EventType.KeyUp; c.keycode = KeyCode.V; });
    }

    /// <summary>A turret of the shop: its prefab, its placement preview, its icon and cost.</summary>
    static GameManager.Turret TurretType(string name, GameObject bullet, int cost, float damage, float range, float cooldown, int barrels, bool freeze = false)
    {
        GameObject prefab = Engine.NewPrefab(name);
        prefab.layer = LayerOf(GameManager.Instance.unitLayer);
        Add<Renderer>(prefab);
        Add<SphereCollider>(prefab, c => c.radius = 1f);
        GameObject model = Obj("Modèle", prefab);
        Add<Animation>(model);
        var outputs = new Transform[barrels];
        for (int i = 0; i < barrels; i++)
            outputs[i] = Obj("Canon " + (i + 1), model, i * 0.4f - 0.2f * (barrels - 1), 1.5f, 0.8f).transform;
        GameObject vision = Obj("Vision", prefab);
        vision.layer = 2;   // Ignore Raycast: the clicks go through the field of vision
        Add<SphereCollider>(vision, c => c.isTrigger = true);
        Add<TuretCollider>(vision);
        Add<Unit>(prefab, u => { u.icon = Tex(name); u.animator = model; });
        Add<Rigidbody>(prefab, r => r.isKinematic = true);   // kinematic: a blast does not push it
        Add<RotateOnlyMoveHandler>(prefab, m => { m.displayName = "Tourelle"; m.lateralAcceleration.Set(360f); });
        System.Action<AttackHandler> gun = a =>
        {
            a.displayName = name;
            a.damage.Set(damage);
            a.range.Set(range);
            a.cooldown.Set(cooldown);
            a.outputPosition = prefab.transform;
        };
        if (freeze)
        {
            // The body turns toward the target and the head aims.
            GameObject head = Obj("Tête", model, 0f, 1.5f, 0f);
            Add<Turet1Animation>(model, t => { t.body = model; t.head = head; });
            Add<TuretFreezeAttackHandler>(prefab, a => { gun(a); a.bullet = bullet; a.bulletPositionStart = outputs; a.body = model; a.TimeFreeze = 3f; a.powerFreeze = 50; });
        }
        else
            Add<TuretNormalAttackHandler>(prefab, a => { gun(a); a.bullet = bullet; a.bulletPositionStart = outputs; });
        Add<NormalDefendHandler>(prefab, d =>
        {
            d.displayName = name;
            // Mechanical buildings: the range overlay shows machines, the stat sheet a building's attack speed.
            d.tags = 1 << 1 | 1 << 2;
            d.pointsQuantifiers = new List<PointsQuantifier> { new PointsQuantifier(0, 300f, 300f, 0f, true, true) };
        });
        Add<AttackStateMachine>(prefab);
        Add<ResourceManagerConnector>(prefab);
        // The upgrades: models of the statuses they give, and the parts they show.
        GameObject plating = Obj("Blindage", model);
        Add<Renderer>(plating);
        plating.SetActive(false);
        var moreDamage = Add<AttackDamageStatus>(prefab, s => { s.damage = 50f; s.durationRemaining = 100000f; });
        var moreRange = Add<AttackRangeStatus>(prefab, s => { s.range = 25f; s.durationRemaining = 100000f; });
        Add<BuildingUpgrade>(prefab, b => b.upgrades = new List<BuildingUpgrade.Upgrade>
        {
            Upgrade(moreDamage, "upgradeDegats", 100f, "Dégâts +50 %", plating),
            Upgrade(moreRange, "upgradePortee", 150f, "Portée +25 %"),
        });
        // The second branch of the radial menu: the rate of fire, rapid shots, a shield.
        var faster = Add<AttackCooldownStatus>(prefab, s => s.cooldown = 25f);
        var rapid = Add<MaxSpeedHit>(prefab, s => s.count = 5);
        var shield = Add<DefensiveShieldStatus>(prefab, s => s.qty = 100f);
        Add<BuildingUpgrade>(prefab, b => b.upgrades = new List<BuildingUpgrade.Upgrade>
        {
            Upgrade(faster, "upgradeCadence", 100f, "Cadence +25 %"),
            Upgrade(rapid, "upgradeTirRapide", 100f, "Cinq tirs rapides"),
            Upgrade(shield, "upgradeBouclier", 100f, "Bouclier de 100"),
        });

        GameObject preview = Engine.NewPrefab(name + " (aperçu)");
        Add<Renderer>(preview, r => r.sharedMaterial = (Material)Resources.Load("Materials/" + name, typeof(Material)));
        return new GameManager.Turret { gameObject = prefab, preview = preview, content = new GUIContent(Tex("Boutique" + name), name), cost = cost };
    }

    /// <summary>An upgrade of one level that gives the status and shows the parts.</summary>
    static BuildingUpgrade.Upgrade Upgrade(Status status, string background, float cost, string description, params GameObject[] shown)
    {
        return new BuildingUpgrade.Upgrade { status = status, background = Tex(background), costs = new[] { cost }, description = description,
            modulesToEnable = shown, modulesToDisable = new GameObject[0] };
    }

    /// <summary>A turret position: a collider tagged turetPosition and the base shown under it.</summary>
    static GameObject TurretPosition(GameObject parent, float x, float z, bool open)
    {
        GameObject slot = Obj("Emplacement", parent, x, 0f, z);
        slot.tag = "turetPosition";
        slot.layer = LayerMask.NameToLayer("BaseTurret");   // where the engineer's mini turret skill is put
        GameObject socle = Obj("Socle", slot);
        Add<Renderer>(socle);
        Add<SphereCollider>(slot, c => { c.radius = 1.5f; c.enabled = open; });
        Add<BuildingPosition>(slot);
        // The positions of a building appear when it is captured.
        socle.SetActive(open);
        return slot;
    }

    /// <summary>A building of a zone: a unit that heroes capture by an action order on it.</summary>
    static Unit CaptureBuilding(GameObject zone, string name, float x, float z)
    {
        GameObject go = Obj(name, zone, x, 0f, z);
        go.layer = LayerOf(GameManager.Instance.unitLayer);
        Add<Renderer>(go);
        Add<BoxCollider>(go, c => { c.size = new Vector3(5f, 3f, 5f); c.center = new Vector3(0f, 1.5f, 0f); });
        GameObject mesh = Obj("Mesh", go);
        mesh.tag = "mesh";
        Add<Renderer>(mesh);
        GameObject plane = Obj("HighLight", go, 0f, 0.05f, 0f);
        Add<Renderer>(Obj("Plan", plane));
        plane.SetActive(false);
        Unit u = Add<Unit>(go, v => { v.icon = Tex(name); v.destroyOnDeath = false; });
        Add<Rigidbody>(go, r => r.isKinematic = true);   // kinematic: a blast does not push it
        Add<NoMoveHandler>(go, m => m.displayName = name);
        // It does not shoot.
        Add<NoAttackHandler>(go, a => { a.displayName = name; a.damage.Set(0f); a.range.Set(0f); });
        // It cannot be destroyed: no points to lose.
        Add<NoDefendHandler>(go, d => { d.displayName = name; d.tags = 1 << 2; d.pointsQuantifiers = new List<PointsQuantifier>(); });
        Add<Capture>(go, c =>
        {
            c.range = 7f;
            c.captureTime = 5f;
            c.maxHeroes = 2;
            c.buildings = new[] { go };
            c.m_bMainBuilding = true;
            c.bgCapturingTexture = Tex("captureBarBackground");
            c.capturingTexture = GameManager.Instance.graphics.captureBar;
        });
        Add<BuildingSystem>(go);
        return u;
    }

    /// <summary>A spawner: its salve walks to the waypoint, then attacks the headquarters.</summary>
    static GameObject Spawner(string name, Level level, Vector3 at, Vector3 waypoint, Vector3 hq)
    {
        GameObject go = Obj(name, null, at.x, at.y, at.z);
        GameObject hqObject = level.hq.gameObject;
        var salve = new SpawnManager.GroupUnits
        {
            onSpawnRule = SpawnManager.ONSPAWN_RULE.ON_PREVIOUS_SALVE_DEATH,
            orders = new List<Order> { new Order(Order.Type.Move, waypoint, null), new Order(Order.Type.Attack, hq, hqObject) },
        };
        Add<SpawnManager>(go, s => s.salves = new List<SpawnManager.GroupUnits> { salve });
        Add<DynamicSpawn>(go, d => { d.characteristic = 4; d.gameObjects = level.unitPrefabs.ToArray(); });
        return go;
    }

    /// <summary>The quotas of one spawner, wave by wave: the first wave sends the first unit only, the next ones any.</summary>
    static DataSpawn Waves(int units, params int[] quotas)
    {
        var data = new DataSpawn();
        foreach (int q in quotas)
        {
            var limit = new DataLimit { limits = new List<int> { 0 } };
            for (int i = 1; i < units && data.m_pQuotas.Count > 0; i++)
                limit.limits.Add(i);
            data.m_pQuotas.Add(q);
            data.m_pThresholds.Add(0);
            data.m_pLimits.Add(limit);
        }
        return data;
    }

    static DataSpawnPriority Priority(params string[] keys)
    {
        var p = new DataSpawnPriority();
        p.m_pPriority.AddRange(keys);
        return p;
    }

    static int LayerOf(LayerMask mask)
    {
        int layer = 0;
        while (layer < 31 && (mask.value & (1 << layer)) == 0) layer++;
        return layer;
    }
}
