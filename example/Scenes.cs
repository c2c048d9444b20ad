using System;
using System.Collections.Generic;
using UnityEngine;
using WelreNo;

/// <summary>
/// The scenes as a level designer set them up in the editor: the GameObjects, their components and the values
/// set in the inspector, nothing more. Art and sounds are blank placeholders from Resources.
/// </summary>
public static partial class Scenes
{
    public static readonly List<string> build = new List<string> { "Splash", "MainMenu", "Level1" };

    /// <summary>A fresh start of the program on the scene of that name.</summary>
    public static void Start(string scene)
    {
        Engine.Clear();
        Engine.buildScenes = build;
        Engine.SceneLoader = Build;
        Engine.LoadLevel(scene);
    }

    static void Build(string scene)
    {
        switch (scene)
        {
            case "Splash": Splash(); break;
            case "MainMenu": MainMenu(); break;
            case "Level1": Level1(); break;
            default: throw new ArgumentException("no scene " + scene);
        }
    }

    // The editor's part: an object is built inactive; a component added to it runs Reset() as in the editor,
    // then gets the designer's values; the object is activated when it is complete.
    static GameObject Obj(string name, GameObject parent = null, float x = 0f, float y = 0f, float z = 0f)
    {
        var go = new GameObject(name);
        if (parent == null) go.SetActive(false);
        else go.transform.parent = parent.transform;
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    static T Add<T>(GameObject go, Action<T> set = null) where T : Component
    {
        T c = go.AddComponent<T>();
        Engine.Call(c, "Reset");
        if (set != null) set(c);
        return c;
    }

    static void Activate(params GameObject[] objects)
    {
        Engine.Activate(objects);
    }

    static Texture2D Tex(string name) { return (Texture2D)Resources.Load("GUI/" + name, typeof(Texture2D)); }

    static AudioSource Sound(GameObject parent, string clip)
    {
        return Add<AudioSource>(Obj(clip, parent), a => a.clip = (AudioClip)Resources.Load("Sounds/" + clip, typeof(AudioClip)));
    }

    static GUIPlacer Placer(float x, float y, float width, float height, bool vertical = true, float spacing = 10f)
    {
        var p = new GUIPlacer("");
        p.x = new GUIPlacer.Coord { placement = GUIPlacer.Coord.PLACEMENT.Relative, value = x };
        p.y = new GUIPlacer.Coord { placement = GUIPlacer.Coord.PLACEMENT.Relative, value = y };
        p.width = width;
        p.height = height;
        p.direction = vertical ? GUIPlacer.DIRECTION.Vertical : GUIPlacer.DIRECTION.Horizontal;
        p.spacing = spacing;
        return p;
    }

    static GUISkin Skin()
    {
        var skin = ScriptableObject.CreateInstance<GUISkin>();
        skin.name = "Skin";
        var styles = new List<GUIStyle>();
        foreach (string s in new[] { "H1", "TitleEncyclopedia", "TextEncyclopedia", "PaddedText", "Shortcut", "Stats", "ArialText", "ImageButton" })
            styles.Add(new GUIStyle { name = s });
        skin.customStyles = styles.ToArray();
        return skin;
    }

    /// <summary>The game manager of every scene: the rule set and the shared art, sounds and skin.</summary>
    static GameManager Manager(Action<GameManager> set = null)
    {
        GameObject go = Obj("GameManager");
        GameManager gm = Add<GameManager>(go, m =>
        {
            m.skin = Skin();
            m.graphics.backgroundButton = Tex("backgroundButton");
            m.graphics.backgroundHoverButton = Tex("backgroundHoverButton");
            m.graphics.backgroundOpaquePopup = Tex("backgroundOpaquePopup");
            m.graphics.backgroundPopup = Tex("backgroundPopup");
            m.graphics.victoryImage = Tex("victoryImage");
            m.graphics.defeatImage = Tex("defeatImage");
            m.graphics.attackDamageIcon = Tex("attackDamageIcon");
            m.graphics.attackSpeedIcon = Tex("attackSpeedIcon");
            m.graphics.attackRangeIcon = Tex("attackRangeIcon");
            m.audioSources.clickMenu = Sound(go, "clickMenu");
            m.audioSources.hoverMenu = Sound(go, "hoverMenu");
        });
        if (set != null) set(gm);
        Activate(go);
        return gm;
    }

    /// <summary>The studio splash: the logo fades in and out, the lamps light up one by one, then the main menu.</summary>
    static void Splash()
    {
        Manager();
        GameObject go = Obj("Splash");
        var lamps = new GameObject[4];
        for (int i = 0; i < lamps.Length; i++)
        {
            lamps[i] = Obj("LightLogoDrone" + i, go, i * 2f, 0f, 0f);
            Add<Light>(lamps[i], l => l.intensity = 0f);
            Add<flickeringLight>(lamps[i], f => f.enabled = false);
            lamps[i].SetActive(false);
        }
        Add<fade>(go, f =>
        {
            f.LogoJalvarel = Tex("LogoJalvarel");
            f.fadeSpeed = 1f;
            f.LightLogoDrone = lamps;
            f.timeFlasingLogoDrone = 0.5f;
            f.flashOrder = new[] { 2, 0, 3, 1 };
            f.timered = 0.05f;
            f.fadeoutDroneSpeed = 0.2f;
            f.JalvarelSound = Sound(go, "JalvarelSound");
        });
        Activate(go);
    }

    /// <summary>The main menu and all its screens.</summary>
    static void MainMenu()
    {
        GameManager gm = Manager();

        // The wheel of the animated background, shown by the intro hand-off.
        GameObject wheel = Obj("Wheel");
        RotatableGUIItem point1 = Add<RotatableGUIItem>(Obj("RotatingPoint1", wheel, 200f, 600f), r => { r.texture = Tex("wheel1"); r.size = new Vector2(0.2f, 0.2f); });
        RotatableGUIItem point2 = Add<RotatableGUIItem>(Obj("RotatingPoint2", wheel, 850f, 150f), r => { r.texture = Tex("wheel2"); r.size = new Vector2(0.15f, 0.15f); });

        GameObject go = Obj("GUIManager");
        GUIPlacer back = Placer(0.05f, -0.12f, 0.15f, 0.06f);
        GUIPlacer screen = Placer(0.35f, 0.3f, 0.3f, 0.06f);
        GUIPlacer grid = Placer(0.35f, 0.25f, 0.12f, 0.2f, false);
        GUIPlacer title = Placer(0.35f, 0.12f, 0.4f, 0.08f);

        var background = Add<GUIMenuBackground>(go, b =>
        {
            b.rotatePoint1.rotatingPoint = point1;
            b.rotatePoint1.acceleratorFactor = 1f;
            b.rotatePoint2.rotatingPoint = point2;
            b.rotatePoint2.acceleratorFactor = 1f;
            b.separator = Tex("separator");
            b.horizontalBar = Tex("horizontalBar");
            b.grill = Tex("grill");
            b.positionGrill.width = b.positionGrill.height = 1f;
            b.bottom = Tex("bottom");
            b.positionBottom = Placer(0f, -0.1f, 1f, 0.1f);
            b.title = Tex("title");
            b.positionTitle = Placer(0.05f, 0.05f, 0.3f, 0.15f);
            b.easterEggSource = Sound(go, "easterEgg");
        });
        var main = Add<GUIMainMenu>(go, m =>
        {
            m.position = Placer(0.05f, 0.3f, 0.2f, 0.06f);
            m.offsetHoverButton = new Vector2(-10f, 0f);
        });
        var loader = Add<GUILoadLevel>(go, l =>
        {
            l.levelPosition = title;
            l.startButtonPosition = Placer(0.4f, -0.15f, 0.2f, 0.08f);
            l.contentPosition = Placer(0.2f, 0.25f, 0.6f, 0.5f);
            l.levels = new[]
            {
                new GUILoadLevel.Level { artwork = Tex("level1"), buildSceneIndex = 2, level = 0, nameLevel = "Premier contact",
                    briefing = "Défendez le QG contre les vagues ennemies.", enable = true, visible = true },
                new GUILoadLevel.Level { artwork = Tex("level2"), buildSceneIndex = 3, level = 1, nameLevel = "Contre-attaque",
                    briefing = "Bientôt.", enable = false, visible = true },
            };
            l.startSource = Sound(go, "start");
        });
        var play = Add<GUIMenuJouer>(go, j => { j.position = screen; j.loadLevelComponent = loader; j.slotsSave = 3; });
        var levels = Add<GUIMenuSelectionNiveau>(go, s => { s.position = screen; s.loadLevelComponent = loader; });
        var options = Add<GUIMenuOptions>(go, o => o.position = screen);
        Add<GUIMenuOptionsVideo>(go, v => { v.position = Placer(0.35f, 0.3f, 0.4f, 0.06f); v.positionReturn = back; v.parent = options; v.drawBackground = true; options.videoComponent = v; });
        Add<GUIMenuOptionsAudio>(go, a => { a.position = Placer(0.35f, 0.3f, 0.4f, 0.06f); a.positionReturn = back; a.parent = options; a.drawBackground = true; options.audioComponent = a; });
        var encyclopedia = Add<GUIMenuEncyclopedie>(go, e => e.position = screen);
        Add<GUIMenuEncyclopediePersonnages>(go, p =>
        {
            p.position = grid; p.positionReturn = back; p.parent = encyclopedia;
            p.heroes = new[] { Hero("Miroslav Vasiliev", "Charge_lvl1", "Sprint_lvl1"), Hero("Ingénieur", "Turret_lvl1", "Claymore_lvl1") };
            encyclopedia.encyclopediePersonnages = p;
            p.heroDetails = Add<GUIMenuEncyclopediePersonnagesDetails>(go, d => { d.position = Placer(0.05f, 0.3f, 0.9f, 0.6f); d.positionReturn = back; d.nameHero = title; d.parent = p; });
        });
        Add<GUIMenuEncyclopedieTourelles>(go, t =>
        {
            t.position = grid; t.positionReturn = back; t.parent = encyclopedia; t.pitch = 4;
            t.turrets = new[] { new GUIMenuEncyclopedieTourelles.Turret { name = "Tourelle", artwork = Tex("turret"), description = new TextAsset("Tire sur les ennemis à portée."), gameObject = TurretPrefab() } };
            encyclopedia.encyclopedieTourelles = t;
            t.turretDetails = Add<GUIMenuEncyclopedieTourellesDetails>(go, d => { d.position = Placer(0.05f, 0.3f, 0.9f, 0.6f); d.positionReturn = back; d.nameHero = title; d.parent = t; });
        });
        Add<GUIMenuEncyclopedieEnnemis>(go, e =>
        {
            e.position = grid; e.positionReturn = back; e.parent = encyclopedia; e.pitch = 4;
            e.ennemies = new[] { new GUIMenuEncyclopedieEnnemis.Ennemy { name = "Drone", artwork = Tex("drone"), description = new TextAsset("Rapide et fragile.") } };
            encyclopedia.encyclopedieEnnemis = e;
            e.ennemyDetails = Add<GUIMenuEncyclopedieEnnemisDetails>(go, d => { d.position = Placer(0.05f, 0.3f, 0.9f, 0.6f); d.positionReturn = back; d.nameHero = title; d.parent = e; });
        });
        var credits = Add<GUICredits>(go, c =>
        {
            c.position = grid; c.pitch = 3;
            c.students = new[] { new GUICredits.Student { name = "Programmation", artwork = Tex("student1") }, new GUICredits.Student { name = "Graphisme", artwork = Tex("student2") } };
        });
        var exit = Add<GUIExit>(go);
        main.menus = new[]
        {
            new GUIMainMenu.Menu { name = "Jouer", menu = play },
            new GUIMainMenu.Menu { name = "Niveaux", menu = levels },
            new GUIMainMenu.Menu { name = "Options", menu = options },
            new GUIMainMenu.Menu { name = "Encyclopédie", menu = encyclopedia },
            new GUIMainMenu.Menu { name = "Crédits", menu = credits },
            new GUIMainMenu.Menu { name = "Quitter", menu = exit },
        };
        Add<GUIManager>(go, m => m.skin = gm.skin);

        GameObject intro = Obj("LogoTransition");
        Add<LogoTransition>(intro, l => { l.components = new GUIComponent[] { main, background }; l.wheel = wheel; l.theme = Sound(wheel, "theme"); });
        Activate(go, intro);
    }

    /// <summary>A hero as the encyclopedia shows it: a prefab whose Skills list the skill slots.</summary>
    static GUIMenuEncyclopediePersonnages.Hero Hero(string name, params string[] skills)
    {
        GameObject prefab = Engine.NewPrefab(name);
        Add<Skills>(prefab, s =>
        {
            foreach (string skill in skills)
            {
                var slot = new SkillSlot();
                slot.rootSkills.Add(new SkillSuccessor { skillTypeName = skill });
                s.slots.Add(slot);
            }
        });
        return new GUIMenuEncyclopediePersonnages.Hero { name = name, artwork = Tex(name), description = new TextAsset(name + ", héros."), gameObject = prefab };
    }

    static GameObject TurretPrefab()
    {
        GameObject prefab = Engine.NewPrefab("Turret");
        Add<TuretNormalAttackHandler>(prefab, a => { a.damage.Set(12f); a.range.Set(15f); a.cooldown.Set(0.5f); });
        return prefab;
    }
}
