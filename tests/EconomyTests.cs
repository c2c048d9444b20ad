/*
 * Drives Level1 through scripted input and frame steps, then asserts on money, units, GUI draws
 * and scene state. Helpers turn world points and drawn GUI elements into click coordinates, so
 * every test depends on the camera's start view and the HUD layout. Start loads the level, waits
 * two frames for the HUD and opens the turret shop; money then starts at 500, the base of the
 * tests' arithmetic. Build, Capture and the spawner tests compose these steps, and many tests end
 * by checking that Engine.exceptions stayed empty.
 */
using System.Globalization;
using System.Linq;
using UnityEngine;
using WelreNo;
using Xunit;

// Turrets, buildings and their capture, resources and incomes, waves, victory and defeat, through the level.
public class EconomyTests
{
    static GameManager Gm { get { return GameManager.Instance; } }
    /// <summary>
    /// Player 0's first resource: the shop spends it, and sells and bounties add to it.
    /// </summary>
    static float Money { get { return Gm.resourceManagers[0].resources[0]; } }

    /// <summary>Where a point of the world is on the screen, for a click.</summary>
    static string On(float x, float z)
    {
        // WorldToScreenPoint measures y up from the bottom while GUI positions run down from the
        // top, so y is flipped. The invariant culture keeps a dot as the decimal point in the
        // command text.
        Vector3 s = Camera.main.WorldToScreenPoint(new Vector3(x, 0f, z));
        return string.Format(CultureInfo.InvariantCulture, "{0} {1}", s.x, UnityEngine.Screen.height - s.y);
    }

    /// <summary>The centre of the shop button of the turret.</summary>
    static string Shop(string turret)
    {
        // The button is looked up among the GUI draws by its texture, so the shop must be open and
        // drawn. First throws if the button is not there.
        GUIDraw d = GUI.drawn.First(x => x.texture == "GUI/Boutique" + turret);
        return string.Format(CultureInfo.InvariantCulture, "{0} {1}", d.rect.x + d.rect.width / 2, d.rect.y + d.rect.height / 2);
    }

    static void Build(string turret, float x, float z)
    {
        // Clicks the shop button, moves the mouse onto the world point so the placement preview is
        // over it, clicks there to place, then runs one frame so the build lands.
        Play.Do("click " + Shop(turret), "mouse " + On(x, z), "click " + On(x, z), "frames 1");
    }

    /// <summary>
    /// Matches by name prefix, so clones whose names carry a suffix still count.
    /// </summary>
    static Unit[] Units(string name) { return Gm.units.Where(u => u.name.StartsWith(name)).ToArray(); }

    static GameObject Slot(float x, float z)
    {
        // Finds the building position within 0.1 of the given x and z, ignoring height. First
        // throws when no position is there.
        return Object.FindObjectsOfType(typeof(BuildingPosition)).Cast<BuildingPosition>()
            .First(b => Mathf.Abs(b.transform.position.x - x) < 0.1f && Mathf.Abs(b.transform.position.z - z) < 0.1f).gameObject;
    }

    /// <summary>The level, with the turret shop opened from the HUD's toggle bar.</summary>
    static void Start()
    {
        // Two frames let the HUD draw once so its toggle can be found. The twenty frames after the
        // click come before any shop button is looked up.
        Play.Start("Level1");
        Play.Do("frames 2");
        GUIDraw toggle = GUI.drawn.First(x => x.texture == "GUI/GUITurretsShop");
        Play.Do(string.Format(CultureInfo.InvariantCulture, "click {0} {1}", toggle.rect.x + toggle.rect.width / 2, toggle.rect.y + toggle.rect.height / 2), "frames 20");
    }

    [Fact]
    public void TheShopShowsTheTurretStatsOnHoverAndDisablesWhatCannotBeBought()
    {
        Start();
        // Hovering the Mitrailleuse button shows its damage, range, speed and cost labels, read
        // from the screen dump.
        Play.Do("mouse " + Shop("Mitrailleuse"));
        string screen = Play.Screen();
        Assert.Contains("Label         \"12\" <GUI/attackDamageIcon>", screen);
        Assert.Contains("\"10\" <GUI/attackRangeIcon>", screen);
        Assert.Contains("\"2\" <GUI/attackSpeedIcon>", screen);
        Assert.Contains("\"150\" <GUI/argent>", screen);

        // Two Mitrailleuses at 150 each leave 200, less than the Canon's 300, so the Canon button
        // is drawn disabled.
        Build("Mitrailleuse", -5f, 14f);
        Build("Mitrailleuse", 5f, 14f);
        Assert.False(GUI.drawn.First(d => d.texture == "GUI/BoutiqueCanon").enabled);
    }

    [Fact]
    public void ATurretIsBuiltOnAFreePositionForItsCostAndOnlyOnce()
    {
        Start();
        // 500 less the Mitrailleuse's 150 leaves 350, both in the resource and in the HUD label.
        Build("Mitrailleuse", -5f, 14f);

        Unit turret = Units("Mitrailleuse").Single();
        // The turret is parented to its slot, and the slot records it in m_pTuret.
        Assert.Equal(Slot(-5f, 14f).transform, turret.transform.parent);
        Assert.True(Slot(-5f, 14f).GetComponent<BuildingPosition>().m_pTuret);
        Assert.Equal(350f, Money);
        Assert.Contains("\"350\" <GUI/argent>", Play.Screen());

        // A second build on the taken slot places nothing and charges nothing.
        Build("Canon", -5f, 14f);
        Assert.Single(Units("Mitrailleuse"));
        Assert.Empty(Units("Canon"));
        Assert.Equal(350f, Money);
        Assert.Empty(Engine.exceptions);
        // Placing another, the preview over the taken position is not lit as over a free one.
        Play.Do("key T", "mouse " + On(-5f, 14f));
        Assert.Same(Gm.sellSettings.towerOff, GameObject.Find("Mitrailleuse (aperçu)(Clone)").renderer.sharedMaterial);
    }

    [Fact]
    public void TheTurretKeyStartsThePlacementOnlyWhenTheTurretIsAffordable()
    {
        Start();
        // Y starts a Canon placement, and placing it costs 300: 500 - 300 = 200.
        Play.Do("key Y", "mouse " + On(9f, -4f), "click " + On(9f, -4f), "frames 1");
        Assert.Single(Units("Canon"));
        Assert.Equal(200f, Money);

        // With 200 left, below the Canon's 300, Y starts no placement, so the click builds nothing
        // and the money stays the same.
        Play.Do("key Y", "mouse " + On(5f, 14f), "click " + On(5f, 14f), "frames 1");
        Assert.Single(Units("Canon"));
        Assert.Equal(200f, Money);
    }

    [Fact]
    public void ARightClickCancelsThePlacement()
    {
        Start();
        // T starts a placement and a right click cancels it, so the later left click on the free
        // slot builds nothing and the full 500 remains.
        Play.Do("key T", "click " + On(0f, 20f) + " right", "click " + On(-5f, 14f));
        Assert.Empty(Units("Mitrailleuse"));
        Assert.Equal(500f, Money);
    }

    [Fact]
    public void SellingFromTheRadialMenuRefundsTheSellRateAndFreesThePosition()
    {
        Start();
        Build("Mitrailleuse", -5f, 14f);
        // Clicking half a unit past the slot centre selects the turret, as the selection list
        // shows.
        Play.Do("click " + On(-5f, 14.5f));
        Assert.Equal(Units("Mitrailleuse"), Gm.selectionsUnits[0]);

        Play.Click("Sell");
        Play.Do("frames 1");
        Assert.Empty(Units("Mitrailleuse"));
        Assert.Empty(Gm.selectionsUnits[0]);
        // The refund is half the 150 price: 350 + 75 = 425.
        Assert.Equal(350f + 0.5f * 150f, Money);
        // The slot's m_pTuret is cleared, so the same slot accepts a new build.
        Assert.False(Slot(-5f, 14f).GetComponent<BuildingPosition>().m_pTuret);

        Build("Mitrailleuse", -5f, 14f);
        Assert.Single(Units("Mitrailleuse"));
    }

    [Fact]
    public void TheSellKeySellsEverySelectedTurret()
    {
        Start();
        Build("Mitrailleuse", -5f, 14f);
        Build("Canon", 5f, 14f);
        // A box from (-8, 17) to (8, 12) takes in both turrets, which sit at z 14.
        Play.Do("drag " + On(-8f, 17f) + " " + On(8f, 12f));
        Assert.Equal(2, Gm.selectionsUnits[0].Count);

        Play.Do("key V");
        Assert.Empty(Units("Mitrailleuse"));
        Assert.Empty(Units("Canon"));
        // Building both costs 150 + 300 and leaves 50. V refunds half of each price, 75 and 150,
        // which gives 275.
        Assert.Equal(50f + 75f + 150f, Money);
    }

    [Fact]
    public void AnUpgradeIsPaidGivesItsStatusAndPartsAndStopsAtTheLast()
    {
        Start();
        Build("Mitrailleuse", -5f, 14f);
        Unit turret = Units("Mitrailleuse").Single();
        Play.Do("click " + On(-5f, 14.5f));
        // The damage upgrade button is found by its texture. The click point sits 32 pixels into
        // its rect.
        GUIDraw upgrade = GUI.drawn.First(d => d.texture == "GUI/upgradeDegats");
        string at = string.Format(CultureInfo.InvariantCulture, "{0} {1}", upgrade.rect.x + 32, upgrade.rect.y + 32);

        Play.Do("mouse " + at);
        // Hovering shows the upgrade's label before it is bought.
        Assert.Contains("\"Dégâts +50 %\"", Play.Screen());
        Play.Do("click " + at, "frames 1");
        // The first level costs 100 (350 to 250), raises damage by half from 12 to 18 and turns on
        // the Blindage part.
        Assert.Equal(250f, Money);
        Assert.Equal(18f, (float)turret.attackHandlers[0].damage);
        Assert.True(turret.transform.Find("Modèle/Blindage").gameObject.activeSelf);

        Play.Do("click " + at, "frames 1");
        // The second level costs 150 and is the last one: CanUpgrade turns false and the range
        // upgrade button is drawn disabled.
        Assert.Equal(100f, Money);
        Assert.Equal(2, turret.GetComponent<BuildingUpgrade>().currentUpgrade);
        Assert.False(turret.GetComponent<BuildingUpgrade>().CanUpgrade());
        Assert.False(GUI.drawn.First(d => d.texture == "GUI/upgradePortee").enabled);
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void TheFireUpgradesQuickenTheGunThenGiveRapidShotsAndAShieldOnItsShots()
    {
        Start();
        // PageUp adds 10000 so all three fire upgrades can be paid.
        Play.Do("key PageUp");
        Build("Canon", -5f, 14f);
        Unit turret = Units("Canon").Single();
        Play.Do("click " + On(-5f, 14.5f));
        // The three fire upgrades are bought one after another from the open radial menu, with one
        // frame after each.
        foreach (string upgrade in new[] { "upgradeCadence", "upgradeTirRapide", "upgradeBouclier" })
        {
            GUIDraw button = GUI.drawn.First(d => d.texture == "GUI/" + upgrade);
            Play.Do(string.Format(CultureInfo.InvariantCulture, "click {0} {1}", button.rect.x + 32, button.rect.y + 32), "frames 1");
        }
        Assert.Equal(1.5f, (float)turret.attackHandlers[0].cooldown, 3);

        // A drone is placed in the Canon's reach with its life raised to 5000, so the 40-damage
        // shots can be counted without killing it.
        Unit drone = ((GameObject)Object.Instantiate(Scenes.built.unitPrefabs[0], new Vector3(-5f, 0f, 22f), Quaternion.identity)).GetComponent<Unit>();
        PointsQuantifier life = drone.defendHandler.pointsQuantifiers[0];
        life.maxValue.Set(5000f);
        life.value = 5000f;
        drone.SetOrder(new Order(Order.Type.Move, new Vector3(-5f, 0f, 20f), null));
        // The shield takes the first 100 of its shots' damage: the third shot passes only 20; then it is gone.
        Play.Do("frames 46");
        // 5000 - 120 + 100 = 4980: three 40-point shots, of which the shield absorbed 100.
        Assert.Equal(5000f - 3 * 40f + 100f, life.value);
        Play.Do("frames 2");
        // Two frames later the shield status is gone from the turret.
        Assert.DoesNotContain(turret.status, s => s is DefensiveShieldStatus);
        // Each of the five rapid hits brings the next shot a fifth of the cooldown later; then the cooldown is whole again.
        Play.Do("frames 57");
        // 4980 - 4860 = 120, which is three more full 40-point shots.
        Assert.Equal(4860f, life.value);
        Assert.DoesNotContain(turret.status, s => s is MaxSpeedHit);
        Play.Do("frames 60");
        // No damage lands in the next 60 frames, because the cooldown is whole again.
        Assert.Equal(4860f, life.value);
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void AnUpgradeThatCannotBePaidIsNotBought()
    {
        Start();
        // Money is set to 220 so the 150 turret leaves 70, which is under the upgrade's 100.
        Gm.resourceManagers[0].resources[0] = 220f;
        Build("Mitrailleuse", -5f, 14f);
        Play.Do("click " + On(-5f, 14.5f));
        GUIDraw upgrade = GUI.drawn.First(d => d.texture == "GUI/upgradeDegats");
        Play.Do(string.Format(CultureInfo.InvariantCulture, "click {0} {1}", upgrade.rect.x + 32, upgrade.rect.y + 32));

        // The click spends nothing and the upgrade level stays at 0.
        Assert.Equal(70f, Money);
        Assert.Equal(0, Units("Mitrailleuse").Single().GetComponent<BuildingUpgrade>().currentUpgrade);
    }

    [Fact]
    public void ATurretShootsTheFirstDroneInRangeWithItsFireAnimationAndTheKillPaysABounty()
    {
        Start();
        Build("Canon", -5f, 14f);
        // Builds a Canon, starts the wave with the Prêt button and lets it play for 110 frames.
        Play.Click("Prêt");
        Play.Do("frames 110");

        Unit canon = Units("Canon").Single();
        // The Canon's Fire animation is playing, one drone is still alive past z 27, and money is
        // 200 + 15 from one kill's bounty.
        Assert.True(canon.animator.GetComponent<Animation>().IsPlaying("Fire"));
        Unit drone = Units("Drone").Single();
        Assert.True(drone.transform.position.z > 27f);
        Assert.Equal(200f + 15f, Money);
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void TheFreezeTurretHurtsWhatItHitsAndSlowsItByHalfForThreeSecondsWithoutShootingItAgain()
    {
        Start();
        Build("Givreuse", -5f, 14f);
        // A drone made from the spawn data's first unit prefab is placed at (-9, 20), near the
        // Givreuse at (-5, 14).
        Unit drone = ((GameObject)Object.Instantiate(Gm.GetComponent<DataManagerSpawnPoint>().m_pUnits[0], new Vector3(-9f, 0f, 20f), Quaternion.identity)).GetComponent<Unit>();
        NavMeshAgent agent = drone.GetComponent<NavMeshAgent>();
        Play.Do("frames 10");
        // After 10 frames the hit has brought life to 35 and halved the speed from 4 to 2.
        Assert.Equal(35f, drone.defendHandler.pointsQuantifiers[0].value);
        Assert.Equal(2f, agent.speed);
        Play.Do("frames 135");
        // The slow still holds 145 frames in and is gone by 160, with speed back at 4. Life stays
        // at 35, so the drone was not shot again.
        Assert.Equal(2f, agent.speed);
        Play.Do("frames 15");
        Assert.Equal(4f, agent.speed);
        Assert.Equal(35f, drone.defendHandler.pointsQuantifiers[0].value);
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void AKillShowsTheBountyAsAFloatingText()
    {
        Start();
        // A drone is placed near the headquarters and killed by calling OnDeath directly.
        Unit drone = ((GameObject)Object.Instantiate(Gm.GetComponent<DataManagerSpawnPoint>().m_pUnits[0], new Vector3(0f, 0f, 8f), Quaternion.identity)).GetComponent<Unit>();
        Play.Do("frames 2");
        drone.OnDeath();
        Play.Do("frames 1");

        // The floating label reads "+ 15", and the bounty takes money from 500 to 515.
        Assert.Contains("Label         \"+ 15\"", Play.Screen());
        Assert.Equal(515f, Money);
    }

    /// <summary>Selects the heroes by a box around them and sends them to capture the building there.</summary>
    static void Capture(float x, float z, int frames)
    {
        // The drag box spans the heroes' positions with one unit of margin on each side, from the
        // low-x, high-z corner to the high-x, low-z corner, so every hero is selected. The right
        // click then sends them to the building at (x, z).
        Vector3[] heroes = Gm.heroes.Select(h => h.transform.position).ToArray();
        Play.Do("drag " + On(heroes.Min(p => p.x) - 1f, heroes.Max(p => p.z) + 1f) + " " + On(heroes.Max(p => p.x) + 1f, heroes.Min(p => p.z) - 1f),
            "click " + On(x, z) + " right", "frames " + frames);
    }

    [Fact]
    public void HeroesCaptureABuildingWithABarAndItsTurretPositionsAppear()
    {
        Start();
        // After 60 frames the capture bar is drawn, and the marker of the outpost's turret slot at
        // (-19.5, 4.5) is still hidden.
        Capture(-16f, 8f, 60);
        GameObject outpost = GameObject.Find("Avant-poste");
        Assert.Contains(Play.Screen().Split('\n'), l => l.StartsWith("Texture       <GUI/captureBar>"));
        Assert.False(Slot(-19.5f, 4.5f).transform.GetChild(0).gameObject.activeSelf);

        // 200 more frames end the capture: the bar is gone, the outpost is in buildingCaptured
        // with m_bCapture set, and its slot marker shows.
        Play.Do("frames 200");
        Assert.DoesNotContain("captureBar", Play.Screen());
        Assert.Contains(outpost, Gm.buildingCaptured);
        Assert.True(outpost.GetComponent<BuildingSystem>().m_bCapture);
        Assert.True(Slot(-19.5f, 4.5f).transform.GetChild(0).gameObject.activeSelf);
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void ABuildingCapturedAtStartIsNotCapturedAgain()
    {
        Play.Start("Level1");
        GameObject outpost = GameObject.Find("Avant-poste");
        // capturedAtStart is set before any frame runs.
        outpost.GetComponent<Capture>().capturedAtStart = true;
        Play.Do("frames 2");
        Capture(-16f, 8f, 260);
        // The heroes' capture attempt does not add the outpost to buildingCaptured a second time.
        Assert.Equal(1, Gm.buildingCaptured.Count(b => b == outpost));
    }

    [Fact]
    public void WhilePlacingTheFreePositionsOfCapturedBuildingsAreLitAndCanBeBuiltOn()
    {
        Start();
        Capture(-16f, 8f, 260);
        var light = Slot(-19.5f, 4.5f).transform.GetChild(0).GetComponent<HighlightableObject>();

        // T lights the captured building's free slot constantly in yellow. Placing a turret there
        // turns the light off and parents the turret to that slot.
        Play.Do("key T");
        Assert.True(light.constantly);
        Assert.Equal(Color.yellow, light.constantColor);
        Play.Do("mouse " + On(-19.5f, 4.5f), "click " + On(-19.5f, 4.5f), "frames 1");
        Assert.False(light.constantly);
        Assert.Equal(Slot(-19.5f, 4.5f).transform, Units("Mitrailleuse").Single().transform.parent);
    }

    [Fact]
    public void TheRefineryCanBeCapturedOnlyAfterTheOutpostAndThenPaysEveryTwoSeconds()
    {
        Start();
        // A first attempt on the refinery at (-16, -6) fails while the outpost is not held.
        Capture(-16f, -6f, 300);
        Assert.False(GameObject.Find("Raffinerie").GetComponent<BuildingSystem>().m_bCapture);

        Capture(-16f, 8f, 260);
        Capture(-16f, -6f, 260);
        Assert.True(GameObject.Find("Raffinerie").GetComponent<BuildingSystem>().m_bCapture);
        // paid is the income earned since the capture, between 10 and 20. 100 frames later it has
        // grown by exactly 10.
        float paid = Money - 500f;
        Assert.InRange(paid, 10f, 20f);
        Play.Do("frames 100");
        Assert.Equal(paid + 10f, Money - 500f);
    }

    [Fact]
    public void TheBastionGivesThePlayersUnitsItsCriticalBonusesAndTheRadarLiftsTheFog()
    {
        Start();
        // Capturing the building at (18, 14) sets the headquarters' cannon to critical chance 50
        // and damage 24, and the first hero's damage to 18.
        Capture(18f, 14f, 400);
        var cannon = Gm.headQuarter.GetComponent<IndirectCriticalAttackHandler>();
        Assert.Equal(new[] { 50f, 24f }, new[] { (float)cannon.criticalChance, (float)cannon.damage });
        Assert.Equal(18f, (float)Gm.heroes[0].attackHandlers[0].damage, 3);
        // A unit made later gets them too, and no enemy does.
        Build("Canon", 14.5f, 10.5f);
        Play.Do("frames 2");
        // The Canon built afterwards has damage 48, and the Tesla enemy carries no status.
        Assert.Equal(48f, (float)Units("Canon").Single().attackHandlers[0].damage, 3);
        Assert.Empty(GameObject.Find("Tesla").GetComponent<Unit>().status);

        GameObject fog = GameObject.Find("FogOfWar");
        // Capturing the Radar at (20, -6) turns the FogOfWar object off.
        Capture(20f, -6f, 400);
        Assert.False(fog.activeSelf);
        Assert.True(GameObject.Find("Radar").GetComponent<BuildingSystem>().m_bCapture);
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void TheRefineryUpgradeIsBoughtFromItsRadialMenu()
    {
        Start();
        GameObject refinery = GameObject.Find("Raffinerie");
        // Clicking the refinery opens its radial menu. The antenna upgrade costs 200 (500 to 300),
        // shows the Antenne part and sets sight range to 30.
        Play.Do("click " + On(-16f, -6f));
        GUIDraw upgrade = GUI.drawn.First(d => d.texture == "GUI/upgradeAntenne");
        Play.Do(string.Format(CultureInfo.InvariantCulture, "click {0} {1}", upgrade.rect.x + 32, upgrade.rect.y + 32), "frames 1");

        Assert.Equal(300f, Money);
        Assert.True(refinery.transform.Find("Antenne").gameObject.activeSelf);
        Assert.Equal(30f, (float)refinery.GetComponent<Unit>().sightRange);
    }

    [Fact]
    public void TheReadyButtonStartsTheWaveAndEachSpawnerGetsItsQuota()
    {
        Start();
        // Before the Prêt click the counter reads wave 0 of 3. Sixty frames after it, the counter
        // reads wave 1 and the in-progress label shows.
        Assert.Contains("\"Vague : 0 sur 3\"", Play.Screen());
        Play.Click("Prêt");
        Play.Do("frames 60");

        Assert.Contains("\"Vague : 1 sur 3\"", Play.Screen());
        Assert.Contains("\"\\n Vague en cours\"", Play.Screen());
        Unit[] drones = Units("Drone");
        // Two drones came out. Each holds a Move order followed by one that targets the
        // headquarters, and both are still past z 20.
        Assert.Equal(2, drones.Length);
        Assert.All(drones, d => Assert.Equal(Order.Type.Move, d.orders[0].type));
        Assert.All(drones, d => Assert.Equal(Gm.headQuarter.gameObject, d.orders[1].target));
        Assert.All(drones, d => Assert.True(d.transform.position.z > 20f));
    }

    [Fact]
    public void ThePathsOfTheSpawnersOfTheComingWaveAreShown()
    {
        Start();
        Build("Canon", -5f, 14f);
        Play.Do("frames 60");
        // Two path objects exist before the first wave. Only the first is active, and its line
        // starts at (0, 0.5, 12).
        GameObject[] paths = Engine.SceneObjects.Where(g => g.name == "Chemin(Clone)").ToArray();
        Assert.Equal(2, paths.Length);
        Assert.Equal(new[] { true, false }, paths.Select(p => p.activeSelf));
        Assert.Equal(new Vector3(0f, 0.5f, 12f), paths[0].GetComponent<CustomLineRenderer>().vertices[0].position);
        // Its light runs from order to order, 2 s a leg: from the waypoint towards the headquarters.
        Transform light = paths[0].transform.GetChild(0);
        // The light starts at the waypoint's z of 12. After 150 frames it lies strictly between
        // that point and the headquarters.
        Assert.Equal(12f, light.position.z, 3);
        Play.Do("frames 150");
        Assert.InRange(light.position.z, 0.1f, 11.9f);

        Play.Click("Prêt");
        Play.Do("frames 300");
        // After the wave the Prochaine Vague countdown shows, and 60 frames later both paths are
        // active.
        Assert.Contains("Prochaine Vague", Play.Screen());
        Play.Do("frames 60");
        Assert.Equal(new[] { true, true }, paths.Select(p => p.activeSelf));
    }

    [Fact]
    public void TheCountdownWarnsUnderSixteenSecondsFlashesRedAndStartsTheWaveAtZero()
    {
        Start();
        Play.Do("frames 150");
        // No warning sound plays after 150 frames, and one does after 60 more.
        Assert.False(Gm.audioSources.nextWaveWarning.isPlaying);
        Play.Do("frames 60");
        Assert.True(Gm.audioSources.nextWaveWarning.isPlaying);
        Play.Do("frames 600");
        // The countdown text is checked each frame, for up to 30 frames, until one frame draws it
        // in red.
        bool red = false;
        for (int i = 0; i < 30 && !red; i++)
        {
            Play.Do("frames 1");
            red = GUI.drawn.Any(d => d.text != null && d.text.Contains("Prochaine Vague") && d.color.Equals(Color.red));
        }
        Assert.True(red);
        // 200 frames later the countdown has started wave 1 without a Prêt click, and drones
        // exist.
        Play.Do("frames 200");
        Assert.Contains("\"Vague : 1 sur 3\"", Play.Screen());
        Assert.NotEmpty(Units("Drone"));
    }

    [Fact]
    public void AfterTheLastWaveTheVictoryScreenShowsAndTheSlotTheMenuLoadsIsSaved()
    {
        Start();
        Build("Mitrailleuse", -5f, 14f);
        Build("Mitrailleuse", 5f, 14f);
        Build("Mitrailleuse", 9f, -4f);
        // A wave lasts as long as its random make-up takes: the next one is started once it has ended.
        for (int wave = 0; wave < 3; wave++)
        {
            // Before each wave the test waits, 50 frames at a time for up to 60 steps, until the
            // Prêt button is back. It then clicks it and runs 900 frames.
            for (int i = 0; i < 60 && !Play.Screen().Contains("\"Prêt\""); i++)
                Play.Do("frames 50");
            Play.Click("Prêt");
            Play.Do("frames 900");
        }
        // After the last wave it waits the same way for the Niveau Suivant button.
        for (int i = 0; i < 60 && !Play.Screen().Contains("Niveau Suivant"); i++)
            Play.Do("frames 50");

        Assert.Contains("\"Niveau Suivant\"", Play.Screen());
        // The headquarters survived with more than 1 life, the wave label is gone, and the save0
        // slot holds "2&".
        Assert.True(Gm.headQuarter.defendHandler.pointsQuantifiers[0].value > 1f);
        Assert.DoesNotContain("Vague", Play.Screen());
        Assert.Equal("2&", PlayerPrefs.GetString("save0"));

        // After reloading the main menu, Jouer shows a load button for "Premier contact".
        Play.Do("load MainMenu", "frames 2");
        Play.Click("Jouer");
        Assert.Contains("\"Charger\\nPremier contact\"", Play.Screen());
    }

    [Fact]
    public void WithTheHeroesAwayAndNoTurretTheWavesDestroyTheHeadquartersAndTheDefeatScreenShows()
    {
        Start();
        // F3 and a right click at (-20, 20) move the heroes away from the headquarters.
        Play.Do("key F3", "click " + On(-20f, 20f) + " right");
        // Each wave is called as soon as it can be.
        for (int i = 0; i < 100 && !Play.Screen().Contains("Recommencer"); i++)
            Play.Do(Play.Screen().Contains("\"Prêt\"") ? "click " + Play.At("Prêt") : "frames 1", "frames 50");

        // Each of up to 100 steps either clicks Prêt or runs one frame, then runs 50 frames, until
        // Recommencer shows. The headquarters is then at 1 life or less, and Main Menu shows
        // without Prêt.
        Assert.True(Gm.headQuarter.defendHandler.pointsQuantifiers[0].value <= 1f);
        Assert.Contains("\"Main Menu\"", Play.Screen());
        Assert.DoesNotContain("Prêt", Play.Screen());
    }

    [Fact]
    public void PageUpGivesTenThousandMoney()
    {
        Start();
        // PageUp adds 10000 to the starting 500, which makes 10500.
        Play.Do("key PageUp");
        Assert.Contains("\"10500\" <GUI/argent>", Play.Screen());
    }

    [Fact]
    public void AWaveIsMadeOfUnitsWhoseCostsAddUpToTheQuota()
    {
        Start();
        // Spawn nord's DynamicSpawn gets quota 50 and threshold 0, and OnSpawn is called directly
        // instead of through a wave.
        var dynamic = GameObject.Find("Spawn nord").GetComponent<DynamicSpawn>();
        SpawnManager spawner = dynamic.GetComponent<SpawnManager>();
        dynamic.quota = 50;
        dynamic.threshold = 0;
        spawner.hooks.OnSpawn(spawner);

        // The chosen units' characteristics[4] values sum exactly to the quota of 50.
        Assert.Equal(50f, spawner.salves[0].units.Sum(u => u.GetComponent<MetaData>().characteristics[4]));
    }

    [Fact]
    public void AQuotaUnderTheCheapestUnitThrows()
    {
        Start();
        var dynamic = GameObject.Find("Spawn nord").GetComponent<DynamicSpawn>();
        SpawnManager spawner = dynamic.GetComponent<SpawnManager>();
        dynamic.quota = 5;
        dynamic.threshold = 0;

        // A quota of 5 makes OnSpawn throw.
        Assert.Throws<System.Exception>(() => spawner.hooks.OnSpawn(spawner));
    }

    [Fact]
    public void ASalveOnThePreviousSalvesDeathSpawnsOnceThatSalveHasDied()
    {
        Play.Start("Level1");
        // A new spawner gets three one-unit salves: the first runs on its start interval, and each
        // of the next two waits for the salve before it to die.
        var go = new GameObject("Renforts");
        go.transform.position = new Vector3(-30f, 0f, 40f);
        SpawnManager spawner = go.AddComponent<SpawnManager>();
        spawner.salves = new System.Collections.Generic.List<SpawnManager.GroupUnits>();
        for (int i = 0; i < 3; i++)
            spawner.salves.Add(new SpawnManager.GroupUnits { units = { Scenes.built.unitPrefabs[0] }, maxCounter = 1, active = true,
                onSpawnRule = i == 0 ? SpawnManager.ONSPAWN_RULE.START_TIME_INTERVAL : SpawnManager.ONSPAWN_RULE.ON_PREVIOUS_SALVE_DEATH });
        for (int i = 0; i < 3; i++)
        {
            // Each round waits 3 frames and checks that no later salve has spawned, then kills
            // salve i's only unit so that salve i + 1 can spawn. Single fails if that unit did not
            // appear.
            Play.Do("frames 3");
            Assert.Empty(spawner.salves.Skip(i + 1).SelectMany(s => s.__spawnedUnits));
            spawner.salves[i].__spawnedUnits.Single().GetComponent<Unit>().OnDeath();
        }
    }

    [Fact]
    public void WaveEndsAreNumberedFromOneAndASpawnerWithoutQuotaCountsAsDone()
    {
        Start();
        var ends = new System.Collections.Generic.List<int>();
        // The hook collects each wave-end number. The finally removes it from the static delegate
        // so later tests do not add to this list.
        GlobalHooks.intHook hook = i => ends.Add(i);
        GlobalHooks.onWaveEndDelegate += hook;
        try
        {
            Build("Canon", -5f, 14f);
            Play.Click("Prêt");
            Play.Do("frames 400");
        }
        finally { GlobalHooks.onWaveEndDelegate -= hook; }

        // Only one wave end is reported, numbered 1, and Spawn est never spawned its first salve.
        Assert.Equal(new[] { 1 }, ends);
        Assert.False(GameObject.Find("Spawn est").GetComponent<SpawnManager>().salves[0].IsSpawned());
    }

    [Fact]
    public void AWaveOfASingleUnitEndsWhenItDies()
    {
        Play.Start("Level1");
        // A quota of 10 for the first wave entry is set before the first frames run, and the wave
        // brings a single drone.
        Gm.GetComponent<DataManagerSpawnPoint>().m_pDataWaveValues[0].m_pQuotas[0] = 10;
        Play.Do("frames 2");
        Play.Click("Prêt");
        Play.Do("frames 5");
        // Killing that drone ends the wave: Prêt is back and no drone remains.
        Units("Drone").Single().OnDeath();
        Play.Do("frames 5");
        Assert.Contains("\"Prêt\"", Play.Screen());
        Assert.Empty(Units("Drone"));
    }

    [Fact]
    public void ASpawnerOutOfWavesLeavesTheOthersTheirNextWaveAndTheLastOneWins()
    {
        Play.Start("Level1");
        var director = Gm.GetComponent<DataManagerSpawnPoint>();
        // A wave key that no spawner takes, and an east spawner with two waves only.
        director.m_pDataWavesKeys.Insert(1, "Ouest");
        director.m_pDataWaveValues.Insert(1, new DataSpawn());
        director.m_pDataWaveValues[2].m_pQuotas.RemoveAt(2);
        // Every unit delay is cut to 0.1.
        director.m_pDelayUnit = director.m_pDelayUnit.ConvertAll(d => 0.1f);
        Play.Do("frames 2");
        // For each of the three waves the test clicks Prêt and the counter must show that wave.
        // Then, 20 frames a step, it kills each spawner's first-salve units still in Gm.units
        // until Prêt returns.
        for (int wave = 1; wave <= 3; wave++)
        {
            Play.Click("Prêt");
            Assert.Contains("\"Vague : " + wave + " sur 3\"", Play.Screen());
            for (int i = 0; i < 100 && !Play.Screen().Contains("\"Prêt\""); i++)
            {
                foreach (SpawnManager s in Object.FindObjectsOfType(typeof(SpawnManager)))
                    foreach (Unit u in s.salves[0].__spawnedUnits.Where(g => g).Select(g => g.GetComponent<Unit>()).Where(Gm.units.Contains).ToArray())
                        u.OnDeath();
                Play.Do("frames 20");
            }
        }
        // Spawn nord's quota ends at 70, and 110 frames later the Niveau Suivant button shows.
        Assert.Equal(70f, GameObject.Find("Spawn nord").GetComponent<DynamicSpawn>().quota);
        Play.Do("frames 110");
        Assert.Contains("\"Niveau Suivant\"", Play.Screen());
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void HoveringABuildingThatCanBeCapturedLightsItsZone()
    {
        Start();
        GameObject plane = GameObject.Find("Avant-poste").transform.FindChild("HighLight").gameObject;
        // Hovering the pixel 272, 283 turns the outpost's HighLight child on, and moving to 900,
        // 700 turns it off.
        Play.Do("mouse 272 283");
        Assert.True(plane.activeSelf);
        Play.Do("mouse 900 700");
        Assert.False(plane.activeSelf);
    }

    [Fact]
    public void ASelectedTurretShowsItsAttacksPerSecond()
    {
        Start();
        Play.Do("key PageUp");
        Build("Canon", -5f, 14f);
        Play.Do("click " + On(-5f, 14.5f));
        // The selected Canon's panel shows 0.5 attacks per second in bold.
        Assert.Contains("\"<b>0.5</b>\"", Play.Screen());
    }
}
