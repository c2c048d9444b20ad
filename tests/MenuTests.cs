using UnityEngine;
using Xunit;

// The main menu and its screens, through the example's scene and typed input.
public class MenuTests
{
    [Fact]
    public void TheMainMenuShowsItsButtonColumnAfterTheIntro()
    {
        Play.Start("MainMenu");
        Play.Do("frames 2");
        string screen = Play.Screen();
        Assert.Contains("\"Jouer\"", screen);
        Assert.Contains("\"Quitter\"", screen);
    }
}
