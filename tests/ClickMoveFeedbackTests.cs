/*
 * Checks that a ClickMoveFeedback marker with speedScale 1 loses one frameTime of z scale per
 * frame and is then destroyed.
 */
using UnityEngine;
using Xunit;

public class ClickMoveFeedbackTests
{
    [Fact]
    public void TheClickMarkerShrinksEachFrameThenIsDestroyed()
    {
        Engine.Clear();
        var marker = new GameObject("ClickMoveFeedback");
        marker.transform.localScale = new Vector3(0.1f, 1f, 0.1f);
        marker.AddComponent<ClickMoveFeedback>().speedScale = 1f;

        Engine.Frames(2);
        Assert.Equal(0.1f - 2 * Engine.frameTime, marker.transform.localScale.z, 4);
        Assert.True(marker);

        // Within six frames in all, the marker is destroyed and can no longer be found by name.
        Engine.Frames(4);
        Assert.False(marker);
        Assert.Null(GameObject.Find("ClickMoveFeedback"));
    }
}
