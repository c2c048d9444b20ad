/*
 * Drives the tutorial scene end to end through the Play helper: each test starts the scene, runs
 * frames, clicks drawn controls or the screen points of world objects, and then checks the
 * instruction label, the camera and panel components, the save, the money and the hero's skills.
 * GUI.drawn holds what the last frame drew, so a frame or command must run before it is read.
 * Until polls the instruction text so waits of unknown length still pass. FirstLesson holds the
 * shared opening steps, and the last test builds on it.
 */
using System.Globalization;
using System.Linq;
using UnityEngine;
using WelreNo;
using Xunit;

// The tutorial scene: each step of TutorialScript reached by doing what it asks, up to the first level.
public class TutorialTests
{
    static GameManager Gm { get { return GameManager.Instance; } }
    static Unit Hero { get { return Gm.heroes[0]; } }

    /// <summary>
    /// WorldToScreenPoint measures y from the bottom, but clicks count from the top, so y is
    /// flipped and both values are rounded to whole pixels; with a height of 600 and s.y of 200 the
    /// click goes to row 400.
    /// </summary>
    static string At(Vector3 world)
    {
        Vector3 s = Camera.main.WorldToScreenPoint(world);
        return string.Format(CultureInfo.InvariantCulture, "{0:0} {1:0}", s.x, UnityEngine.Screen.height - s.y);
    }

    static string Centre(string texture)
    {
        // First throws when no control with that texture was drawn in the last frame, unlike
        // Play.At, which asserts with a message.
        GUIDraw d = GUI.drawn.First(x => x.texture == texture);
        return string.Format(CultureInfo.InvariantCulture, "{0} {1}", d.rect.x + d.rect.width / 2, d.rect.y + d.rect.height / 2);
    }

    /// <summary>The instruction the tutorial shows now ("-" while the camera flies or a wait runs).</summary>
    static string Text()
    {
        // The instruction is picked out by where it is drawn, at x 0 and y 80 or 120; the last
        // such label of the frame is the one taken.
        GUIDraw d = GUI.drawn.LastOrDefault(x => x.kind == "Label" && x.rect.x == 0f && (x.rect.y == 80f || x.rect.y == 120f));
        return d == null ? "-" : d.text;
    }

    /// <summary>Runs frames until the instruction starts with the text (at most 60 seconds of play).</summary>
    static void Until(string text)
    {
        // 300 rounds of 10 frames at 0.02 s a frame make the 60 seconds; if the text never comes,
        // the assert reports the last one seen.
        for (int i = 0; i < 300 && !Text().StartsWith(text); i++) Play.Do("frames 10");
        Assert.StartsWith(text, Text());
    }

    /// <summary>
    /// Zones are found by GameObject name among all live BuildingsSystem objects; First throws if
    /// the name is absent.
    /// </summary>
    static BuildingsSystem Zone(string name) { return Object.FindObjectsOfType(typeof(BuildingsSystem)).Cast<BuildingsSystem>().First(z => z.name == name); }

    static void Build(BuildingsSystem zone)
    {
        // For every turret slot of every child building, it picks the machine-gun shop button,
        // points at the slot, clicks it and runs one frame before the next slot.
        foreach (Transform building in zone.transform)
            foreach (GameObject slot in building.GetComponent<BuildingSystem>().m_pTuretPosition)
                Play.Do("click " + Centre("GUI/BoutiqueMitrailleuse"), "mouse " + At(slot.transform.position), "click " + At(slot.transform.position), "frames 1");
    }

    /// <summary>The first lesson: the hero selected, then the held enemy killed.</summary>
    static void FirstLesson()
    {
        // The two Suite clicks pass the opening pages; the hero is then selected and the enemy
        // drone is right-clicked, and the test waits for the turret lesson.
        Play.Start("Tutorial");
        Play.Do("frames 2");
        Play.Click("Suite");
        Play.Click("Suite");
        Until("Sélectionnez votre héros");
        Play.Do("click " + At(Hero.transform.position));
        // The enemy is the first unit outside the player's team whose name begins with Drone.
        Unit enemy = Gm.units.First(u => u.team != Gm.playerTeam && u.name.StartsWith("Drone"));
        Play.Do("click " + At(enemy.transform.position) + " right");
        Until("Passons maintenant à la pose des tourelles");
    }

    [Fact]
    public void TheTutorialStartsWithTheSaveResetTheHeroAndCameraHeldThePanelsOffAndTheWelcome()
    {
        PlayerPrefs.SetString("save", "1&");
        Play.Start("Tutorial");
        Play.Do("frames 2");
        Assert.Equal("", PlayerPrefs.GetString("save"));
        Assert.False(Camera.main.GetComponent<CameraMover>().enabled);
        Assert.False(GUIManager.Instance.GetComponent<GUIToggleScripts>().enabled);
        Assert.False(GUIManager.Instance.GetComponent<GUITurretsShop>().enabled);
        Assert.StartsWith("Bienvenu dans D.R.O.N.E.", Text());
        // The flashing frame is drawn at first and gone 20 frames later.
        Assert.Contains("Texture       <GUI/highlight> at 120,320 size 70x30", Play.Screen());
        Play.Do("frames 20");
        Assert.DoesNotContain("<GUI/highlight>", Play.Screen());
        Play.Click("Suite");
        Assert.StartsWith("Tout d’abord", Text());
    }

    [Fact]
    public void TheCameraFliesToTheEnemyWhichWaitsUntilTheHeroIsSelectedThenMustBeKilled()
    {
        Play.Start("Tutorial");
        Play.Do("frames 2");
        Play.Click("Suite");
        Play.Click("Suite");
        // For these 30 frames the camera flies, so no instruction is shown and the player cannot
        // move the camera.
        Play.Do("frames 30");
        Assert.Equal("-", Text());
        Assert.False(Camera.main.GetComponent<CameraMover>().enabled);
        Until("Sélectionnez votre héros");
        Unit enemy = Gm.units.Single(u => u.team != Gm.playerTeam && u.name.StartsWith("Drone"));
        // The drone is held still with speed 0 until the hero is selected; afterwards its speed is
        // 2.
        Assert.Equal(0f, enemy.GetComponent<NavMeshAgent>().speed);
        Play.Do("click " + At(Hero.transform.position), "frames 1");
        Assert.StartsWith("Cliquez (clic droit) sur l’ennemi", Text());
        Assert.True(Camera.main.GetComponent<CameraMover>().enabled);
        Assert.Equal(2f, enemy.GetComponent<NavMeshAgent>().speed);
        Play.Do("click " + At(enemy.transform.position) + " right");
        Until("Passons maintenant à la pose des tourelles");
        // Unity's bool conversion of an object is false once it is destroyed, so this checks that
        // the enemy died.
        Assert.False(enemy);
    }

    [Fact]
    public void TurretsWavesCaptureUpgradeAndTalentsLeadToTheFirstLevel()
    {
        FirstLesson();
        Play.Click("Suite");
        Until("Ouvrez le Menu Tourelles");
        // The flashing frame is on the shop's toggle.
        GUIDraw frame = GUI.drawn.First(d => d.texture == "GUI/highlight");
        // The frame must cover the centre of the shop toggle.
        Assert.True(frame.rect.Contains(GUI.drawn.First(d => d.texture == "GUI/GUITurretsShop").rect.center));
        Play.Do("click " + Centre("GUI/GUITurretsShop"), "frames 20");
        Assert.StartsWith("Construisez une tourelle", Text());
        Build(Zone("Zone avant-poste"));
        Assert.StartsWith("Appliquons", Text());

        Play.Click("Suite");
        Until("Les ennemis peuvent arriver");
        Play.Click("Suite");
        Until("Capturez le bâtiment");
        BuildingsSystem bastion = Zone("Zone bastion");
        // The hero is selected, then the bastion's first building is right-clicked to capture it.
        Play.Do("click " + At(Hero.transform.position), "click " + At(bastion.buildings[0].transform.position) + " right");
        Until("Construisez des tourelles sur les nouveaux");
        Assert.True(bastion.captured);
        Build(bastion);
        Until("Il est possible d’augmenter");

        // The first resource of the first resource manager is read before the upgrade so that its
        // drop can be checked.
        float money = Gm.resourceManagers[0].resources[0];
        // The click lands half a unit along z from the first turret to select it.
        Play.Do("click " + At(Gm.units.First(u => u.name.StartsWith("Mitrailleuse")).transform.position + new Vector3(0f, 0f, 0.5f)));
        GUIDraw upgrade = GUI.drawn.First(d => d.texture == "GUI/upgradeDegats");
        // The click lands 32 pixels inside the upgrade icon's top-left corner.
        Play.Do(string.Format(CultureInfo.InvariantCulture, "click {0} {1}", upgrade.rect.x + 32, upgrade.rect.y + 32), "frames 2");
        Assert.True(Gm.resourceManagers[0].resources[0] < money);
        Assert.StartsWith("Passons aux capacités", Text());

        // The hero has no power until one is picked in the talent tree.
        Play.Click("Suite");
        frame = GUI.drawn.First(d => d.texture == "GUI/highlight");
        // The portrait's texture is named after the hero; the talent button has one of two
        // textures, so whichever of the two was drawn is clicked.
        Play.Do("click " + Centre("GUI/" + Hero.name), "click " + Centre(GUI.drawn.Any(d => d.texture == "GUI/talentsNouveau") ? "GUI/talentsNouveau" : "GUI/talentsGris"), "frames 2");
        Assert.True(frame.rect.Contains(GUI.drawn.First(d => d.texture == "GUI/talentsNouveau" || d.texture == "GUI/talentsGris").rect.center));
        Until("Choisissez un pouvoir");
        Assert.DoesNotContain(Hero.skills.slots, s => s.skill != null);
        Play.Do("frames 60", "click " + Centre("ScriptEngine/SkillModels/Charge_lvl1/Charge_lvl1"), "frames 2");
        Until("Clic gauche sur le pouvoir");
        Assert.Contains(Hero.skills.slots, s => s.skill != null);
        Play.Click("Suite");
        Until("Voilà, vous connaissez maintenant les bases");
        // Moving to the first level prints the scene change, so the output of the last click must
        // name Level1.
        Assert.Contains("[scene Level1]", Play.Click("Suite"));
        // No exception was recorded in any frame of the whole run.
        Assert.Empty(Engine.exceptions);
    }
}
