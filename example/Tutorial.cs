using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using WelreNo;

public static partial class Scenes
{
    /// <summary>
    /// The tutorial: the first level's map with its wave director off, lesson salves on the spawners, and the script
    /// that teaches the game step by step before it loads the first level.
    /// </summary>
    static void Tutorial() { BuildLevel(TutorialScene); }

    static void TutorialScene(Level level)
    {
        // The script starts the salves itself: the wave director is unchecked, and the spawners hold the lessons.
        level.gm.GetComponent<DataManagerSpawnPoint>().enabled = false;
        SpawnManager[] spawners = level.objects.SelectMany(o => o.GetComponentsInChildren<SpawnManager>(true)).ToArray();
        BuildingsSystem[] zones = level.objects.SelectMany(o => o.GetComponentsInChildren<BuildingsSystem>(true)).ToArray();
        spawners[0].salves = new List<SpawnManager.GroupUnits> { TutorialSalve(level, spawners[0], 1), TutorialSalve(level, spawners[0], 2),
            TutorialSalve(level, spawners[0], 3), TutorialSalve(level, spawners[0], 2) };
        spawners[1].salves = new List<SpawnManager.GroupUnits> { TutorialSalve(level, spawners[1], 2) };
        // The hero picks its first power in the lesson; the money pays the four turrets and the upgrade the lessons ask for.
        level.heroes[0].GetComponent<Skills>().slots[0].instantiateAtStart = false;
        level.gm.resourceManagers[0].resources[0] = 800f;

        Add<TutorialScript>(level.gui, t =>
        {
            t.enabled = true;
            t.m_pPlayer = level.heroes[0].gameObject;
            t.m_pGUIManager = level.gui;
            t.m_pMainCamera = ExtrasTagged("MainCamera");
            t.m_pBuildingHQ = level.hq.gameObject;
            t.m_pBuildingStart = zones[0].buildings[0];
            t.m_pSpawnPoint = spawners[0].gameObject;
            t.m_pSpawnPoint2 = spawners[1].gameObject;
            t.m_pZone1 = zones[0].gameObject;
            // The second lesson's zone holds the turret positions that it asks to fill.
            t.m_pZone2 = zones.First(z => z.name == "Zone bastion").gameObject;
            t.m_pTextureHighLight = new GUIStyle { name = "Tutoriel", fontSize = 18, font = (Font)Resources.Load("Fonts/Vague", typeof(Font)) };
            t.m_pHightLight = Tex("highlight");
            t.timeFlash = 0.4f;
        });
    }

    /// <summary>A lesson salve: that many of the first enemy, spawned once when the script starts it, with the spawner's orders.</summary>
    static SpawnManager.GroupUnits TutorialSalve(Level level, SpawnManager spawner, int count)
    {
        return new SpawnManager.GroupUnits
        {
            units = Enumerable.Repeat(level.unitPrefabs[0], count).ToList(),
            maxCounter = count,
            orders = new List<Order>(spawner.salves[0].orders),
            onSpawnRule = SpawnManager.ONSPAWN_RULE.START_TIME_INTERVAL,
            timeBetweenSpawn = 1f,
        };
    }
}
