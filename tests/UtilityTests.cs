/*
 * Checks static helpers on Utility one case at a time with no shared state: lower camel case keys
 * from text, filling a texture rectangle, signed yaw between ground directions, and horizontal
 * squared distance.
 */
using UnityEngine;
using WelreNo;
using Xunit;

public class UtilityTests
{
    [Fact]
    public void NormalStringToLowerCamelCaseMakesTheTextParserKey()
    {
        Assert.Equal("healthPoints", Utility.NormalStringToLowerCamelCase("Health Points"));
        Assert.Equal("pointsDeVie", Utility.NormalStringToLowerCamelCase("Points de vie"));
    }

    [Fact]
    public void DrawSquareFillsOnlyItsRectangle()
    {
        var texture = new Texture2D(4, 4);
        Utility.DrawSquare(texture, 0, 0, 4, 4, Color.black);
        // Painting over an all-black 4×4 texture shows the reach: red at (1,2) and (2,2) means
        // width 2 from x 1, black at (1,3) means height 1.
        Utility.DrawSquare(texture, 1, 2, 2, 1, Color.red);

        Assert.True(texture.GetPixel(1, 2) == Color.red);
        Assert.True(texture.GetPixel(2, 2) == Color.red);
        Assert.True(texture.GetPixel(0, 2) == Color.black);
        Assert.True(texture.GetPixel(1, 3) == Color.black);
        Assert.True(texture.GetPixel(3, 0) == Color.black);
    }

    [Fact]
    public void RelativeAngleIsTheSignedYawFromOneGroundDirectionToTheOther()
    {
        // Vectors hold x and z: (0, 1) is forward, (1, 0) is right.
        Assert.Equal(90f, Utility.RelativeAngle(new Vector2(0, 1), new Vector2(1, 0), Vector3.up), 3);
        Assert.Equal(-90f, Utility.RelativeAngle(new Vector2(0, 1), new Vector2(-1, 0), Vector3.up), 3);
        // Only direction matters: (0,2) is forward and (3,3) points halfway to the right.
        Assert.Equal(45f, Utility.RelativeAngle(new Vector2(0, 2), new Vector2(3, 3), Vector3.up), 3);
        // The sign at 180 degrees is not pinned down, so only the size is checked.
        Assert.Equal(180f, Mathf.Abs(Utility.RelativeAngle(new Vector2(0, 1), new Vector2(0, -1), Vector3.up)), 3);
    }

    [Fact]
    public void HorizontalSqrDistanceIgnoresHeight()
    {
        // Here dx = 3 and dz = 4, so 9 + 16 = 25, and the y values 50 and -3 play no part.
        Assert.Equal(25f, Utility.HorizontalSqrDistance(new Vector3(1, 50, 2), new Vector3(4, -3, 6)));
    }
}
