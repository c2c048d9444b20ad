using System.Collections.Generic;
using UnityEngine;
using WelreNo;

public static partial class Scenes
{
    /// <summary>What one part of the level builds and another part needs.</summary>
    public class Level
    {
        public GameManager gm;
        public GameObject gui;          // the GUIManager's object: every GUIComponent sits on it
        public GameObject shortcuts;    // the ShortcutManager's object: every ShortcutCommand sits on it
        public Unit hq;
        public List<Unit> heroes = new List<Unit>();
        public List<GameObject> unitPrefabs = new List<GameObject>();   // the units the waves spawn
        public GUIComponent pause, defeat, victory;
        public List<GameObject> objects = new List<GameObject>();       // activated in this order, after the GameManager
        public List<System.Action> placed = new List<System.Action>();  // prefab instances put in the scene once every part has finished the prefabs
    }

    // The parts of the level; a part that is not written leaves its objects out.
    static partial void World(Level level);     // ground, buildings, camera: in place before the GameManager wakes
    static partial void Units(Level level);     // the headquarters, the heroes, the unit prefabs, selection and orders
    static partial void Skills(Level level);    // skills, levelling and the talent tree
    static partial void Economy(Level level);   // turrets, buildings, resources, waves
    static partial void Hud(Level level);       // the in-game HUD panels
    static partial void Extras(Level level);    // fog of war, minimap, audio, camera moves

    /// <summary>The first level.</summary>
    static void Level1() { BuildLevel(null); }

    /// <summary>The first level's map and parts; a scene made from it (the tutorial) sets its own things before it wakes.</summary>
    static void BuildLevel(System.Action<Level> own)
    {
        var level = new Level();
        World(level);
        level.gm = Manager(Rules);
        // Made in the inspector once the resources exist (a resource manager counts them).
        var player = new ResourceManager("Joueur");
        player.resources[0] = 500f;
        level.gm.resourceManagers = new List<ResourceManager> { player };
        level.gui = Obj("GUIManager");
        level.shortcuts = Obj("ShortcutManager");
        Units(level);
        Skills(level);
        Economy(level);
        Hud(level);
        Menus(level);
        Extras(level);
        if (own != null) own(level);
        foreach (System.Action place in level.placed) place();
        level.gm.headQuarter = level.hq;
        level.gm.heroes = level.heroes.ToArray();
        Add<ShortcutManager>(level.shortcuts);
        Add<GUIManager>(level.gui, m => { m.skin = level.gm.skin; m.addShortcutcontext = true; m.addSelectioncontext = true; });
        // The scene wakes together: every object is there when any wakes.
        level.objects.Add(level.shortcuts);
        level.objects.Add(level.gui);
        Activate(level.objects.ToArray());
    }

    /// <summary>The game's rule set: teams, tags, states, characteristics, point pools, resources, defaults.</summary>
    static void Rules(GameManager gm)
    {
        gm.teams = new List<Team> { new Team(), new Team() };
        gm.teamNames = new[] { "Joueur", "Ennemis" };
        gm.playerTeam = 1;
        // The death coil heals 64 and hurts 128.
        gm.tags = new List<Tag> { new Tag(), new Tag(), new Tag(), new Tag(), new Tag(), new Tag(), new Tag(), new Tag() };
        gm.tagNames = new[] { "Organique", "Mécanique", "Bâtiment", "", "", "", "Mort-vivant", "Vivant" };
        // The skills stun with 8 and hide with 128.
        gm.states = new List<State> { new State(), new State(), new State(), new State(), new State(), new State(), new State(), new State() };
        gm.stateNames = new[] { "Mort", "Ralenti", "Désarmé", "Étourdi", "Enraciné", "Brûlé", "Empoisonné", "Invisible" };
        gm.gameConfigs.deadState = 1 << 0;
        gm.characteristics = new List<Characteristic> { new Characteristic("Niveau"), new Characteristic("Expérience"),
            new Characteristic("Points de compétence"), new Characteristic("Récompense"), new Characteristic("Coût") };
        gm.characteristicNames = new[] { "Niveau", "Expérience", "Points de compétence", "Récompense", "Coût" };
        gm.pointsQuantifiers = new List<PointsQuantifierModel> { new PointsQuantifierModel("Points de vie"), new PointsQuantifierModel("Bouclier") };
        gm.pointsQuantifierNames = new[] { "Points de vie", "Bouclier" };
        gm.resources = new List<Resource> { new Resource("Argent") { icon = Tex("argent") } };
        gm.graphics.backgroundSkills = Tex("backgroundSkills");
        gm.graphics.captureBar = Tex("captureBar");
        gm.graphics.levelUp = Tex("levelUp");
        gm.metaDataManagers = new List<MetaDataManager> { new MetaDataManager("Joueur"), new MetaDataManager("Ennemis") };
        gm.unitLayer = 1 << 8;
        gm.heroLayer = 1 << 9;
        gm.groundLayer = 1 << 10;
        gm.unitDefaultSettings.team = 1;
        gm.unitDefaultSettings.sightRange = 20f;
        gm.unitDefaultSettings.destroyOnDeath = true;
        gm.attackHandlerDefaultSettings.attackHandlerRange = 8f;
        gm.attackHandlerDefaultSettings.attackHandlerAngle = 180f;
        gm.attackHandlerDefaultSettings.attackHandlerDamage = 10f;
        gm.attackHandlerDefaultSettings.attackHandlerCooldown = 1f;
        gm.attackHandlerDefaultSettings.attackHandlerMaxAmmo = -1f;
        gm.attackHandlerDefaultSettings.attackHandlerBlockedByAnyTargetStates = 1 << 0;
        gm.moveHandlerDefaultSettings.moveHandlerSpeed = 6f;
        gm.moveHandlerDefaultSettings.moveHandlerAcceleration = 20f;
        gm.moveHandlerDefaultSettings.moveHandlerCollisionRadius = 0.5f;
        gm.moveHandlerDefaultSettings.moveHandlerBlockedByAnyStates = 1 << 0 | 1 << 3;
        gm.sellSettings.sellRate = 0.5f;
    }

    /// <summary>The pause menu with its options, the end screens, and what opens them.</summary>
    static void Menus(Level level)
    {
        GameObject go = level.gui;
        GUIPlacer column = Placer(0.4f, 0.35f, 0.2f, 0.06f);
        GUIPlacer back = Placer(0.05f, -0.12f, 0.15f, 0.06f);
        Add<GUIMainMenu>(go, m => m.position = column);
        var pause = Add<GUIInGame>(go, p => p.position = column);
        pause.options = Add<GUIMenuOptions>(go, o =>
        {
            o.parent = pause;
            o.position = column;
            o.videoComponent = Add<GUIMenuOptionsVideo>(go, v => { v.position = Placer(0.35f, 0.3f, 0.4f, 0.06f); v.positionReturn = back; v.parent = o; v.drawBackground = true; });
            o.audioComponent = Add<GUIMenuOptionsAudio>(go, a => { a.position = Placer(0.35f, 0.3f, 0.4f, 0.06f); a.positionReturn = back; a.parent = o; a.drawBackground = true; });
        });
        level.pause = pause;
        level.defeat = Add<GUIInGameDefeat>(go, d => { d.position = Placer(0.3f, 0.7f, 0.2f, 0.06f, false); d.defeatPosition = Placer(0.3f, 0.2f, 0.4f, 0.4f); });
        level.victory = Add<GUIInGameVictory>(go, v => { v.position = Placer(0.3f, 0.7f, 0.2f, 0.06f, false); v.victoryPosition = Placer(0.3f, 0.2f, 0.4f, 0.4f); v.nextLevel = "MainMenu"; });
        Add<MenuCommand>(level.shortcuts, c => { c.type = EventType.KeyUp; c.keycode = KeyCode.Escape; c.menu = pause; });

        // The keys of the order panel's buttons, on their corners while the panel shows, and of the heroes by their portraits.
        var hints = new List<GUIShortcutsOnScreen.GUIShortcut>();
        GUIComponent panel = go.GetComponent<GUISelectionCommands>();
        System.Type[] orders = { typeof(MoveCommand), typeof(AttackCommand), typeof(PatrolCommand), typeof(StopCommand), typeof(HoldCommand) };
        // Four buttons on a row; Hold on its own row under Stop.
        for (int i = 0; i < orders.Length; i++)
            if (panel != null && level.shortcuts.GetComponent(orders[i]) != null)
                hints.Add(new GUIShortcutsOnScreen.GUIShortcut { command = (ShortcutCommand)level.shortcuts.GetComponent(orders[i]), position = new Vector2((768f + System.Math.Min(i, 3) * 55.2f) / 1024f, 0.83f + i / 4 * 50f / 768f), require = panel });
        Add<GUIShortcutsOnScreen>(go, h => { h.enabled = true; h.shortcuts = hints.ToArray(); });
        var heroKeys = new List<GUISelectionHeroes.GUIShortcut>();
        FocusHeroCommand[] focus = level.shortcuts.GetComponents<FocusHeroCommand>();
        for (int i = 0; i < focus.Length; i++)
            heroKeys.Add(new GUISelectionHeroes.GUIShortcut { command = focus[i], position = new Vector2(0.07f, (61.4f + i * 81.4f) / 768f) });
        Add<GUISelectionHeroes>(go, h => { h.enabled = true; h.shortcuts = heroKeys.ToArray(); });

        GameObject rules = Obj("WinLoose");
        Add<WinLooseManager>(rules, w => { w.defeatComponent = level.defeat; w.BuildingsToProtect = new[] { level.hq.gameObject }; w.pointQuantifierIndexToCheck = 0; });
        Add<WinHook>(rules, w => { w.victoryComponent = level.victory; w.spawnCount = 3; w.delay = 2f; });
        level.objects.Add(rules);
    }
}
