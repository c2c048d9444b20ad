/*
 * Drives the splash screen, the main menu and the menus inside a level through Play. A test loads
 * a scene, runs frames and types mouse, click and key commands, then checks the screen dump,
 * GUI.drawn, audio sources, PlayerPrefs and engine settings. Play.Do and Play.Click return a log
 * in which a scene load shows as "[scene Name]", so loads are checked from that text. Tests that
 * change the resolution or the volume set them back at the end.
 */
using System.Linq;
using UnityEngine;
using WelreNo;
using Xunit;

// The splash, the main menu and its screens, through the example's scenes and typed input.
public class MenuTests
{
    /// <summary>
    /// Returns the first live object of type T, or null when there is none.
    /// </summary>
    static T Find<T>() where T : Object { return (T)Object.FindObjectOfType(typeof(T)); }
    /// <summary>
    /// Throws if no object has that name, because GameObject.Find then gives null.
    /// </summary>
    static AudioSource Sound(string name) { return GameObject.Find(name).GetComponent<AudioSource>(); }

    [Fact]
    public void TheSplashFadesTheLogoLightsTheLampsThenLoadsTheMainMenu()
    {
        Play.Start("Splash");
        // Frame counts mark the splash's stages: by frame 40 the logo sound plays and by frame 80
        // the logo is drawn.
        Play.Do("frames 40");
        Assert.True(Sound("JalvarelSound").isPlaying);
        Play.Do("frames 40");
        Assert.Contains("<GUI/LogoJalvarel>", Play.Screen());
        // By frame 290 the drone lamp is at intensity 5 and the first lamp flickers; the main menu
        // loads within the next 300 frames.
        Play.Do("frames 210");
        Assert.Equal(5f, GameObject.Find("LightLogoDrone2").GetComponent<Light>().intensity);
        Assert.True(GameObject.Find("LightLogoDrone0").GetComponent<flickeringLight>().enabled);
        Assert.Contains("[scene MainMenu]", Play.Do("frames 300"));
    }

    [Fact]
    public void EscapeSkipsTheSplash()
    {
        Play.Start("Splash");
        // Escape after 5 frames loads MainMenu without waiting for the timed sequence.
        Assert.Contains("[scene MainMenu]", Play.Do("frames 5", "key Escape"));
    }

    [Fact]
    public void TheIntroShowsTheMenuWheelAndThemeAndTheSkinIsApplied()
    {
        Play.Start("MainMenu");
        Play.Do("frames 2");
        string screen = Play.Screen();
        Assert.Contains("\"Jouer\"", screen);
        Assert.Contains("<GUI/wheel1>", screen);
        Assert.True(Sound("theme").isPlaying);
        // By the second frame the LogoTransition object must be gone.
        Assert.Null(GameObject.Find("LogoTransition"));
        // Assert.Same: GUI.skin must be the very skin object the GameManager holds.
        Assert.Same(Find<GameManager>().skin, GUI.skin);
    }

    [Fact]
    public void AMenuButtonOpensItsScreenWithAClickAndTheHoverSoundPlaysOnce()
    {
        Play.Start("MainMenu");
        Play.Do("frames 2");
        // Play.At gives the screen point of a labelled control; hovering it must play the hover
        // sound and draw the hover background.
        Play.Do("mouse " + Play.At("Options"));
        Assert.True(Sound("hoverMenu").isPlaying);
        Assert.Contains("<GUI/backgroundHoverButton>", Play.Screen());
        Play.Click("Options");
        Assert.True(Sound("clickMenu").isPlaying);
        Assert.Contains("\"Vidéo\"", Play.Screen());
        // Jouer is still drawn while the Options screen is open.
        Assert.Contains("\"Jouer\"", Play.Screen());
    }

    [Fact]
    public void TheBackgroundWheelsSpinWithTheMouseAndTheTitleHidesASound()
    {
        Play.Start("MainMenu");
        // Moving the mouse from 500,500 to 400,450 must turn the first rotating point.
        Play.Do("frames 2", "mouse 500 500", "mouse 400 450");
        Assert.NotEqual(0f, GameObject.Find("RotatingPoint1").GetComponent<RotatableGUIItem>().angle);
        Assert.False(Sound("easterEgg").isPlaying);
        // The easter egg sound starts only once the mouse is at 100,80.
        Play.Do("mouse 100 80");
        Assert.True(Sound("easterEgg").isPlaying);
    }

    [Fact]
    public void ANewGameInAFreeSlotRecordsTheSlotAndStartsTheFirstLevel()
    {
        Play.Start("MainMenu");
        Play.Do("frames 2");
        Play.Click("Jouer");
        // The test expects three slots labelled Nouvelle partie.
        Assert.Equal(3, GUI.drawn.Count(d => d.text == "Nouvelle partie"));
        // Clicking at 500,300 takes slot 1, which is stored in usingSlot, and shows the Mission 0
        // briefing.
        Play.Do("click 500 300");
        Assert.Equal(1, PlayerPrefs.GetInt("usingSlot"));
        Assert.Contains("\"Mission 0\"", Play.Screen());
        Play.Click("Start");
        Assert.Contains("\"GO\"", Play.Screen());
        // GO shows after Start, and Level1 loads within 60 frames.
        Assert.Contains("[scene Level1]", Play.Do("frames 60"));
    }

    [Fact]
    public void ASavedSlotLoadsItsLevel()
    {
        Play.Start("MainMenu");
        // The save is written before the menu's first frames; the test expects slot 2 to offer
        // Charger with the level name Premier contact.
        PlayerPrefs.SetString("save2", "2&");
        Play.Do("frames 2");
        Play.Click("Jouer");
        Play.Click("Charger\nPremier contact");
        Assert.Equal(2, PlayerPrefs.GetInt("usingSlot"));
        Assert.Contains("\"Premier contact\"", Play.Screen());
    }

    [Fact]
    public void LevelSelectionOffersTheVisibleLevelsAndLoadsAnEnabledOne()
    {
        Play.Start("MainMenu");
        Play.Do("frames 2");
        Play.Click("Niveaux");
        // Contre-attaque is drawn disabled, so clicking it must open no mission screen.
        Assert.False(GUI.drawn.First(d => d.text == "Contre-attaque").enabled);
        Play.Click("Contre-attaque");
        Assert.DoesNotContain("Mission", Play.Screen());
        Play.Click("Premier contact");
        // -1 is only the default read when the key is missing; choosing Premier contact stores 0.
        Assert.Equal(0, PlayerPrefs.GetInt("nextLevel", -1));
        Assert.Contains("\"Mission 0\"", Play.Screen());
    }

    [Fact]
    public void VideoOptionsShowTheCurrentResolutionAndApplyTheChosenOne()
    {
        Play.Start("MainMenu");
        Play.Do("frames 2");
        Play.Click("Options");
        Play.Click("Vidéo");
        // The toggle of the current resolution reports the value "on".
        Assert.Equal("on", GUI.drawn.First(d => d.text == "1024x768").value);
        Play.Click("1600x1200");
        Play.Click("x4");
        Play.Click("Full Screen");
        // Apply must set 1600x1200 in full screen with 4x antialiasing.
        Play.Click("Apply");
        Assert.Equal(1600, Screen.width);
        Assert.Equal(1200, Screen.height);
        Assert.True(Screen.fullScreen);
        Assert.Equal(4, QualitySettings.antiAliasing);
        // Restores 1024x768 windowed, the size the HUD tests' coordinates assume.
        Screen.SetResolution(1024, 768, false);
    }

    [Fact]
    public void AudioOptionsSetTheVolumeAndSpeakerModeThenGoBack()
    {
        Play.Start("MainMenu");
        Play.Do("frames 2");
        Play.Click("Options");
        Play.Click("Audio");
        GUIDraw slider = GUI.drawn.First(d => d.kind == "Slider");
        // Clicks a quarter of the way along the first slider, 5 pixels below its top; invariant
        // culture keeps a dot in fractional coordinates.
        Play.Do(string.Format(System.Globalization.CultureInfo.InvariantCulture, "click {0} {1}", slider.rect.x + slider.rect.width / 4, slider.rect.y + 5));
        // The volume must read 0.25 to one decimal place.
        Assert.Equal(0.25f, AudioListener.volume, 1);
        Play.Click("Mono");
        Assert.Equal(AudioSpeakerMode.Mono, AudioSettings.speakerMode);
        // Retour goes back one screen, to the Options screen where Vidéo is listed.
        Play.Click("Retour");
        Assert.Contains("\"Vidéo\"", Play.Screen());
        // Restores full volume for later tests.
        AudioListener.volume = 1f;
    }

    [Fact]
    public void TheEncyclopediaShowsHeroesWithTheirSkillsTurretsWithTheirStatsAndEnemies()
    {
        Play.Start("MainMenu");
        Play.Do("frames 2");
        Play.Click("Encyclopédie");
        Play.Click("Personnages");
        // Entries are clicked at fixed spots: 400,260 opens the first and 550,260 the second; each
        // Retour goes back one screen.
        Play.Do("click 400 260");
        Assert.Contains("<ScriptEngine/SkillModels/Charge_lvl1/Charge_lvl1>", Play.Screen());
        // Hovering at 300,255 over the skill must show its tip, whose name is in bold.
        Play.Do("mouse 300 255");
        Assert.Contains("\"<b>Charge</b>", Play.Screen());
        Play.Click("Retour");
        Play.Do("click 550 260");
        Assert.Contains("<ScriptEngine/SkillModels/Turret_lvl1/Turret_lvl1>", Play.Screen());
        Play.Click("Retour");
        Play.Click("Retour");
        Play.Click("Tourelles");
        Play.Do("click 400 260");
        string turret = Play.Screen();
        // In the dump, each turret stat appears as a label next to its icon.
        Assert.Contains("\"12\" <GUI/attackDamageIcon>", turret);
        Assert.Contains("\"15\" <GUI/attackRangeIcon>", turret);
        Assert.Contains("\"2\" <GUI/attackSpeedIcon>", turret);
        Play.Click("Retour");
        Play.Click("Retour");
        Play.Click("Ennemis");
        Play.Do("click 400 260");
        Assert.Contains("\"Rapide et fragile.\"", Play.Screen());
    }

    [Fact]
    public void TheHeroEncyclopediaLeavesTheSkinsLabelSizeAsItWas()
    {
        Play.Start("MainMenu");
        // The label style is read from the skin before the menu runs.
        GUIStyle label = Find<GameManager>().skin.label;
        int size = label.fontSize;
        Play.Do("frames 2");
        Play.Click("Encyclopédie");
        Play.Click("Personnages");
        Assert.Contains("\"Ingénieur\"", Play.Screen());
        // The same style object must keep its font size after the hero encyclopedia has drawn with
        // it.
        Assert.Equal(size, label.fontSize);
    }

    [Fact]
    public void CreditsListTheStudentsAndQuitEndsTheProgram()
    {
        Play.Start("MainMenu");
        Play.Do("frames 2");
        Play.Click("Crédits");
        Assert.Contains("\"Graphisme\"", Play.Screen());
        Play.Click("Quitter");
        // Quitting is checked through Engine.quitRequested.
        Assert.True(Engine.quitRequested);
    }
}

// The pause menu and the end screens of a level.
public class InGameMenuTests
{
    [Fact]
    public void EscapeOpensThePauseMenuWhichStopsTimeAndEscapeResumes()
    {
        Play.Start("Level1");
        // Escape must show Resume and set timeScale to 0; a second Escape must hide it and set
        // timeScale back to 1.
        Play.Do("frames 2", "key Escape");
        Assert.Contains("\"Resume\"", Play.Screen());
        Assert.Equal(0f, Time.timeScale);
        Play.Do("key Escape");
        Assert.DoesNotContain("\"Resume\"", Play.Screen());
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void ThePauseMenuOpensTheOptionsAndGoesBackToTheMainMenu()
    {
        Play.Start("Level1");
        Play.Do("frames 2", "key Escape");
        Play.Click("Options");
        Play.Click("Audio");
        Play.Click("Retour");
        Play.Click("Retour");
        // The two Retour clicks lead from Audio back to the pause menu, where Main Menu is
        // offered.
        Assert.Contains("\"Main Menu\"", Play.Screen());
        Play.Click("Main Menu");
        Assert.Equal("MainMenu", Engine.loadedLevelName);
        // timeScale must be 1 again after leaving the paused level.
        Assert.Equal(1f, Time.timeScale);
        // The death cries of the level's enemies went with the level.
        Play.Do("frames 20");
        // Twenty frames after the load, no object whose name starts with Pooled may remain, and
        // nothing may have thrown.
        Assert.DoesNotContain(Engine.SceneObjects, g => g.name.StartsWith("Pooled"));
        Assert.Empty(Engine.exceptions);
    }

    [Fact]
    public void TheShortcutKeysShowOnTheOrderPanelAndByTheHeroPortraits()
    {
        Play.Start("Level1");
        Play.Do("frames 2");
        string screen = Play.Screen();
        // Shortcut labels are drawn at fixed positions: M and H on the order panel, F2 beside a
        // portrait.
        Assert.Contains("Label         \"M\" at 768,637", screen);
        Assert.Contains("Label         \"H\" at 934,687", screen);
        Assert.Contains("Label         \"F2\" at 72,143", screen);
    }

    [Fact]
    public void TheVictoryScreenShowsTheVictoryImage()
    {
        Play.Start("Level1");
        Play.Do("frames 2");
        // The wave-end hook is called directly with 3; 101 frames later the victory screen must
        // show its image and not the defeat one.
        GlobalHooks.onWaveEndDelegate(3);
        Play.Do("frames 101");
        string screen = Play.Screen();
        Assert.Contains("\"Victoire\"", screen);
        Assert.Contains("<GUI/victoryImage>", screen);
        Assert.DoesNotContain("<GUI/defeatImage>", screen);
    }

    [Fact]
    public void TheDefeatScreenRetriesTheLevelWithTimeRunningAgain()
    {
        Play.Start("Level1");
        Play.Do("frames 2");
        // Setting the headquarters' first pool to 1 must bring up the defeat screen on the next
        // frame, with time stopped.
        GameManager.Instance.headQuarter.defendHandler.pointsQuantifiers[0].value = 1f;
        Play.Do("frames 1");
        Assert.Contains("\"Défaite\"", Play.Screen());
        Assert.Equal(0f, Time.timeScale);
        // Recommencer must reload Level1 and set timeScale back to 1.
        Assert.Contains("[scene Level1]", Play.Click("Recommencer"));
        Assert.Equal(1f, Time.timeScale);
        // The "screen" command puts the dump into the log that Play.Do returns.
        Assert.DoesNotContain("Défaite", Play.Do("frames 2", "screen"));
    }
}
