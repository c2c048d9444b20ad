/*
 * Runs Level1 and checks the fog texture, minimap draws and clicks, camera moves and bounds,
 * pooled and spam-managed audio, music changes and the editor object. Helpers map world points to
 * GUI pixels, both on screen and on the minimap panel, read fog texels, and find pooled audio
 * sources by clip name. Positions reached through the minimap are compared with a 1.5-unit
 * tolerance, since one panel pixel covers about a world unit.
 */
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using WelreNo;
using Xunit;

// The level's extras: fog of war, minimap and its warnings, audio, the camera's moves, the editor-only object.
public class ExtrasTests
{
    static GameManager Gm { get { return GameManager.Instance; } }
    static Transform Cam { get { return Camera.main.transform; } }

    /// <summary>Where the point shows on screen, in GUI pixels.</summary>
    static string At(Vector3 world)
    {
        // Rounded to whole pixels, with y flipped from screen space to GUI space.
        Vector3 s = Camera.main.WorldToScreenPoint(world);
        return string.Format(CultureInfo.InvariantCulture, "{0:0} {1:0}", s.x, UnityEngine.Screen.height - s.y);
    }

    /// <summary>The minimap panel's pixel for a world point (its camera looks down at the map's centre).</summary>
    static Vector2 Minimap(float x, float z)
    {
        // Engine.SceneObjects returns the minimap camera even though it is inactive. The viewport
        // point is scaled into the panel rect, with y flipped because viewport y grows upward.
        Camera eye = Engine.SceneObjects.First(g => g.tag == "Mini-Map").GetComponent<Camera>();
        Vector3 v = eye.WorldToViewportPoint(new Vector3(x, 0f, z));
        Rect r = Object.FindObjectOfType<GUIMinimap>().rect;
        return new Vector2(r.x + v.x * r.width, r.y + (1f - v.y) * r.height);
    }

    static string OnMinimap(float x, float z)
    {
        Vector2 p = Minimap(x, z);
        return string.Format(CultureInfo.InvariantCulture, "{0:0} {1:0}", p.x, p.y);
    }

    /// <summary>Equal to within the minimap's pixel (about one world unit).</summary>
    static void Near(Vector3 expected, Vector3 actual)
    {
        Assert.True((expected - actual).magnitude < 1.5f, "expected " + expected + ", was " + actual);
    }

    static Unit Spawn(Vector3 at)
    {
        // Places the first built unit prefab at the point and returns its Unit.
        return ((GameObject)Object.Instantiate(Scenes.built.unitPrefabs[0], at, Quaternion.identity)).GetComponent<Unit>();
    }

    /// <summary>Is the fog clear over this point (one texel a world unit, mirrored about the centre)?</summary>
    static bool Seen(float x, float z)
    {
        var fog = (Texture2D)GameObject.Find("FogOfWar").renderer.sharedMaterial.mainTexture;
        // Reads texel (64 - x, 64 - z), with the cast truncating toward zero: (-4, 6) reads texel
        // (68, 58). An alpha of 0 means clear.
        return fog.GetPixel(64 - (int)x, 64 - (int)z).a == 0f;
    }

    [Fact]
    public void TheFogClearsAroundTheHeroAndCoversAgainWhereItLeft()
    {
        Play.Start("Level1");
        Play.Do("frames 2");
        // At the start the area around (-4, 6) is clear while (-4, 30) is fogged.
        Assert.True(Seen(-4f, 6f));
        Assert.False(Seen(-4f, 30f));

        // The first hero is selected and sent to (-4, 30), then on to (-30, 30), and the spot it
        // left fogs over again.
        Play.Do("click " + At(Gm.heroes[0].transform.position), "click " + At(new Vector3(-4f, 0f, 30f)) + " right", "frames 400");
        Assert.True(Seen(-4f, 30f));
        Play.Do("click " + At(new Vector3(-30f, 0f, 30f)) + " right", "frames 400");
        Assert.True(Seen(-30f, 30f));
        Assert.False(Seen(-4f, 30f));
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void TheMinimapShowsItsImageTheUnitsAndTheViewFrame()
    {
        Play.Start("Level1");
        Play.Do("frames 3");
        string screen = Play.Screen();
        Rect r = Object.FindObjectOfType<GUIMinimap>().rect;
        // The minimap image fills the panel rect and two hero icons are drawn. The headquarters
        // icon sits 2 pixels up and left of the origin's minimap point.
        Assert.Contains(string.Format(CultureInfo.InvariantCulture, "Texture       <> at {0:0},{1:0} size {2:0}x{3:0}", r.x, r.y, r.width, r.height), screen);
        Assert.Equal(2, screen.Split('\n').Count(l => l.Contains("<GUI/minimapHero>")));
        Vector2 hq = Minimap(0f, 0f) - new Vector2(2f, 2f);
        Assert.Contains(string.Format(CultureInfo.InvariantCulture, "<GUI/minimapQG> at {0:0},{1:0}", hq.x, hq.y), screen);
        // The view frame's 70 by 1 edge sits 35 pixels left of and 41.5 above the minimap point of
        // (0, -20).
        Vector2 frame = Minimap(0f, -20f) - new Vector2(35f, 22.5f + 19f);
        Assert.Contains(string.Format(CultureInfo.InvariantCulture, "<> at {0:0},{1:0} size 70x1", frame.x, frame.y), screen);
        // FindWithTag finds only active objects, so the minimap camera object is inactive, while
        // the GUI manager is active.
        Assert.False(GameObject.FindWithTag("Mini-Map"));
        Assert.True(GUIManager.Instance.gameObject.activeSelf);
    }

    [Fact]
    public void ABuiltTurretShowsOnTheMinimapWithItsOwnIconWhileSelected()
    {
        Play.Start("Level1");
        // T and a click build a turret at (-5, 14). Its minimap icon changes while it is selected,
        // and the plain icon is back after F1.
        Play.Do("frames 2", "key T", "mouse " + At(new Vector3(-5f, 0f, 14f)), "click " + At(new Vector3(-5f, 0f, 14f)), "frames 2");
        Assert.Contains(GUI.drawn, d => d.texture == "GUI/minimapTourelle");
        Play.Do("click " + At(new Vector3(-5f, 0f, 14.5f)));
        Assert.Contains(GUI.drawn, d => d.texture == "GUI/minimapTourelleSelection");
        Assert.DoesNotContain(GUI.drawn, d => d.texture == "GUI/minimapTourelle");
        Play.Do("key F1");
        Assert.Contains(GUI.drawn, d => d.texture == "GUI/minimapTourelle");
    }

    [Fact]
    public void TheLevelUpSignStandsUprightTurnedToTheCameraAndTheBlastFacesIt()
    {
        Play.Start("Level1");
        Play.Do("frames 2", "key F1", "key PageDown", "frames 1");
        Transform sign = GameObject.Find("NiveauSuperieur(Clone)").transform;
        // The sign's forward points almost straight up and its up axis points away from the
        // camera, and this still holds after 50 frames of panning left.
        Assert.True(sign.forward.y > 0.99f);
        Assert.True(Vector3.Dot(sign.up, sign.position - Cam.position) > 0f);
        Play.Do("hold LeftArrow", "frames 50", "release LeftArrow", "frames 1");
        Assert.True(Vector3.Dot(sign.up, sign.position - Cam.position) > 0f);

        // Instantiates the fx that the Mortier's projectile plays on destroy. One frame later its
        // forward lines up with the camera's up.
        var blast = (GameObject)Object.Instantiate(Scenes.built.unitPrefabs.First(p => p.name == "Mortier").GetComponent<AttackHandler>().outputObject.GetComponent<PlayScaledAnimationOnDestroy>().fx);
        Play.Do("frames 1");
        Assert.True(Vector3.Dot(blast.transform.forward, Cam.up) > 0.99f);
    }

    [Fact]
    public void AClickOnTheMinimapMovesTheCameraThereAndADragFollows()
    {
        Play.Start("Level1");
        // A click on the minimap point (0, 30) puts the camera 35 high over it, and dragging
        // carries it to (-20, 10).
        Play.Do("frames 3", "click " + OnMinimap(0f, 30f));
        Near(new Vector3(0f, 35f, 30f), Cam.position);
        Play.Do("drag " + OnMinimap(0f, 30f) + " " + OnMinimap(-20f, 10f));
        Near(new Vector3(-20f, 35f, 10f), Cam.position);
    }

    [Fact]
    public void ARightClickOnTheMinimapSendsTheSelectionThere()
    {
        Play.Start("Level1");
        // The selected second hero goes to (30, -20) after a right click on the minimap, while the
        // camera stays at (0, 35, -20).
        Play.Do("frames 3", "click " + At(Gm.heroes[1].transform.position), "click " + OnMinimap(30f, -20f) + " right", "frames 400");
        Near(new Vector3(30f, 0f, -20f), Gm.heroes[1].transform.position);
        Assert.Equal(new Vector3(0f, 35f, -20f), Cam.position);
        // There the order ends, and one queued behind it with Shift starts.
        Assert.Empty(Gm.heroes[1].orders);
        // With Shift held, two minimap right clicks queue (20, -20) and then (20, -10). 200 frames
        // later the hero is at the last one.
        Play.Do("hold LeftShift", "click " + OnMinimap(20f, -20f) + " right", "click " + OnMinimap(20f, -10f) + " right", "release LeftShift", "frames 200");
        Near(new Vector3(20f, 0f, -10f), Gm.heroes[1].transform.position);
    }

    [Fact]
    public void TheCameraMovesByArrowKeysScreenEdgesHeightKeysAndTheWheel()
    {
        Play.Start("Level1");
        Play.Do("frames 2", "hold UpArrow", "frames 30", "release UpArrow");
        // Up arrow moves the camera forward at height 35, and the mouse at x 1022 near the right
        // edge pans right. Home raises it to the 40 ceiling, and one wheel step moves it 20 along
        // the view direction.
        Assert.True(Cam.position.z > -15f && Cam.position.y == 35f);
        Play.Do("mouse 1022 300", "frames 30", "mouse 500 300");
        Assert.True(Cam.position.x > 5f);
        Play.Do("hold Home", "frames 200", "release Home");
        Assert.Equal(40f, Cam.position.y);
        Vector3 before = Cam.position;
        Play.Do("scroll 1");
        Near(before + Cam.forward * 20f, Cam.position);
    }

    [Fact]
    public void TheCameraStaysOverTheMapAndBetweenItsHeights()
    {
        Play.Start("Level1");
        // Holding left and End for 600 frames stops the camera at x -43 and height 8, and the
        // wheel cannot take it below 8.
        Play.Do("frames 2", "hold LeftArrow", "hold End", "frames 600", "release LeftArrow", "release End");
        Assert.Equal(-43f, Cam.position.x);
        Assert.Equal(8f, Cam.position.y);
        Play.Do("scroll 5");
        Assert.Equal(8f, Cam.position.y);
    }

    [Fact]
    public void KeysCentreTheCameraOnTheHeadquartersAndOnTheSelectedUnit()
    {
        Play.Start("Level1");
        Play.Do("frames 2", "click " + At(Gm.heroes[1].transform.position), "click " + OnMinimap(30f, 30f), "key F");
        // F centres the camera on the selected second hero at (4, 0, 6). It sits back along its
        // view, forward scaled by 35 / -forward.y, so it ends 35 above the point. Space then
        // centres it on the headquarters at the origin.
        Near(new Vector3(4f, 0f, 6f) - Cam.forward * (35f / -Cam.forward.y), Cam.position);
        Play.Do("key Space");
        Near(Vector3.zero - Cam.forward * (35f / -Cam.forward.y), Cam.position);
    }

    static AudioSource Pooled(string clip)
    {
        // Searches the active AudioAgent objects for a source whose clip name is "Sounds/" plus
        // the given name, and returns null if there is none.
        return Object.FindObjectsOfType(typeof(AudioAgent)).Cast<AudioAgent>().Select(a => a.audio).FirstOrDefault(a => a.clip && a.clip.name == "Sounds/" + clip);
    }

    [Fact]
    public void AnAttackOnTheHeadquartersPingsTheMinimapWarnsThroughThePoolAndTurnsTheMusic()
    {
        Play.Start("Level1");
        // The heroes near the headquarters are boxed and sent to (-30, 30), then three drones at z
        // -6 are ordered to attack the headquarters. Frames run until its life drops from 100, for
        // at most 400 frames.
        Play.Do("frames 2", "drag " + At(new Vector3(-8f, 0f, 10f)) + " " + At(new Vector3(8f, 0f, 2f)), "click " + At(new Vector3(-30f, 0f, 30f)) + " right", "frames 260");
        for (int x = -2; x <= 2; x += 2)
            Spawn(new Vector3(x, 0f, -6f)).AddOrder(new Order(Order.Type.Attack, Vector3.zero, Gm.headQuarter.gameObject), false);
        for (int i = 0; i < 400 && Gm.headQuarter.defendHandler.pointsQuantifiers[0].value == 100f; i++) Play.Do("frames 1");
        Assert.Contains("<GUI/minimapCircle>", Play.Screen());
        AudioSource warn = Pooled("warnHQ");
        Assert.True(warn.isPlaying && Pooled("warnHQVoice").isPlaying);
        // Both warning sounds play, with the warnHQ source parented to the camera. 100 frames
        // later it is inactive, back under the pool and no longer found, and the music has
        // switched to loop2.
        Assert.Same(Cam, warn.transform.parent);

        Play.Do("frames 100");
        Assert.False(warn.gameObject.activeSelf);
        Assert.Same(AudioPool.Instance.transform, warn.transform.parent);
        Assert.Null(Pooled("warnHQ"));
        AudioSource music = GameObject.Find("Ambiance").audio;
        Assert.Equal("Sounds/loop2", music.clip.name);
        Assert.True(music.isPlaying);
    }

    [Fact]
    public void AnEnemyShowsOnTheMinimapUntilItDiesThenCriesOneOfItsClips()
    {
        Play.Start("Level1");
        Play.Do("frames 2");
        Unit drone = Spawn(new Vector3(-4f, 0f, 0f));
        Play.Do("frames 1");
        // The enemy icon count includes the new drone. The first hero attacks it, 10 frames a step
        // for up to 300 frames, until it is destroyed.
        int enemies = Regex.Matches(Play.Screen(), "<GUI/minimapEnemy>").Count;
        Assert.True(enemies > 0);
        Play.Do("click " + At(Gm.heroes[0].transform.position), "click " + At(drone.transform.position) + " right");
        for (int i = 0; i < 30 && drone; i++) Play.Do("frames 10");
        Assert.False(drone);
        Assert.Equal(enemies - 1, Regex.Matches(Play.Screen(), "<GUI/minimapEnemy>").Count);
        // One of the two death clips plays unmuted from a pooled source that has an
        // AudioSpamAgent.
        AudioSource cry = Pooled("death1") ?? Pooled("death2");
        Assert.True(cry.isPlaying && !cry.mute);
        Assert.NotNull(cry.GetComponent<AudioSpamAgent>());
    }

    [Fact]
    public void APooledSoundGoesBackToThePoolOfItsModel()
    {
        Play.Start("Level1");
        Play.Do("frames 2");
        AudioClip clip = (AudioClip)Resources.Load("Sounds/test", typeof(AudioClip));
        // After 60 frames the first source is handed out again for the same clip. A last argument
        // of 0 gives a source without an AudioSpamAgent.
        AudioSource first = AudioPool.Instance.Play(Vector3.zero, clip, 1);
        Play.Do("frames 60");
        Assert.Same(first, AudioPool.Instance.Play(Vector3.zero, clip, 1));
        Assert.Null(AudioPool.Instance.Play(Vector3.zero, clip, 0).GetComponent<AudioSpamAgent>());
    }

    [Fact]
    public void TheSpamManagerKeepsOnlyTheNearestSoundsOfAChannel()
    {
        Play.Start("Level1");
        Play.Do("frames 2");
        AudioClip clip = (AudioClip)Resources.Load("Sounds/test", typeof(AudioClip));
        // Three sounds with last argument 1 are played 10, 20 and 30 units from the camera. After
        // a frame the two nearest play and the farthest is muted.
        AudioSource near = AudioPool.Instance.Play(Cam.position + new Vector3(10f, 0f, 0f), clip, 1);
        AudioSource mid = AudioPool.Instance.Play(Cam.position + new Vector3(0f, 0f, 20f), clip, 1);
        AudioSource far = AudioPool.Instance.Play(Cam.position + new Vector3(-30f, 0f, 0f), clip, 1);
        Play.Do("frames 1");
        Assert.False(near.mute);
        Assert.False(mid.mute);
        Assert.True(far.mute);
    }

    [Fact]
    public void AnAlarmRingsOneOfItsClipsWhenAMachineComesNearTheHeadquarters()
    {
        Play.Start("Level1");
        Play.Do("frames 2");
        AudioSource siren = GameObject.Find("Alarme").audio;
        // A drone at (0, -30) is ordered to attack the headquarters. The siren is silent after 150
        // frames and ringing after 250, using one of two alarm clips at a volume from 0.8 to 1.
        Unit drone = Spawn(new Vector3(0f, 0f, -30f));
        drone.AddOrder(new Order(Order.Type.Attack, Vector3.zero, Gm.headQuarter.gameObject), false);
        Play.Do("frames 150");
        Assert.False(siren.isPlaying);
        Play.Do("frames 100");
        Assert.True(siren.isPlaying);
        Assert.Contains(siren.clip.name, new[] { "Sounds/alarm1", "Sounds/alarm2" });
        Assert.InRange(siren.volume, 0.8f, 1f);
    }

    [Fact]
    public void AWavePingsItsSpawnerOnTheMinimapAndStartsTheBattleMusic()
    {
        Play.Start("Level1");
        Play.Do("frames 2");
        Play.Click("Prêt");
        Play.Do("frames 1");
        // One frame after Prêt exactly one ping is drawn, centred on the minimap point of the only
        // spawner whose first salve spawned.
        GUIDraw ping = GUI.drawn.Single(d => d.texture == "GUI/minimapCircle");
        Vector3 spawner = Object.FindObjectsOfType(typeof(SpawnManager)).Cast<SpawnManager>().Single(s => s.salves[0].IsSpawned()).transform.position;
        Assert.Equal(Minimap(spawner.x, spawner.z), ping.rect.center);
        Assert.Same(Cam, Pooled("warnSpawn").transform.parent);
        AudioSource music = GameObject.Find("Ambiance").audio;
        // The music starts with introFight and has moved on to loop1 160 frames later.
        Assert.Equal("Sounds/introFight", music.clip.name);
        Play.Do("frames 160");
        Assert.Equal("Sounds/loop1", music.clip.name);
        Assert.True(music.isPlaying);
    }

    [Fact]
    public void TheEditorOnlyObjectTurnsItselfOffInPlay()
    {
        Play.Start("Level1");
        Play.Do("frames 1");
        GameObject editor = Engine.SceneObjects.First(g => g.name == "Editor");
        // After one frame the Editor object is inactive, its EditorManager has no tools, and its
        // GridTool width is 1.
        Assert.False(editor.activeSelf);
        Assert.Empty(editor.GetComponent<EditorManager>().GetTools());
        Assert.Equal(1f, editor.GetComponent<GridTool>().width);
        Assert.Empty(Engine.exceptions);
    }
}
