using System.Collections;
using OctreeSearch;
using UnityEngine;
using WelreNo;
using Xunit;

public class UtilityTests
{
    [Fact]
    public void TheOctreeFindsOnlyThePointsWithinTheRadius()
    {
        // Bounds in the order GameManager passes them: x max, x min, y min, y max, z max, z min.
        var octree = new Octree(100f, -100f, 0f, 10f, 100f, -100f, 8);
        octree.AddNode(0f, 0f, 0f, "origin");
        octree.AddNode(10f, 0f, 0f, "east");
        octree.AddNode(-50f, 5f, 60f, "far");
        octree.AddNode(300f, 0f, 0f, "outside the bounds");

        ArrayList near = octree.GetNodes(2f, 0f, 0f, 16);
        Assert.Equal(2, near.Count);
        Assert.True(near.Contains("origin") && near.Contains("east"));
        Assert.Empty(octree.GetNodes(50f, 0f, -50f, 16));
        Assert.Equal(new object[] { "outside the bounds" }, octree.GetNodes(295f, 0f, 0f, 16).ToArray());
    }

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
        Assert.Equal(45f, Utility.RelativeAngle(new Vector2(0, 2), new Vector2(3, 3), Vector3.up), 3);
        Assert.Equal(180f, Mathf.Abs(Utility.RelativeAngle(new Vector2(0, 1), new Vector2(0, -1), Vector3.up)), 3);
    }

    [Fact]
    public void HorizontalSqrDistanceIgnoresHeight()
    {
        Assert.Equal(25f, Utility.HorizontalSqrDistance(new Vector3(1, 50, 2), new Vector3(4, -3, 6)));
    }
}
