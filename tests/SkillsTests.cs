/*
 * Checks the heroes' skills in Level1 from the player's side. Ready restarts the level, selects a
 * hero by portrait, chooses a skill in the talent tree when needed, stops the heroes' and
 * headquarters' state machines and spawns a 5000-point enemy in front. The test then casts with
 * the slot key and a click, and reads health, states, speed and spawned objects. Because each
 * Ready starts a fresh level, one test can chain several casts. Damage is checked as a percentage
 * of the hero's first weapon through Weapon.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using WelreNo;
using Xunit;

// The skills of the level: the talent tree, the skill bar and keys, the headquarters' skills, casts and their effects.
public class SkillsTests
{
    static GameManager Gm { get { return GameManager.Instance; } }

    /// <summary>The centre of the n-th drawn texture of that name, for a click.</summary>
    static string Drawn(string texture, int n = 0)
    {
        // Skip(n) passes over earlier draws of the same texture; the click goes to the centre of
        // the rect.
        GUIDraw d = GUI.drawn.Where(x => x.texture == texture).Skip(n).FirstOrDefault();
        // Fails with the texture's name rather than a null reference when nothing matched.
        Assert.True(d != null, "no texture " + texture + " drawn");
        return string.Format(CultureInfo.InvariantCulture, "{0} {1}", d.rect.x + d.rect.width / 2, d.rect.y + d.rect.height / 2);
    }

    /// <summary>Where a point of the ground is on the screen, for a click.</summary>
    static string At(Vector3 world)
    {
        Vector3 s = Camera.main.WorldToScreenPoint(world);
        // Unlike At in the HUD tests, there is no rounding, so the click string may carry decimals
        // written with a dot.
        return string.Format(CultureInfo.InvariantCulture, "{0} {1}", s.x, UnityEngine.Screen.height - s.y);
    }

    /// <summary>The level with hero h selected by its portrait.</summary>
    static Unit Select(int h)
    {
        Play.Start("Level1");
        Play.Do("frames 2");
        // When the level has no AudioPool, one is built with a single model carrying an
        // AudioAgent.
        if (Object.FindObjectOfType<AudioPool>() == null)
        {
            var a = new GameObject("Audio"); a.SetActive(false);
            var m = new GameObject("m"); m.SetActive(false); m.AddComponent<AudioAgent>();
            // The pool's object is activated only after models is set; Unity runs Awake on
            // activation, so it sees the models.
            a.AddComponent<AudioPool>().models = new[] { m }; a.SetActive(true);
        }
        Unit hero = Gm.heroes[h];
        // The portrait texture name is "GUI/" plus the hero's name.
        Play.Do("click " + Drawn("GUI/" + hero.name));
        return hero;
    }

    /// <summary>Opens the talent tree and clicks the skill in it; returns the key of its slot.</summary>
    static string Choose(Unit hero, string skill)
    {
        // The tree is opened only when its background is not already drawn, by clicking whichever
        // toggle icon is shown; 60 frames then pass.
        if (!GUI.drawn.Any(d => d.texture == "GUI/backgroundSkills"))
            Play.Do("click " + Drawn(GUI.drawn.Any(d => d.texture == "GUI/talentsNouveau") ? "GUI/talentsNouveau" : "GUI/talentsGris"), "frames 60");
        List<SkillSlot> slots = hero.skills.slots;
        int n = 0;
        for (int s = 0; s < slots.Count; s++)
            for (int r = 0; r < slots[s].rootSkills.Count; r++, n++)
                if (slots[s].rootSkills[r].skillTypeName == skill)
                {
                    // Icons are counted across slots in order, one per root skill, so the n-th
                    // tree icon matches the n-th root skill; e.g. with two roots in slot 0 and one
                    // in slot 1, that third root is icon 2 and gets key Alpha2.
                    GUIDraw icon = TreeIcons()[n];
                    // The click lands 10 pixels inside the icon's top-left corner.
                    Play.Do(string.Format(CultureInfo.InvariantCulture, "click {0} {1}", icon.rect.x + 10, icon.rect.y + 10), "frames 2");
                    return "Alpha" + (s + 1);
                }
        Assert.Fail(skill + " is not in the tree");
        // Assert.Fail throws, so this return is never reached.
        return null;
    }

    static List<GUIDraw> TreeIcons()
    {
        // Tree icons are found only by place, right of x 730 and between y 150 and 600, and by a
        // texture path outside GUI/.
        return GUI.drawn.Where(d => d.kind == "Texture" && d.rect.x > 730 && d.rect.y > 150 && d.rect.y < 600 && !d.texture.StartsWith("GUI/")).ToList();
    }

    static Unit Enemy(Vector3 at, float health = 5000f, int prefab = 0)
    {
        var go = (GameObject)Object.Instantiate(Scenes.built.unitPrefabs[prefab], at, Quaternion.identity);
        Unit u = go.GetComponent<Unit>();
        // Health and the cast checks read the pool with index 0; maxValue is set through Set, and
        // the current value directly.
        PointsQuantifier life = u.defendHandler.pointsQuantifiers.First(q => q.index == 0);
        life.maxValue.Set(health);
        life.value = health;
        return u;
    }

    /// <summary>
    /// Throws if the unit has no pool with index 0.
    /// </summary>
    static float Health(Unit u) { return u.defendHandler.pointsQuantifiers.First(q => q.index == 0).value; }

    /// <summary>Hero h with the skill of its tree (after a level up when asked), the heroes standing still, an enemy in front.</summary>
    static string Ready(int h, string skill, out Unit hero, out Unit enemy, bool levelUp = false, float distance = 8f)
    {
        hero = Select(h);
        // PageDown is sent before choosing when levelUp is set.
        if (levelUp)
            Play.Do("key PageDown");
        // Charge_lvl1 and Turret_lvl1 are not chosen in the tree; the tests expect them on Alpha1.
        string key = skill == "Charge_lvl1" || skill == "Turret_lvl1" ? "Alpha1" : Choose(hero, skill);
        // Only the skill acts: the heroes and the headquarters do not shoot.
        foreach (Unit u in Gm.heroes.Append(Gm.headQuarter))
            u.GetComponent<WelreNo.FSM.StateMachine>().enabled = false;
        // The enemy stands distance units along +z from the hero, 8 by default.
        enemy = Enemy(hero.transform.position + new Vector3(0f, 0f, distance));
        Play.Do("frames 2");
        return key;
    }

    /// <summary>The objects of the scene made from the prefab at that path.</summary>
    static List<GameObject> Made(string path)
    {
        // Matches objects whose names start with path + "(Clone)"; Object.FindObjectsOfType skips
        // inactive objects.
        return Object.FindObjectsOfType(typeof(GameObject)).Cast<GameObject>().Where(g => g.name.StartsWith(path + "(Clone)")).ToList();
    }

    /// <summary>
    /// E.g. with the damage of 17 that the Avatar case expects for hero 0, 350 percent is 59.5.
    /// </summary>
    static float Weapon(Unit hero, float percent) { return (float)hero.attackHandlers[0].damage * percent / 100f; }

    [Fact]
    public void ThrowsAndShotsHitTheEnemyAimedAt()
    {
        Unit hero, enemy;
        string key = Ready(0, "Explosive_Grenades_lvl1", out hero, out enemy);
        Play.Do("key " + key, "click " + At(enemy.transform.position), "frames 100");
        // 350 percent after 100 frames.
        Assert.Equal(5000f - Weapon(hero, 350f), Health(enemy));

        key = Ready(0, "Astonishing_Grenade_lvl1", out hero, out enemy);
        Play.Do("key " + key, "click " + At(enemy.transform.position), "frames 100");
        // The enemy's states read 8 after the hit, and 0 after 300 more frames.
        Assert.Equal(8, enemy.states);
        Play.Do("frames 300");
        Assert.Equal(0, enemy.states);

        key = Ready(1, "Penetrating_Shot_lvl1", out hero, out enemy);
        // A second enemy stands 4 behind the first, and the shot is aimed 4 beyond it, so both are
        // on the line and each loses 300 percent.
        Unit behind = Enemy(enemy.transform.position + new Vector3(0f, 0f, 4f));
        Play.Do("key " + key, "click " + At(behind.transform.position + new Vector3(0f, 0f, 4f)), "frames 50");
        Assert.Equal(new[] { 5000f - Weapon(hero, 300f), 5000f - Weapon(hero, 300f) }, new[] { Health(enemy), Health(behind) });

        // The sticky bomb follows its target: a tick at once and every 2 s, the blast at 6 s.
        key = Ready(0, "Sticky_Bomb_lvl1", out hero, out enemy);
        Play.Do("key " + key, "click " + At(enemy.transform.position), "frames 2");
        Assert.Equal(5000f - Weapon(hero, 200f), Health(enemy));
        Play.Do("frames 300");
        // Three ticks of 200 and the 1000 blast add up to 1600 percent.
        Assert.Equal(5000f - Weapon(hero, 3 * 200f + 1000f), Health(enemy));

        // The death coil's orb flies to the unit aimed at: it hurts a living enemy, and a machine not at all.
        key = Ready(1, "Death_Coil_lvl1", out hero, out enemy);
        // Prefab 1 must lose a flat 100, whatever the weapon.
        Unit living = Enemy(enemy.transform.position + new Vector3(3f, 0f, 0f), 5000f, 1);
        Play.Do("key " + key, "click " + At(living.transform.position), "frames 200");
        Assert.Equal(5000f - 100f, Health(living));
        // After 300 frames the skill is cast again, at the first enemy, which must keep its 5000;
        // no orb may remain.
        Play.Do("frames 300", "key " + key, "click " + At(enemy.transform.position), "frames 200");
        Assert.Equal(5000f, Health(enemy));
        Assert.Empty(Made("ScriptEngine/Actions/HealDamageHeadSeeker/DeathCoilAnimation"));
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void AreaSkillsHurtTheEnemiesAround()
    {
        Unit hero, enemy;
        string key = Ready(0, "Air_Strike_lvl1", out hero, out enemy, true);
        Play.Do("key " + key, "click " + At(enemy.transform.position), "frames 300");
        // Only a bound is checked: more than 450 percent lost.
        Assert.True(Health(enemy) < 5000f - Weapon(hero, 450f));

        // The smoke bomb's cloud hides its caster until it clears.
        key = Ready(1, "Smoke_Bomb_lvl1", out hero, out enemy);
        Play.Do("key " + key, "frames 100");
        // Nine hits of 62.5 percent, 562.5 in all, by frame 100; the caster's states read 128
        // until 450 more frames have passed.
        Assert.Equal(5000f - 9 * Weapon(hero, 62.5f), Health(enemy));
        Assert.Equal(128, hero.states);
        Play.Do("frames 450");
        Assert.Equal(0, hero.states);

        // The energy blast hurts and pushes the enemies 6 further away.
        key = Ready(1, "Energy_Blast_lvl1", out hero, out enemy, false, 3f);
        // Cast with the enemy 3 away; one blast effect is made.
        Play.Do("key " + key, "frames 2");
        Assert.Single(Made("ScriptEngine/SkillModels/Energy_Blast_lvl1/FX_tech_energy_blast"));
        Play.Do("frames 48");
        Assert.Equal(5000f - Weapon(hero, 15f), Health(enemy));
        // After taking 15 percent, the enemy must end 8.5 to 9 units in front of the hero.
        Assert.InRange(enemy.transform.position.z - hero.transform.position.z, 8.5f, 9f);
        // The enemy it pushed, dead since, is not halted again by the next cast; the other hero beside it is not pushed.
        enemy.defendHandler.DefendFrom(null, 10000f);
        Unit ally = Gm.heroes[0];
        ally.transform.position = hero.transform.position + new Vector3(-3f, 0f, 0f);
        Play.Do("frames 500", "key " + key, "frames 50");
        Assert.Equal(hero.transform.position + new Vector3(-3f, 0f, 0f), ally.transform.position);
        Assert.Empty(Engine.exceptions);
        // Beside the headquarters, it throws nothing and does not move it.
        key = Ready(1, "Energy_Blast_lvl1", out hero, out enemy);
        // The hero is placed at (0, 0, -4.5), near QG at the origin; the cast must throw nothing
        // and leave QG at Vector3.zero.
        hero.transform.position = new Vector3(0f, 0f, -4.5f);
        Play.Do("key " + key, "frames 50");
        Assert.Empty(Engine.exceptions);
        Assert.Equal(Vector3.zero, GameObject.Find("QG").transform.position);

        // The charge throws the hero at the point and drags the enemies met; the blade storm comes after it.
        key = Ready(0, "Charge_lvl1", out hero, out enemy);
        Play.Do("key " + key, "click " + At(enemy.transform.position), "frames 50");
        // The hero must end past a point one unit short of the enemy along z, and the enemy must
        // lose 250 percent.
        Assert.True(hero.transform.position.z > enemy.transform.position.z - 1f);
        Assert.Equal(5000f - Weapon(hero, 250f), Health(enemy));

        key = Ready(0, "Charge_lvl1", out hero, out enemy, true, 3f);
        // After the level up, the Bladestorm icon is clicked in the tree, then Alpha1 casts with
        // the enemy 3 away; within 200 frames the enemy must lose 800 percent.
        Play.Do("click " + Drawn("ScriptEngine/SkillModels/Bladestorm_lvl1/Bladestorm_lvl1"), "key Alpha1", "frames 200");
        Assert.Equal(5000f - Weapon(hero, 800f), Health(enemy));
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void TrapsGoOffWhenAnEnemyComesAndTheMiniTurretStandsOnItsSlot()
    {
        Unit hero = null, enemy = null;
        foreach (var trap in new[] { ("Blast_Trap_lvl1", 500f), ("Claymore_lvl1", 300f), ("Poison_Trap_lvl1", 200f * 3) })
        {
            // Each trap is set one unit to the side of an enemy 5 away and must deal its total
            // within 160 frames.
            string key = Ready(1, trap.Item1, out hero, out enemy, false, 5f);
            Play.Do("key " + key, "click " + At(enemy.transform.position + new Vector3(-1f, 0f, 0f)), "frames 160");
            // The totals are 500, 300 and 600 percent, the last being three poison ticks of 200.
            Assert.Equal(5000f - Weapon(hero, trap.Item2), Health(enemy));
        }
        // A copy of the poison, given to another enemy, burns as much.
        Unit other = Enemy(enemy.transform.position + new Vector3(10f, 0f, 0f));
        // After the loop, enemy is the poison trap's victim; its DamageOverTimeStatus is given to
        // a second enemy 10 to the side, which must lose 200 percent in 60 frames.
        other.AddStatus(enemy.GetComponent<DamageOverTimeStatus>());
        Play.Do("frames 60");
        Assert.Equal(5000f - Weapon(hero, 200f), Health(other));

        Ready(1, "Turret_lvl1", out hero, out enemy);
        // The slot is the turetPosition-tagged object on the BaseTurret layer.
        GameObject slot = GameObject.FindGameObjectsWithTag("turetPosition").First(g => g.layer == LayerMask.NameToLayer("BaseTurret"));
        Play.Do("key Alpha1", "click " + At(slot.transform.position), "frames 100");
        GameObject mini = Made("MiniTurret").Single();
        // The mini turret must stand within 1.5 of its slot and be gone 1200 frames later.
        Assert.InRange((mini.transform.position - slot.transform.position).magnitude, 0f, 1.5f);
        Play.Do("frames 1200");
        Assert.Empty(Made("MiniTurret"));
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void TheVortexPullsTheEnemiesAndTheEmpDrainsTheirShield()
    {
        Unit hero, enemy;
        // With the enemy 12 away and the centre 5 to its side, the enemy must be within 0.5 of the
        // centre after 50 frames.
        string key = Ready(1, "Black_Hole_lvl1", out hero, out enemy, true, 12f);
        Vector3 centre = enemy.transform.position + new Vector3(5f, 0f, 0f);
        Play.Do("key " + key, "click " + At(centre), "frames 50");
        Assert.True((enemy.transform.position - centre).magnitude < 0.5f);

        // The tesla has a shield.
        key = Ready(1, "EMP_lvl1", out hero, out enemy);
        // Prefab 4; the EMP must bring its index-1 pool to zero or below while its health stays
        // 5000.
        Unit tesla = Enemy(enemy.transform.position + new Vector3(2f, 0f, 0f), 5000f, 4);
        Play.Do("key " + key, "click " + At(tesla.transform.position), "frames 5");
        Assert.True(tesla.defendHandler.pointsQuantifiers.First(q => q.index == 1).value <= 0f);
        Assert.Equal(5000f, Health(tesla));
    }

    [Fact]
    public void BuffsChangeTheHeroForTheirDuration()
    {
        Unit hero, enemy;
        string key = Ready(0, "Sprint_lvl1", out hero, out enemy);
        Play.Do("key " + key, "frames 2");
        // Sprint multiplies the base speed of 6 by 2.2, giving 13.2.
        Assert.Equal(6f * 2.2f, (float)hero.moveHandler.speed, 3);
        // The selected hero's status icons.
        Assert.Contains("<Icons/blackhole>", Play.Screen());
        // 500 frames later the speed is back to 6 and the status icon is gone.
        Play.Do("frames 500");
        Assert.Equal(6f, (float)hero.moveHandler.speed, 3);
        Assert.DoesNotContain("<Icons/blackhole>", Play.Screen());

        key = Ready(0, "Avatar_lvl1", out hero, out enemy, true);
        Play.Do("key " + key, "frames 2");
        // Avatar multiplies the damage of 17 by 7.5, giving 127.5, makes one effect object, and
        // the damage is back to 17 after 1250 frames.
        Assert.Equal(17f * 7.5f, (float)hero.attackHandlers[0].damage, 3);
        Assert.Single(Made("ScriptEngine/SkillModels/Avatar_lvl1/FX_sldt_avatar_char"));
        Play.Do("frames 1250");
        Assert.Equal(17f, (float)hero.attackHandlers[0].damage, 3);

        key = Ready(1, "Invisibility_lvl1", out hero, out enemy);
        Play.Do("key " + key, "frames 2");
        // The states read 128 during invisibility and 0 after 400 frames.
        Assert.Equal(128, hero.states);
        Play.Do("frames 400");
        Assert.Equal(0, hero.states);

        // The shield's maximum doubles, and the shield grows by as much.
        key = Ready(0, "Superior_Shielding_lvl1", out hero, out enemy);
        // With the shield at 83.75 out of 100, the maximum must go to 200 and the value into
        // 183.75 to 184.5; both are 100 after 300 frames.
        hero.defendHandler.pointsQuantifiers[0].value = 83.75f;
        Play.Do("key " + key, "frames 2");
        Assert.Equal(200f, (float)hero.defendHandler.pointsQuantifiers[0].maxValue);
        Assert.InRange(hero.defendHandler.pointsQuantifiers[0].value, 183.75f, 184.5f);
        Play.Do("frames 300");
        Assert.Equal(new[] { 100f, 100f }, new[] { (float)hero.defendHandler.pointsQuantifiers[0].maxValue, hero.defendHandler.pointsQuantifiers[0].value });
    }

    [Fact]
    public void PassiveSkillsRunAsSoonAsTheyAreChosen()
    {
        foreach (var passive in new[] { (0, "Great_Health_lvl1"), (0, "Supa_Shield_lvl1"), (0, "Speed_Up_lvl1"), (1, "Wolverine_Syndrom_lvl1") })
        {
            Unit hero = Select(passive.Item1);
            Choose(hero, passive.Item2);
            // Choosing a passive must create an instance of that model type at once, and its slot
            // skill must not take focus.
            Assert.Contains(hero.skills.skillInstances, i => i.skill.model.GetType().Name == passive.Item2);
            Assert.False(hero.skills.slots.First(s => s.skill != null && s.skill.model.GetType().Name == passive.Item2).skill.CanFocus());
            // The statuses of an endless pipeline have no end of their own.
            Play.Do("frames 100");
            // The skill's name is the failure message, so a failing case names its passive.
            Assert.True(hero.status.Count > 0, passive.Item2);
        }
    }

    [Fact]
    public void TheHeadquartersShakeTheGroundAndLaunchTheMissile()
    {
        Unit hero, enemy;
        Ready(0, "Charge_lvl1", out hero, out enemy);
        // A second enemy is spawned far off, at (30, 0, -30).
        Unit far = Enemy(new Vector3(30f, 0f, -30f));
        float cameraY = Camera.main.transform.position.y;
        // The Earthquake icon is the headquarters' skill: within 20 frames the camera's height
        // changes, and 60 frames later it is back to three decimals.
        Play.Do("click " + Drawn("ScriptEngine/SkillModels/Earthquake_lvl1/Earthquake_lvl1"), "frames 20");
        Assert.NotEqual(cameraY, Camera.main.transform.position.y);
        Play.Do("frames 60");
        Assert.Equal(cameraY, Camera.main.transform.position.y, 3);
        // Both enemies, even the far one, must read states 8, and the hero 0.
        Assert.Equal(new[] { 8, 8, 0 }, new[] { enemy.states, far.states, hero.states });

        // F6 aims the missile at the enemy: it is untouched after 140 frames, and 20 frames later
        // it has lost 2000.
        Play.Do("key F6", "click " + At(enemy.transform.position), "frames 140");
        Assert.Equal(5000f, Health(enemy));
        Play.Do("frames 20");
        Assert.Equal(3000f, Health(enemy));
        Assert.Empty(Engine.exceptions);
    }


    static bool Aiming(string preview)
    {
        // True when an active preview exists under either name, the ScriptEngine/Previews path or
        // the bare prefab name.
        return Made("ScriptEngine/Previews/" + preview).Concat(Made(preview)).Any(g => g.activeSelf);
    }

    [Fact]
    public void ASkillInCooldownShowsItsCountdownAndCannotBeUsedAgain()
    {
        Unit hero, enemy;
        string key = Ready(0, "Explosive_Grenades_lvl1", out hero, out enemy);
        Play.Do("key " + key, "click " + At(enemy.transform.position), "frames 2");
        // The cooldown label "9" is found by its x near 633; pressing the key again must not start
        // aiming.
        Assert.Contains(GUI.drawn, d => d.kind == "Label" && d.text == "9" && Mathf.Abs(d.rect.x - 633f) < 1f);
        Play.Do("key " + key);
        Assert.False(Aiming("DotPreview"));

        Play.Do("frames 500");
        // After 500 frames no label remains at that x below y 600, and the key starts aiming
        // again.
        Assert.DoesNotContain(GUI.drawn, d => d.kind == "Label" && Mathf.Abs(d.rect.x - 633f) < 1f && d.rect.y > 600f);
        Play.Do("key " + key);
        Assert.True(Aiming("DotPreview"));
    }

    [Fact]
    public void TheRangeAndTheTargetDecideWhetherAClickCasts()
    {
        Unit hero, enemy;
        string key = Ready(0, "Sticky_Bomb_lvl1", out hero, out enemy);
        Play.Do("key " + key, "frames 2");
        GameObject circle = Made("CircleRangeFeedback").Single();
        // The range circle is scaled 50 on x and z and centred on the hero.
        Assert.Equal(new Vector3(50f, 1f, 50f), circle.transform.localScale);
        Assert.Equal(hero.transform.position, circle.transform.position);

        // The sticky bomb needs a unit: the ground is refused, and so is an enemy out of range.
        Play.Do("mouse " + At(enemy.transform.position + new Vector3(3f, 0f, 0f)));
        // The preview is grey over the ground 3 beside the enemy.
        Assert.Equal(Color.grey, Made("DotPreview").Single().GetComponent<Renderer>().material.color);
        Play.Do("click " + At(enemy.transform.position + new Vector3(3f, 0f, 0f)));
        Unit far = Enemy(hero.transform.position + new Vector3(0f, 0f, 30f));
        Play.Do("click " + At(far.transform.position));
        // Neither the ground nor the enemy 30 away may cast, so the cooldown of the skill in slot
        // index 2 is still zero or less.
        Assert.True(hero.skills.slots[2].skill.cooldownRemaining <= 0f);
        // Nor is the caster itself.
        Play.Do("mouse " + At(hero.transform.position));
        Assert.Equal(Color.grey, Made("DotPreview").Single().GetComponent<Renderer>().material.color);
        Play.Do("mouse " + At(enemy.transform.position));
        // Over the enemy in range, the preview turns green.
        Assert.Equal(Color.green, Made("DotPreview").Single().GetComponent<Renderer>().material.color);

        // A right click stops aiming.
        Play.Do("click " + At(enemy.transform.position) + " right", "frames 2");
        Assert.False(Aiming("DotPreview"));
        // The circle found earlier must be hidden, and the enemy must not have been hit.
        Assert.False(circle.activeSelf);
        Assert.Equal(5000f, Health(enemy));
    }

    [Fact]
    public void ACostIsPaidFromThePointsOfItsIndexAndBlocksTheSkillWhenShort()
    {
        Unit hero, enemy;
        string key = Ready(0, "Sprint_lvl1", out hero, out enemy);
        // A cost built as ConstPointsQuantifier(1, 60f) is added to the model found by name.
        Gm.GetSkillModelReferenceFromName("Sprint_lvl1").values.Add(new ConstPointsQuantifier(1, 60f));
        PointsQuantifier shield = hero.defendHandler.pointsQuantifiers[0];
        shield.value = 50f;
        // With 50 points the key must do nothing, and the speed stays 6.
        Play.Do("key " + key);
        Assert.Equal(6f, (float)hero.moveHandler.speed, 3);

        shield.value = 100f;
        Play.Do("key " + key, "frames 2");
        // With 100 points the cast must leave between 40 and 41 and raise the speed to 13.2.
        Assert.InRange(shield.value, 40f, 41f);
        Assert.Equal(6f * 2.2f, (float)hero.moveHandler.speed, 3);
    }

    [Fact]
    public void DescriptionsFillTheirVariablesAndConditions()
    {
        // Clearing first leaves only the three variables given here.
        TextParser.variables.Clear();
        TextParser.variables.Add("range", 20f);
        TextParser.variables.Add("AOE", 0f);
        TextParser.variables.Add("displayName", "IEM");

        // {AOE=0?a:b} takes its first branch because AOE equals 0; {range!0?a:} takes its first
        // because range is not 0.
        Assert.Equal("IEM : portée 20, cible unique.", TextParser.Parse("{displayName} : portée {range}{AOE=0?, cible unique:, zone {AOE}}."));
        Assert.Equal("zone 20", TextParser.Parse("{range!0?zone {range}:}"));
        // An unknown name gives an empty string.
        Assert.Equal("", TextParser.Parse("{inconnu}"));
        // Assert.Throws checks the exact type, so an unclosed brace must throw System.Exception
        // itself, not a subclass; comparing the number range with text must too.
        Assert.Throws<System.Exception>(() => TextParser.Parse("{range"));
        Assert.Throws<System.Exception>(() => TextParser.Parse("{range=IEM?a:b}"));
    }
}
