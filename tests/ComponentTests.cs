/*
 * Tests the small components that adjust a transform by themselves: keeping down along gravity, an
 * elastic pop, turning toward the ball, and random flip, rotation, scale and shaking. Each test
 * spawns the component on a fresh object, advances frames and checks the transform against worked
 * angles or value grids.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// C1 to C4: the small components.
/// </summary>
public class ComponentTests : Scene
{
    [Fact]
    public void C1_DoNotRotate_keeps_down_along_gravity()
    {
        DoNotRotate keeper = Spawn(Add<DoNotRotate>(P("Keeper")));
        keeper.transform.localEulerAngles = new Vector3(0, 0, 33);
        // Gravity now points along +x. A turn of 90 degrees maps local down (0,-1) to (1,0),
        // lining down up with gravity whatever the starting angle of 33.
        Physics2D.gravity = new Vector2(9.81f, 0);
        Frames(1);
        Angle(90, keeper.transform.eulerAngles.z);
    }

    [Fact]
    public void C2_ElasticScale_pops_up_and_back_with_its_sound()
    {
        GameObject p = P("Pop");
        ElasticScale pop = Spawn(Add<ElasticScale>(p, "audioSource", Add<AudioSource>(p)));
        float high = 0;
        int pops = 0;
        // A pop is counted each time the x scale rises past 1.05 from below. Over 100 frames there
        // must be at least two, with the peak between 1.06 and 1.1.
        for (int i = 0; i < 100; i++)
        {
            bool up = pop.transform.localScale.x > 1.05f;
            Host.Frame();
            high = Math.Max(high, pop.transform.localScale.x);
            if (!up && pop.transform.localScale.x > 1.05f) pops++;
        }
        Assert.InRange(high, 1.06f, 1.1001f);
        Assert.True(pops >= 2);
        Assert.True(pop.GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void C3_LookAt_turns_the_chosen_axis_toward_the_ball()
    {
        // Look sits at (0,-5) and the ball at (5,0), so the direction to the ball is (5,5). With
        // RIGHT, the local x axis turns toward it, giving 45 degrees.
        LookAt look = Spawn(Add<LookAt>(P("Look"), "direction", LookAt.NormalDirection.RIGHT), 0, -5);
        ball.transform.localPosition = new Vector3(5, 0, 0);
        Frames(1);
        Angle(45, look.transform.localEulerAngles.z);
    }

    [Fact]
    public void C4_RandomFlip_RandomRotate_RandomScale_and_ShakePosition_stay_on_their_grids()
    {
        RandomFlip flip = Spawn(Add<RandomFlip>(P("Flip")));
        RandomRotate turn = Spawn(Add<RandomRotate>(P("Turn")));
        BarricadePin scaled = Prefab<BarricadePin>();
        Add<RandomScale>(scaled.gameObject);
        BarricadePin pin = Spawn(scaled);
        ShakePosition shake = Spawn(Add<ShakePosition>(P("Shake")), 1, 1);
        Frames(1);
        Assert.Contains(flip.transform.localScale.x, new[] { -1f, 1f });
        float tenths = turn.transform.localEulerAngles.z * 10;
        Near((float)Math.Round(tenths), tenths, .01f);
        Vector3 size = pin.transform.localScale;
        // The pin's scale is picked from 1 to 2 in steps of .1. Y follows x, z stays 1, and
        // territory is twice the scale.
        Assert.InRange(size.x, 1, 2);
        Near((float)Math.Round(size.x * 10) / 10, size.x);
        Assert.Equal((size.x, 1f), (size.y, size.z));
        Near(2 * size.x, pin.territory);
        RandomScale narrow = Add<RandomScale>(P("Tenths"), "minScale", .8f, "maxScale", 1.2f);
        var picks = new SortedSet<float>();
        // Sixty draws from .8 to 1.2 are rounded to 4 places to drop float noise. Together they
        // must cover all five tenths steps.
        for (int i = 0; i < 60; i++) picks.Add((float)Math.Round(Spawn(narrow).transform.localScale.x, 4));
        Assert.Equal(new[] { .8f, .9f, 1f, 1.1f, 1.2f }, picks);
        bool moved = false;
        for (int i = 0; i < 90; i++)
        {
            Host.Frame();
            // On every frame the shake stays within .07 of (1,1) on each axis, and it must still
            // be moving after frame 60.
            Vector3 gap = shake.transform.localPosition - new Vector3(1, 1, 0);
            Assert.True(Math.Abs(gap.x) <= .07f && Math.Abs(gap.y) <= .07f);
            moved |= i > 60 && gap.magnitude > 1e-4f;
        }
        Assert.True(moved);
    }
}
