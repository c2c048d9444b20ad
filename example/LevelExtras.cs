using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using WelreNo;

public static partial class Scenes
{
    const int IgnoreRaycast = 2;    // hit only by rays that ask for this layer

    /// <summary>Fog of war, minimap and its warnings, audio, the camera's moves, and the editor-only tools.</summary>
    static partial void Extras(Level level)
    {
        GameObject camera = ExtrasTagged("MainCamera");
        List<Unit> own = new List<Unit>(level.heroes);
        own.Add(level.hq);

        // Audio first: the spam manager before the pool, whose spam-limited model registers with it when it is made.
        GameObject audio = Obj("Audio");
        Add<AudioSpamManager>(audio, s => s.channels = new[] { new AudioSpamManager.Channel { maxInstances = 2 } });
        GameObject sound = Engine.NewPrefab("PooledSound");
        Add<AudioAgent>(sound);
        GameObject spamSound = Engine.NewPrefab("PooledSpamSound");
        Add<AudioAgent>(spamSound);
        Add<AudioSpamAgent>(spamSound, s => { s.source = spamSound.audio; s.channel = 0; });
        Add<AudioPool>(audio, p => { p.models = new[] { sound, spamSound }; p.countPerModel = 4; });
        level.objects.Add(audio);

        // The battle music follows the waves and the headquarters' health.
        GameObject music = Obj("Ambiance");
        Add<Ambianceur>(music, a =>
        {
            a.source = Add<AudioSource>(music);
            a.introFightDelay = 2f;
            a.introFight = ExtrasClip("introFight");
            a.outroFight = ExtrasClip("outroFight");
            a.loop1 = ExtrasClip("loop1");
            a.loop2 = ExtrasClip("loop2");
            a.loop3 = ExtrasClip("loop3");
            a.outroWin = ExtrasClip("outroWin");
            a.outroLose = ExtrasClip("outroLose");
        });
        level.objects.Add(music);

        // An alarm rings when machines come near the headquarters.
        GameObject alarm = Obj("Alarme");
        alarm.layer = IgnoreRaycast;
        Add<BoxCollider>(alarm, c => { c.isTrigger = true; c.size = new Vector3(24f, 2f, 24f); });
        AudioSource siren = Add<AudioSource>(alarm, a => a.volume = 0.8f);
        Add<AudioRandomizerOnTrigger>(alarm, t =>
        {
            t.clips.source = siren;
            t.clips.clips = new[] { ExtrasClip("alarm1"), ExtrasClip("alarm2") };
            t.clips.addRandomVolume = 0.2f;
            t.anyTags = Mechanic;
        });
        level.objects.Add(alarm);

        // Dying enemies cry out through the spam-limited pooled sources.
        foreach (GameObject prefab in level.unitPrefabs)
            Add<PlayAudioRandomClipModelOnDestroy>(prefab, p => p.clipModel = new AudioRandomClipModel { clips = new[] { ExtrasClip("death1"), ExtrasClip("death2") }, model = 1 });

        // Fog of war: a flat box over the map, out of the way of the clicks, whose texture the player's units reveal.
        GameObject fog = Obj("FogOfWar", null, 0f, 3f, 0f);
        fog.layer = IgnoreRaycast;
        fog.transform.localScale = new Vector3(128f, 0.1f, 128f);
        Add<BoxCollider>(fog);
        var fogTexture = new Texture2D(128, 128) { name = "FogOfWar" };
        var fogMaterial = new Material(Shader.Find("Transparent/Diffuse")) { name = "FogOfWar", mainTexture = fogTexture };
        Add<Renderer>(fog, r => r.sharedMaterials = new[] { fogMaterial });
        Add<FogOfWarMaster>(fog, f =>
        {
            f.mode = FogOfWarMaster.Mode.OnSightOnly;
            f.visibleColor = Color.clear;
            f.hiddenColor = Color.black;
            f.fogLayer = 1 << IgnoreRaycast;
            f.groundLayer = level.gm.groundLayer;
        });
        level.objects.Add(fog);
        FogOfWarMaster master = fog.GetComponent<FogOfWarMaster>();
        foreach (GameObject root in level.objects)
            foreach (Capture radar in root.GetComponentsInChildren<Capture>(true))
                if (radar.radarBuilding)
                    Add<DisableFogOfWar>(radar.gameObject, d => d.FOW = master);
        foreach (Unit u in own)
            Add<FogOfWarSlave>(u.gameObject);

        // The minimap: a camera looking straight down over the map, and the panel that shows what it saw.
        GameObject miniCamera = Obj("MinimapCamera", null, 0f, 60f, 0f);
        miniCamera.tag = "Mini-Map";
        miniCamera.transform.rotation = Quaternion.Euler(90f, 0f, 0f);
        Camera eye = Add<Camera>(miniCamera, c => { c.orthographic = true; c.orthographicSize = 60f; });
        Add<MinimapTextureGenerator>(miniCamera);
        level.objects.Add(miniCamera);
        GUIMinimap minimap = Add<GUIMinimap>(level.gui, m =>
        {
            m.rect = new Rect(0.6f, 0.85f, 0.146f, 0.146f);
            m.minimapMaterial = new Material(Shader.Find("Unlit/Texture")) { name = "Minimap" };
            m.camWidth = 70f;
            m.camHeight = 45f;
            m.camYOffset = 19f;
            m.enabled = true;
            // The units placed in the scene are listed here; the ones made in play carry an agent.
            foreach (Unit u in own)
                m.icons.Add(new GUIMinimap.Icon { gameObject = u.gameObject, icon = Tex(u == level.hq ? "minimapQG" : "minimapHero") });
        });
        foreach (GameObject prefab in level.unitPrefabs)
            Add<GUIMinimapAgent>(prefab, a => { a.normalIcon = Tex("minimapEnemy"); a.selectedIcon = Tex("minimapEnemySelection"); });
        foreach (GameManager.Turret turret in level.gm.turrets)
            Add<GUIMinimapAgent>(turret.gameObject, a => { a.normalIcon = Tex("minimapTourelle"); a.selectedIcon = Tex("minimapTourelleSelection"); });

        // Warnings: the headquarters under attack, and each spawner starting a wave.
        Add<MinimapWarnOnDefend>(level.hq.gameObject, w =>
        {
            w.minimap = minimap;
            w.cameraMinimap = eye;
            w.audioWarn = new AudioClipModel { clip = ExtrasClip("warnHQ"), model = 0 };
            w.audioWarn2 = new AudioClipModel { clip = ExtrasClip("warnHQVoice"), model = 0 };
            w.idleTimeBeforeNextWarn = 5f;
            w.minimapWarn = ExtrasWarn();
        });
        foreach (GameObject root in level.objects.ToArray())
            foreach (SpawnManager spawner in root.GetComponentsInChildren<SpawnManager>(true))
                if (spawner.GetComponent<MinimapWarnOnSpawn>() == null)
                    Add<MinimapWarnOnSpawn>(spawner.gameObject, w =>
                    {
                        w.minimap = minimap;
                        w.cameraMinimap = eye;
                        w.audioWarn = new AudioClipModel { clip = ExtrasClip("warnSpawn"), model = 0 };
                        w.minimapWarn = ExtrasWarn();
                    });

        // The camera: moved by keys, screen edges and the wheel; snapped to the headquarters or the selection by key.
        if (camera != null && camera.GetComponent<CameraMover>() == null)
            Add<CameraMover>(camera, m =>
            {
                m.speedAcceleration = new AnimationCurve(new Keyframe(0f, 10f), new Keyframe(2f, 30f));
                m.floorBorder = 8f;
                m.ceilingBorder = 40f;
                m.zoomSpeed = 20f;
            });
        Add<SnapHeadQuarterCommand>(level.shortcuts, c => { c.type = EventType.KeyDown; c.keycode = KeyCode.Space; c.headQuarter = level.hq.transform; });
        Add<CameraFocusFirstOfSelectionCommand>(level.shortcuts, c => { c.type = EventType.KeyDown; c.keycode = KeyCode.F; });

        // The designer's editor-only object: its tools stay in the scene, and it turns itself off in play.
        GameObject editor = Obj("Editor");
        Add<EditorManager>(editor);
        Add<GridTool>(editor, g => g.border = 50f);
        Add<UnitCreatorTool>(editor);
        Add<SkillsEditor>(Obj("SkillsEditor", editor));
        Add<UnitsEditor>(Obj("UnitsEditor", editor));
        level.objects.Add(editor);
    }

    static GameObject ExtrasTagged(string tag)
    {
        return Engine.SceneObjects.FirstOrDefault(g => g.tag == tag);
    }

    static AudioClip ExtrasClip(string name) { return (AudioClip)Resources.Load("Sounds/" + name, typeof(AudioClip)); }

    static GUIMinimap.WarnSpawn ExtrasWarn()
    {
        return new GUIMinimap.WarnSpawn { texture = Tex("minimapWarn"), circle = Tex("minimapCircle"), maxRepeat = 3, speedScale = 1.5f, maxSize = 40f, scale = 0.01f };
    }
}
