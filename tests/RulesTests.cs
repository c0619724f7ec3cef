/*
 * Tests Wrapped_Int, Calculator, ColorSet_Common and Triangle on their own, building GameObjects
 * by hand and setting the Screen size directly.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>The rules the jobs rest on, run straight on the game's classes.</summary>
public class RulesTests
{
    [Fact]
    public void The_score_keeps_its_total_whichever_slot_takes_a_change()
    {
        // Reset drops the 10 given at construction to 0; UpdateValue replaces the total, while Add
        // accumulates: 19 plus fifty 1s gives 69.
        Wrapped_Int score = new Wrapped_Int(10);
        score.Reset();
        Assert.Equal(0, score._Value);

        score.UpdateValue(19);
        Assert.Equal(19, score._Value);
        for (int i = 0; i < 50; i++) score.Add(1);
        Assert.Equal(69, score._Value);
        score.UpdateValue(3);
        Assert.Equal(3, score._Value);
    }

    [Fact]
    public void Angles_are_degrees_counter_clockwise_from_x()
    {
        // (0, -1) gives -90 rather than 270, so downward angles come out negative; the -60 round
        // trip checks Vector2XYForce against the same convention.
        Assert.Equal(-90f, Calculator.XYMeter2Angle(new Vector3(0, -1, 0)), 3);
        Assert.Equal(135f, Calculator.XYMeter2Angle(new Vector3(-1, 1, 0)), 3);

        Vector2 force = Calculator.Vector2XYForce(90f, 2f);
        Assert.Equal(0f, force.x, 4);
        Assert.Equal(2f, force.y, 4);
        Assert.Equal(-60f, Calculator.XYMeter2Angle(Calculator.Vector2XYForce(-60f, 0.5f)), 3);

        Screen.width = 1080;
        Screen.height = 1920;
        // Height over width: 1920 / 1080 is about 1.778.
        Assert.Equal(1920f / 1080f, Calculator.GetScreenHeightRatio(), 5);
    }

    [Fact]
    public void Colours_from_hue_chroma_and_luma_keep_the_luma()
    {
        Color blue = ColorSet_Common.GetColor_From_HCL(230f, 0.3f, 0.5f);
        // Luma weights 0.3, 0.59 and 0.11 must give back 0.5, and at hue 230 the chroma 0.3 is the
        // gap between blue, the largest channel, and red, the smallest.
        Assert.Equal(0.5f, 0.3f * blue.r + 0.59f * blue.g + 0.11f * blue.b, 3);
        Assert.Equal(0.3f, blue.b - blue.r, 3);

        // Past the top a channel is clamped: the player's blue is full.
        Assert.Equal(1f, ColorSet_Common.GetColor_From_HCL(230f, 0.6f, 0.6f).b);

        Color red = ColorSet_Common.GetFigureColor(ColorElement.RED);
        Color green = ColorSet_Common.GetFigureColor(ColorElement.GREEN);
        Assert.True(red.r > red.g && red.r > red.b);
        Assert.True(green.g > green.r && green.g > green.b);
    }

    static Point MakePoint(float x, float y)
    {
        // _transform is assigned by hand before the position is set through it.
        Point point = new GameObject("Point").AddComponent<Point>();
        point._transform = point.transform;
        point._transform.position = new Vector3(x, y, 0);
        return point;
    }

    [Fact]
    public void A_triangle_contains_its_inside_and_its_edges_but_not_the_outside()
    {
        Triangle triangle = new GameObject("Triangle").AddComponent<Triangle>();
        triangle._point_List = new List<Point>();
        triangle.SetPoint(MakePoint(0, -5), MakePoint(3, 2), MakePoint(5, 0));

        // (2.5, -1) is inside; (4, 1) lies on the edge from (3, 2) to (5, 0), where x + y = 5; (0,
        // -5) is a vertex; (0, 0) and (5, -3) fall outside.
        Assert.True(triangle.Contains(new Vector3(2.5f, -1f, 0)));
        Assert.True(triangle.Contains(new Vector3(4f, 1f, 0)));
        Assert.True(triangle.Contains(new Vector3(0, -5, 0)));
        Assert.False(triangle.Contains(new Vector3(0, 0, 0)));
        Assert.False(triangle.Contains(new Vector3(5, -3, 0)));
    }
}
