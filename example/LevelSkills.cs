using System.Collections.Generic;
using UnityEngine;
using WelreNo;
using WelreNo.Conditions.SkillSuccessor;
using WelreNo.ScriptEngine;

public static partial class Scenes
{
    const int BaseTurretLayer = 12;
    // The characteristics of the rule set: level, experience, skill points, reward.
    const int LevelIndex = 0, ExperienceIndex = 1, SkillPointsIndex = 2, RewardIndex = 3;

    /// <summary>The heroes' skill slots and talent trees, levelling, the headquarters' skills, the skill panels and keys.</summary>
    static partial void Skills(Level level)
    {
        GameManager gm = level.gm;
        SkillResources();
        // The skill models load their previews, effects and prefabs by path when they wake; they woke with the
        // GameManager, before the resources above were in place, so they load them again as a reset does.
        foreach (SkillModel model in gm.skillModels)
            Engine.Call(model, "Reset");

        // The layer of the turret positions the mini turret is put on (project settings).
        LayerMask.SetLayerName(BaseTurretLayer, "BaseTurret");
        gm.graphics.skillPlaceHolder = Tex("skillPlaceHolder");
        gm.graphics.frameChoosen = Tex("frameChoosen");
        gm.graphics.frameNotChoosen = Tex("frameNotChoosen");
        gm.graphics.frameNotYetChoosen = Tex("frameNotYetChoosen");
        GameObject sounds = Obj("SonsCompetences", gm.gameObject);
        gm.audioSources.selectSkill = Sound(sounds, "selectSkill");
        gm.audioSources.earthquakeReady = Sound(sounds, "earthquakeReady");
        gm.audioSources.missileReady = Sound(sounds, "missileReady");

        // The two heroes' talent trees: slot 0 is given at start, the other slots are chosen with skill points.
        var trees = new List<SkillSlot[]>
        {
            new[]
            {
                Slot(true, Node("Charge_lvl1").Then(Node("Bladestorm_lvl1", 2))),
                Slot(false, Node("Sprint_lvl1", 1), Node("Speed_Up_lvl1", 1), Node("Avatar_lvl1", 2)),
                Slot(false, Node("Explosive_Grenades_lvl1", 1), Node("Astonishing_Grenade_lvl1", 1), Node("Sticky_Bomb_lvl1", 1)),
                Slot(false, Node("Superior_Shielding_lvl1", 1), Node("Great_Health_lvl1", 1), Node("Supa_Shield_lvl1", 1), Node("Air_Strike_lvl1", 2)),
            },
            new[]
            {
                Slot(true, Node("Turret_lvl1")),
                Slot(false, Node("Blast_Trap_lvl1", 1), Node("Poison_Trap_lvl1", 1), Node("Claymore_lvl1", 1)),
                Slot(false, Node("EMP_lvl1", 1), Node("Energy_Blast_lvl1", 1), Node("Penetrating_Shot_lvl1", 1)),
                Slot(false, Node("Black_Hole_lvl1", 2), Node("Smoke_Bomb_lvl1", 1), Node("Invisibility_lvl1", 1), Node("Death_Coil_lvl1", 1), Node("Wolverine_Syndrom_lvl1", 1)),
            },
        };
        GameObject levelUp = Engine.NewPrefab("NiveauSuperieur");
        // The sign stands upright and turns to face the camera.
        Add<BillboardAxis>(levelUp);
        for (int i = 0; i < level.heroes.Count && i < trees.Count; i++)
        {
            GameObject hero = level.heroes[i].gameObject;
            SkillSlot[] slots = trees[i];
            Add<Skills>(hero, s => s.slots.AddRange(slots));
            Add<Leveling>(hero, l =>
            {
                l.audioOnUp = new AudioClipModel { clip = (AudioClip)Resources.Load("Sounds/levelUp", typeof(AudioClip)), model = 0 };
                l.animationOnUp = levelUp;
                l.timeBeforeDestroy = 2f;
                l.fromRect = new Rect(0.35f, -0.15f, 0.3f, 0.12f);
                l.toRect = new Rect(0.35f, 0.2f, 0.3f, 0.12f);
                l.timeLerp = 1.5f;
                l.level = LevelIndex;
                l.experience = ExperienceIndex;
                l.skillPoints = SkillPointsIndex;
                l.experienceReward = RewardIndex;
                l.damage = 2f;
                l.range = 0.5f;
                l.moveSpeed = 0.5f;
                l.hpIndex = 0;
                l.hp = 20f;
                l.shieldIndex = 1;
                l.shield = 10f;
            });
        }

        // Experience at the end of the waves: each hero gains a level on its waves.
        GameObject rewards = Obj("ExperienceParVague");
        Add<LevelUp>(rewards, l =>
        {
            l.experience = ExperienceIndex;
            var stages = new List<LevelUp.LevelStage>();
            for (int i = 0; i < level.heroes.Count; i++)
                stages.Add(new LevelUp.LevelStage { hero = level.heroes[i].gameObject, waveNumber = new List<int> { 1 + i, 3 } });
            l.levelUp = stages.ToArray();
        });
        level.objects.Add(rewards);

        // The headquarters' orbital weapons, ready at start.
        Add<Skills>(level.hq.gameObject, s => s.slots.AddRange(new[] { Slot(true, Node("Earthquake_lvl1")), Slot(true, Node("Missile_Launcher_lvl1")) }));

        GameObject go = level.gui;
        GUIUnitSkills bar = Add<GUIUnitSkills>(go, b =>
        {
            b.enabled = true;
            b.position = Placer(0.52f, -0.2f, 0.045f, 0.06f, false, 4f);
            b.endCDHighlightColor = Color.white;
        });
        Add<GUIHQSkills>(go, h =>
        {
            h.enabled = true;
            h.position = Placer(0.88f, 0.15f, 0.045f, 0.06f, false, 4f);
            h.tooltipPosition = new Vector2(-160f, 0f);
            h.endCDHighlightColor = Color.white;
        });
        Add<GUITalentTree>(go, t =>
        {
            t.enabled = true;
            t.skillsComponent = bar;
            t.position = Placer(0.72f, 0.25f, 0.045f, 0.06f, true, 10f);
            t.multiSuccessorsXOffset = 0.05f;
            t.disableColor = Color.gray;
            t.timeLerp = 0.5f;
        });
        // The skills offered above the skill bar (roots, then successors); before the GUIManager, so its click is not a selection.
        Add<GUIUnitSkillsUpgrade>(go, u =>
        {
            u.position = Placer(0.52f, -0.3f, 0.03f, 0.04f, false, 15.5f);
            u.multiSuccessorsYOffset = -35f;
        });

        KeyCode[] keys = { KeyCode.Alpha1, KeyCode.Alpha2, KeyCode.Alpha3, KeyCode.Alpha4 };
        for (int i = 0; i < keys.Length; i++)
        {
            int slot = i;
            Add<FocusSkillCommand>(level.shortcuts, c => { c.type = EventType.KeyDown; c.keycode = keys[slot]; c.skillIndex = slot; });
        }
        for (int i = 0; i < 2; i++)
        {
            int slot = i;
            Add<FocusHQSkillCommand>(level.shortcuts, c => { c.type = EventType.KeyDown; c.keycode = slot == 0 ? KeyCode.F5 : KeyCode.F6; c.function = true; c.skillIndex = slot; c.headQuarterSkills = level.hq.GetComponent<Skills>(); });
        }
    }

    /// <summary>A slot of the talent tree with its root skills; one given at start when asked.</summary>
    static SkillSlot Slot(bool atStart, params SkillSuccessor[] roots)
    {
        var slot = new SkillSlot { instantiateAtStart = atStart };
        slot.rootSkills.AddRange(roots);
        return slot;
    }

    /// <summary>A skill of the tree: from level 2 on when asked, and for one skill point.</summary>
    static SkillSuccessor Node(string skill, int minLevel = 0)
    {
        var node = new SkillSuccessor { skillTypeName = skill };
        node.requirements.conditions = new List<SkillSuccessorCondition>();
        if (minLevel > 1)
            node.requirements.conditions.Add(Condition(new CharacteristicThreshold { characteristicIndex = LevelIndex, threshold = minLevel }));
        if (minLevel > 0)
            node.requirements.conditions.Add(Condition(new ConsummablePoint { characteristicIndex = SkillPointsIndex }));
        return node;
    }

    static SkillSuccessor Then(this SkillSuccessor node, params SkillSuccessor[] next)
    {
        node.skills.AddRange(next);
        return node;
    }

    // The inspector keeps a condition as its type name and its bytes.
    static SkillSuccessorCondition Condition(SkillSuccessorCondition c)
    {
        c.data = c.Serialize();
        return c;
    }

    /// <summary>A prefab of the Resources folder that shows itself with a renderer and the script T.</summary>
    static void Shown<T>(string path) where T : Component
    {
        GameObject prefab = Engine.NewPrefab(path.Substring(path.LastIndexOf('/') + 1));
        Add<Renderer>(prefab);
        Add<T>(prefab);
        Resources.Register(path, prefab);
    }

    /// <summary>The skills' prefabs of the Resources folder: previews, range circle, traps and the mini turret.</summary>
    static void SkillResources()
    {
        Shown<AOEPreview>("ScriptEngine/Previews/AOEPreview");
        Shown<DotPreview>("ScriptEngine/Previews/DotPreview");
        Shown<LinearPreview>("ScriptEngine/Previews/LinearPreview");
        Shown<TurretPreview>("ScriptEngine/Previews/TurretPreview");
        Shown<CircleRangeFeedback>("ScriptEngine/RangeFeedback/CircleRangeFeedback");

        Resources.Register("ScriptEngine/SkillModels/Blast_Trap_lvl1/Blast_Trap", Trap("Blast_Trap", 3f, 500f, 0f, 0.01f));
        Resources.Register("ScriptEngine/SkillModels/Poison_Trap_lvl1/Poison_Trap", Trap("Poison_Trap", 3f, 200f, 1f, 15f));
        Resources.Register("ScriptEngine/SkillModels/Claymore_lvl1/grenade", Trap("grenade", 2f, 300f, 0f, 0.01f));

        // The smoke bomb's cloud, as the level's smoke: who stands in it is invisible.
        GameObject cloud = Engine.NewPrefab("SmokeBomb");
        Add<SphereCollider>(cloud, c => c.isTrigger = true);
        Add<AOEChangeStates>(cloud, z => { z.states = Invisible; z.radius = 16f; });
        Resources.Register("ScriptEngine/SkillModels/Smoke_Bomb_lvl1/SmokeBomb", cloud);

        // The engineer's mini turret shoots what comes in range for the time it stays.
        GameObject shot = Engine.NewPrefab("BalleMiniTourelle");
        Add<DirectMoveToTarget>(shot, m => m.speed = 30f);
        Add<BasicAttack>(shot);
        GameObject mini = Engine.NewPrefab("MiniTurret");
        mini.layer = UnitLayer;
        Add<Renderer>(mini);
        Add<SphereCollider>(mini);
        Add<Unit>(mini, u => u.icon = Tex("MiniTurret"));
        Add<Rigidbody>(mini, r => r.isKinematic = true);   // kinematic: a blast does not push it
        Add<NoMoveHandler>(mini);
        AudioSource sound = Add<AudioSource>(mini, a => a.clip = (AudioClip)Resources.Load("Sounds/MiniTurretTir", typeof(AudioClip)));
        Weapon<IndirectAttackHandler>(mini, "Mini tourelle", 8f, 12f, 0.5f, shot, sound);
        Add<NormalDefendHandler>(mini, d =>
        {
            d.displayName = "Mini tourelle";
            d.tags = Mechanic;
            d.pointsQuantifiers = new List<PointsQuantifier> { new PointsQuantifier(0, 100f, 100f, 0f, true, true) };
        });
        Add<AttackStateMachine>(mini);
        Resources.Register("ScriptEngine/SkillModels/Turret_lvl1/MiniTurret", mini);
    }

    /// <summary>A trap: an enemy that steps in sets it off, and the enemies around take damage over time.</summary>
    static GameObject Trap(string name, float radius, float damage, float interval, float duration)
    {
        GameObject prefab = Engine.NewPrefab(name);
        Add<Renderer>(prefab);
        Add<SphereCollider>(prefab, c => c.isTrigger = true);
        AttackTracker tracker = Add<AttackTracker>(prefab);
        Add<DestroyOnTrigger>(prefab, d => d.radius = radius);
        GameObject fx = Engine.NewPrefab("FX_" + name);
        DamageOverTimeStatus hurt = Add<DamageOverTimeStatus>(prefab, s => { s.tracker = tracker; s.damage = damage; s.interval = interval; s.durationRemaining = duration; s.fx = fx; });
        Add<AOEStatusOnDestroy>(prefab, a => { a.AOE = radius * 1.5f; a.status = new Status[] { hurt }; });
        return prefab;
    }
}
