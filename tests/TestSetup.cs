using System;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The engine stand-in keeps one scene, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Runs the program as its start does: a scene from the example, then typed commands.</summary>
public static class Play
{
    static Play()
    {
        // The tests keep their saves in a file of their own.
        Environment.SetEnvironmentVariable("UNITY_PLAYERPREFS", Path.Combine(Path.GetTempPath(), "game-tests-playerprefs.txt"));
    }

    public static void Start(string scene)
    {
        PlayerPrefs.DeleteAll();
        Scenes.Start(scene);
    }

    /// <summary>Runs the commands; returns what they printed.</summary>
    public static string Do(params string[] commands)
    {
        var output = new StringWriter();
        foreach (string c in commands)
            Assert.Null(Program.Command(c, output));
        return output.ToString();
    }

    /// <summary>What the GUI drew in the last frame.</summary>
    public static string Screen() { return Do("screen"); }

    /// <summary>The centre of the first drawn control whose text is this, for a click.</summary>
    public static string At(string text)
    {
        GUIDraw d = GUI.drawn.FirstOrDefault(x => x.text == text);
        Assert.True(d != null, "nothing drawn reads \"" + text + "\"");
        return string.Format(CultureInfo.InvariantCulture, "{0} {1}", d.rect.x + d.rect.width / 2, d.rect.y + d.rect.height / 2);
    }

    public static string Click(string text) { return Do("click " + At(text)); }
}
