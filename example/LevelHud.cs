/*
 * Builds the in-game HUD on the level's GUI object. It first loads the shared frame and bar
 * textures into the GameManager, then adds and enables each HUD component with a screen rectangle
 * from Placer. Prefabs made here (hero arrow, portrait camera, selection ring, range circle,
 * target mark) are handed to components as the models they show. After that it gathers the shop
 * and talent-tree panels already on the GUI object into a toggle bar. Last, it puts a red flash on
 * the headquarters.
 */
using System.Collections.Generic;
using UnityEngine;
using WelreNo;

public static partial class Scenes
{
    /// <summary>The in-game HUD: frame, money, headquarters, heroes, the selected unit, bars, marks and the order panel.</summary>
    static partial void Hud(Level level)
    {
        GameObject go = level.gui;
        GameManager gm = level.gm;
        gm.graphics.backgroundInterface = Tex("backgroundInterface");
        gm.graphics.headQuarterHalfWireframe = Tex("headQuarterHalfWireframe");
        gm.graphics.backgroundPQ = Tex("backgroundPQ");
        gm.graphics.selectedHero = Tex("selectedHero");
        // Bar 0 is the one the components below treat as health (hp = 0, firstPQ = 0) and bar 1 as
        // shield (shieldPQ = 1, shield = 1, secondPQ = 1), so these indices must stay in step.
        gm.pointsQuantifiers[0].texture = Tex("barreVie");
        gm.pointsQuantifiers[1].texture = Tex("barreBouclier");

        Add<GUIInterface>(go, i => i.enabled = true);
        // The money counter.
        Add<GUIResourceManager>(go, r => { r.enabled = true; r.position = Placer(0.45f, 0.01f, 0.1f, 0.04f, false); });
        Add<GUIQG>(go, q =>
        {
            q.enabled = true;
            q.hqPosition = Placer(0.88f, 0.01f, 0.1f, 0.1f);
            q.pqPosition = Placer(0.88f, 0.12f, 0.1f, 0.015f);
            // The headquarters gauge is tinted between white and red.
            q.from = Color.white;
            q.to = Color.red;
        });
        Add<GUIHeroesIcons>(go, h =>
        {
            h.enabled = true;
            h.position = Placer(0.01f, 0.08f, 0.06f, 0.08f, true, 20f);
            h.heightBar = 5f;
            h.levelUpRect = new Rect(0f, 0f, 16f, 16f);
            h.shieldPQ = 1;
            h.blinkThreshold = 0.25f;
            h.blinkWarningColor = Color.red;
            h.blinkTimeSpeed = 0.3f;
        });
        GameObject arrow = Engine.NewPrefab("FlecheHeros");
        Add<RotatableGUIItem>(arrow, r => { r.texture = Tex("flecheHeros"); r.size = new Vector2(0.05f, 0.05f); });
        // Arrows for heroes in a dead state are not shown.
        Add<GUIFeedbackHeroes>(go, f => { f.enabled = true; f.modelFeedback = arrow; f.blockedByAnyStates = gm.gameConfigs.deadState; });

        GameObject portrait = Engine.NewPrefab("CameraPortrait");
        // Yaw 180 turns the camera to face back along -z toward its parent from 3 units in front
        // and 1.5 up; pitch 15 tilts it down onto the model.
        portrait.transform.localPosition = new Vector3(0f, 1.5f, 3f);
        portrait.transform.localRotation = Quaternion.Euler(15f, 180f, 0f);
        Add<Camera>(portrait, c => c.fieldOfView = 40f);
        Add<GUIUnitIcon>(go, u => { u.enabled = true; u.position = Placer(0.01f, -0.2f, 0.12f, 0.18f); u.cameraModel = portrait; });
        Add<GUIUnitStats>(go, s =>
        {
            s.enabled = true;
            s.position = Placer(0.15f, -0.2f, 0.1f, 0.025f, true, 2f);
            s.hp = 0;
            s.shield = 1;
            // Units tagged Building are flagged as turrets for the stats panel.
            s.turretTag = Building;
        });
        Add<GUIUnitStatus>(go, s => { s.enabled = true; s.position = Placer(0.15f, -0.05f, 0.03f, 0.04f, false, 4f); });
        Add<GUIDefendHandlerPointsQuantifier>(go, p =>
        {
            p.enabled = true;
            p.position = Placer(0.3f, -0.2f, 0.2f, 0.025f, true, 4f);
            p.position.alignment = GUIPlacer.ALIGNMENT.TopLeftToBottomRight;
            p.labelColor = Color.white;
        });
        Add<GUICastBar>(go, c => { c.enabled = true; c.position = Placer(0.4f, 0.7f, 0.2f, 0.02f); });
        Add<GUIUnitsPQ>(go, p =>
        {
            p.enabled = true;
            p.firstPQ = 0;
            p.secondPQ = 1;
            p.firstPQForeground = Tex("cadreBarre");
            p.secondPQForeground = Tex("cadreBarre");
            p.fromFirstPQColor = Color.green;
            p.toFirstPQColor = Color.red;
        });

        // These prefabs get only a renderer; the highlight components place and show them.
        GameObject ring = Engine.NewPrefab("AnneauSelection");
        Add<Renderer>(ring);
        GameObject circle = Engine.NewPrefab("CercleDePortee");
        Add<Renderer>(circle);
        GameObject mark = Engine.NewPrefab("MarqueCible");
        Add<Renderer>(mark);
        Add<GUIHighlightSelection>(go, h => { h.enabled = true; h.highlightor = ring; h.rangeFeedback = circle; });
        Add<GUIHighlightTargetOfFirstSelection>(go, h => { h.enabled = true; h.highlightor = mark; });

        Add<GUISelectionCommands>(go, c =>
        {
            c.enabled = true;
            c.position = Placer(0.75f, -0.15f, 0.05f, 0.06f, false, 4f);
            // Each label names its hotkey, which matches the key commands set up for the
            // shortcuts.
            c.move = "Déplacer (M)";
            c.attack = "Attaquer (A)";
            c.patrol = "Patrouiller (P)";
            c.stop = "Stop (S)";
            c.hold = "Tenir la position (H)";
            c.skin = gm.skin;
            c.tooltipPosition = new Rect(0f, -60f, 200f, 40f);
        });

        // The panels of the other parts, opened from the toggle bar: the shop, then the talent tree.
        var toggles = new List<GUIToggleScripts.ToggleScript>();
        // Only panels already on the GUI object when this runs are found. Each gets an icon named
        // after its type, and the talent tree also gets its greyed and new-points icons.
        foreach (GUIComponent panel in go.GetComponents<GUIComponent>())
            if (panel is GUITurretsShop || panel is GUITalentTree)
                toggles.Add(new GUIToggleScripts.ToggleScript { script = panel, icon = Tex(panel.GetType().Name), disable = panel is GUITalentTree ? Tex("talentsGris") : null, special = panel is GUITalentTree ? Tex("talentsNouveau") : null });
        // false sorts before true, so the shop comes first and the talent tree last.
        toggles.Sort((a, b) => (a.script is GUITalentTree).CompareTo(b.script is GUITalentTree));
        // Where the tutorial flashes them: 160 and 80 pixels from the right, 215 from the bottom.
        Add<GUIToggleScripts>(go, t => { t.enabled = true; t.GUIs = toggles; t.position = Placer(864f / 1024f, 553f / 768f, 76f / 1024f, 30f / 768f, false, 4f); });

        // This needs level.hq set before Hud runs. The flash lasts 1 second and repeats twice.
        Add<BlinkTextureOnDefend>(level.hq.gameObject, b => { b.position = Placer(0f, 0f, 1f, 1f); b.texture = Tex("flashRouge"); b.time = 1f; b.repeat = 2; });
    }
}
