using System.Globalization;
using System.Linq;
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
        Vector3 s = Camera.main.WorldToScreenPoint(world);
        return string.Format(CultureInfo.InvariantCulture, "{0:0} {1:0}", s.x, UnityEngine.Screen.height - s.y);
    }

    /// <summary>The minimap panel's pixel for a world point (its camera looks down at the map's centre).</summary>
    static string OnMinimap(float x, float z)
    {
        Camera eye = Engine.SceneObjects.First(g => g.tag == "Mini-Map").GetComponent<Camera>();
        Vector3 v = eye.WorldToViewportPoint(new Vector3(x, 0f, z));
        Rect r = new Rect(0.78f * 1024, 0.02f * 768, 0.2f * 1024, 0.2f * 768);
        return string.Format(CultureInfo.InvariantCulture, "{0:0} {1:0}", r.x + v.x * r.width, r.y + (1f - v.y) * r.height);
    }

    /// <summary>Equal to within the minimap's pixel (about one world unit).</summary>
    static void Near(Vector3 expected, Vector3 actual)
    {
        Assert.True((expected - actual).magnitude < 1.5f, "expected " + expected + ", was " + actual);
    }

    static Unit Spawn(Vector3 at)
    {
        return ((GameObject)Object.Instantiate(Scenes.built.unitPrefabs[0], at, Quaternion.identity)).GetComponent<Unit>();
    }

    /// <summary>Is the fog clear over this point (one texel a world unit, mirrored about the centre)?</summary>
    static bool Seen(float x, float z)
    {
        var fog = (Texture2D)GameObject.Find("FogOfWar").renderer.sharedMaterial.mainTexture;
        return fog.GetPixel(64 - (int)x, 64 - (int)z).a == 0f;
    }

    [Fact]
    public void TheFogClearsAroundTheHeroAndCoversAgainWhereItLeft()
    {
        Play.Start("Level1");
        Play.Do("frames 2");
        Assert.True(Seen(-4f, 6f));
        Assert.False(Seen(-4f, 30f));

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
        Assert.Contains("Texture       <> at 799,15 size 205x154", screen);
        Assert.Equal(2, screen.Split('\n').Count(l => l.Contains("<GUI/minimapHero>")));
        Assert.Contains("<GUI/minimapQG> at 899,90", screen);
        Assert.Contains("<> at 881,93 size 40x1", screen);
        Assert.False(GameObject.FindWithTag("Mini-Map"));
        Assert.True(GUIManager.Instance.gameObject.activeSelf);
    }

    [Fact]
    public void AClickOnTheMinimapMovesTheCameraThereAndADragFollows()
    {
        Play.Start("Level1");
        Play.Do("frames 3", "click " + OnMinimap(0f, 30f));
        Near(new Vector3(0f, 35f, 30f), Cam.position);
        Play.Do("drag " + OnMinimap(0f, 30f) + " " + OnMinimap(-20f, 10f));
        Near(new Vector3(-20f, 35f, 10f), Cam.position);
    }

    [Fact]
    public void ARightClickOnTheMinimapSendsTheSelectionThere()
    {
        Play.Start("Level1");
        Play.Do("frames 3", "click " + At(Gm.heroes[1].transform.position), "click " + OnMinimap(30f, -20f) + " right", "frames 300");
        Near(new Vector3(30f, 0f, -20f), Gm.heroes[1].transform.position);
        Assert.Equal(new Vector3(0f, 35f, -20f), Cam.position);
    }
}
