/*
 * Tests barricades that animate by themselves or spawn others: shooters, a clock, grids that fill
 * in over frames, and parts that slide, rotate, scale or ping-pong on a timer. Shooters are
 * watched through OnCreateBarricade and the created list. Timed motion is sampled at set Run
 * intervals, or by looping Host.Frame and tracking the extremes. Children are placed at known
 * positions first, so that mirrored or spanned values can be worked out exactly.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;

/// <summary>
/// M1 to M19: barricades that move or make things.
/// </summary>
public class MovingTests : Scene
{
    [Fact]
    public void M1_Artillery_turns_waits_and_fires_two_shots_opposite_ways_again_and_again()
    {
        BarricadeArtillery prefab = Prefab<BarricadeArtillery>("shootClip", new AudioClip(), "shotPrefab", Shot());
        BarricadeArtillery artillery = Spawn(With(prefab, "containerGO", P("Container", prefab.gameObject)), 2, 3);
        var starts = new List<Vector3>();
        var squash = Vector3.one;
        // The handler runs as each shot is created. It records the shot's start position and the
        // Container's squash at that moment.
        artillery.OnCreateBarricade += (sender, e) =>
        {
            starts.Add(e.value.transform.position);
            squash = artillery.transform.Find("Container").localScale;
        };
        // By Run(1.55f) there are two shots, fired while the Container is squashed to (.3,1.25,1).
        // Each starts 1.4 from the artillery, and their starts average to its position. So they
        // leave from opposite sides, at speed 20 and in opposite directions.
        Run(1.55f);
        Assert.Equal(2, created.Count);
        Near(new Vector3(.3f, 1.25f, 1), squash);
        Near(1.4f, (starts[0] - artillery.transform.position).magnitude);
        Near(artillery.transform.position * 2, starts[0] + starts[1]);
        Assert.All(created, shot => Assert.Same(world.transform, shot.transform.parent));
        Near(20, created[0].rigidbody2D.velocity.magnitude);
        Near(-created[0].rigidbody2D.velocity, created[1].rigidbody2D.velocity);
        Assert.True(artillery.GetComponent<AudioSource>().isPlaying);
        // A further Run(3.5f) brings the total to between 4 and 6, so the firing repeats.
        Run(3.5f);
        Assert.InRange(created.Count, 4, 6);
    }

    [Fact]
    public void M2_Gun_faces_the_ball_and_fires_a_bullet_forward_each_second()
    {
        BarricadeGun gun = Spawn(Prefab<BarricadeGun>("bulletPrefab", Shot()));
        // The ball is at (5,0). A z angle of 270 turns the gun's up axis to +x. The bullet starts
        // one unit along that axis at (1,0,0) and moves at 10, and one more is fired for each
        // further second.
        ball.transform.position = new Vector3(5, 0, 0);
        var starts = new List<Vector3>();
        gun.OnCreateBarricade += (sender, e) => starts.Add(e.value.transform.position);
        Run(1.05f);
        Angle(270, gun.transform.eulerAngles.z);
        Assert.Single(created);
        Near(new Vector3(1, 0, 0), starts[0]);
        Frames(3);
        Near(new Vector3(10, 0, 0), created[0].rigidbody2D.velocity);
        Run(1);
        Assert.Equal(2, created.Count);
    }

    [Fact]
    public void M3_Clock_shows_the_current_hour_and_minute_in_its_digit_slots()
    {
        BarricadeClock prefab = Prefab<BarricadeClock>();
        GameObject container = P("Container", prefab.gameObject);
        // Slots sit at x -2 to 2 with scale 3 + x, so each slot has its own scale. That scale must
        // survive a digit being shown in the slot.
        GameObject Digit(string name, float x)
        {
            GameObject digit = Add<BarricadePin>(P(name, container)).gameObject;
            digit.transform.localPosition = new Vector3(x, 0, 0);
            digit.transform.localScale = Vector3.one * (3 + x);
            return digit;
        }
        var nums = new GameObject[10];
        // The digit sources are named 0 to 9, so the first character of a slot's name is read as
        // the digit it shows.
        for (int i = 0; i < 10; i++) nums[i] = Add<BarricadePin>(P(i.ToString())).gameObject;
        With(prefab, "nums", nums, "container", container, "hour10GO", Digit("H10", -2), "hour01GO", Digit("H01", -1),
            "colonGO", Digit(":", 0), "minute10GO", Digit("M10", 1), "minute01GO", Digit("M01", 2));
        // Time is read before and after, so the test still passes if a minute rolls over between
        // spawning and checking.
        string before = DateTime.Now.ToString("HHmm");
        BarricadeClock clock = Spawn(prefab);
        Frames(1);
        string after = DateTime.Now.ToString("HHmm");
        var shown = new char[4];
        foreach (Transform digit in clock.transform.Find("Container"))
        {
            float x = digit.localPosition.x;
            if (x == 0) continue;
            // Slot x maps to a place in HHmm: -2 and -1 go to 0 and 1, and 1 and 2 go to 2 and 3.
            // The colon at x 0 is skipped.
            shown[x < 0 ? (int)x + 2 : (int)x + 1] = digit.name[0];
            Near(3 + x, digit.localScale.x);
        }
        Assert.Contains(new string(shown), new[] { before, after });
    }

    [Fact]
    public void M4_Array_adds_one_part_a_frame_with_odd_rows_shifted()
    {
        BarricadeArray array = Spawn(Prefab<BarricadeArray>("partGO", P("Part"), "xNum", 2, "yNum", 2));
        // Parts arrive one per frame, giving 3 after three frames, and the count stops at 8.
        Frames(3);
        Assert.Equal(3, array.transform.childCount);
        Frames(10);
        Assert.Equal(8, array.transform.childCount);
        // Rows at y 0 have x ending in .5, while other rows have whole x, so alternate rows are
        // shifted by half a step.
        foreach (Transform part in array.transform) Near(part.localPosition.y == 0 ? .5f : 0, Math.Abs(part.localPosition.x % 1));
    }

    [Fact]
    public void M5_Dots_pop_in_on_a_checkered_staggered_grid_and_shrink_away()
    {
        GameObject dot = P("Dot");
        Sprite("Color", dot);
        BarricadeDots prefab = Prefab<BarricadeDots>("dotPrefab", dot);
        BarricadeDots dots = Spawn(With(prefab, "dotAudioSource", Add<AudioSource>(prefab.gameObject)));
        // After Run(.75f) there are eight dots: 1.2 apart within a row, .8 between rows, with the
        // second row shifted by .6. Colours alternate between colour and accent, and the first dot
        // is destroyed after a further Run(3.7f).
        Run(.75f);
        Assert.Equal(8, dots.transform.childCount);
        Transform first = dots.transform.GetChild(0);
        Near(new Vector3(1.2f, 0, 0), dots.transform.GetChild(1).localPosition);
        Near(new Vector3(.6f, -.8f, 0), dots.transform.GetChild(7).localPosition);
        Same(ColorManager.instance.color, SpriteOf(first, "Color").color);
        Same(ColorManager.instance.accentColor, SpriteOf(dots.transform.GetChild(1), "Color").color);
        Near(1, first.localScale.x);
        Assert.True(dots.GetComponents<AudioSource>()[0].isPlaying);
        Run(3.7f);
        Assert.False(first.gameObject);
    }

    [Fact]
    public void M6_Virus_cells_toggle_on_a_staggered_grid_and_a_hit_removes_one()
    {
        GameObject cell = P("Cell");
        Add<BoxCollider2D>(cell);
        BarricadeVirus virus = Spawn(Prefab<BarricadeVirus>("virusPrefab", cell));
        Run(1);
        // Disabling the component stops its Update calls before the layout is read.
        virus.enabled = false;
        Frames(15);
        Assert.NotEqual(0, virus.transform.childCount);
        foreach (Transform c in virus.transform)
        {
            // Rows are .3 apart and columns 1.03 apart, with odd rows shifted by .515, half a
            // column. For example, y .3 is row 1, so x - .515 must be a whole multiple of 1.03.
            int row = (int)Math.Round(c.localPosition.y / .3f);
            float column = (c.localPosition.x - (row % 2 != 0 ? .515f : 0)) / 1.03f;
            Near(row * .3f, c.localPosition.y);
            Near((float)Math.Round(column), column);
            Near(1, c.localScale.x);
            Assert.NotNull(c.GetComponent<GeneralEventNotifier>());
        }
        int count = virus.transform.childCount;
        Hit(virus.transform.GetChild(0));
        Run(.2f);
        Assert.Equal(count - 1, virus.transform.childCount);
    }

    [Fact]
    public void M7_Waterworks_sprays_coloured_drops_that_shrink_away()
    {
        GameObject drop = P("Drop");
        Sprite("Color", drop);
        Add<Rigidbody2D>(drop);
        BarricadeWaterworks works = Spawn(Prefab<BarricadeWaterworks>("dropPrefab", drop));
        Run(1);
        Transform first = works.transform.GetChild(0);
        // Every drop takes the manager's colour. The first drop moves off the origin and is
        // destroyed after a further Run(1.6f).
        foreach (Transform d in works.transform) Same(ColorManager.instance.color, SpriteOf(d, "Color").color);
        Assert.NotEqual(Vector3.zero, first.localPosition);
        Run(1.6f);
        Assert.False(first.gameObject);
    }

    [Fact]
    public void M8_Wave_moves_sixteen_pins_along_a_sine_the_odd_ones_in_accent()
    {
        BarricadePin pin = Prefab<BarricadePin>();
        With(pin, "colorGOs", new[] { Sprite("Color", pin.gameObject).gameObject });
        BarricadeWave wave = Spawn(Prefab<BarricadeWave>("pin", pin.gameObject));
        Frames(1);
        Assert.Equal(16, wave.transform.childCount);
        for (int i = 0; i < 16; i++)
        {
            Transform p = wave.transform.GetChild(i);
            // Pin i sits at x = (i - 7) × .35 and y = .35 × sin(33.75i + 4 degrees). For example,
            // pin 0 is at (-2.45, about .024) and pin 15 at (2.8, about .174).
            Near(new Vector3((i - 7) * .35f, Mathf.Sin((33.75f * i + 4) * Mathf.Deg2Rad) * .35f, 0), p.localPosition);
            Same(i % 2 == 1 ? ColorManager.instance.accentColor : ColorManager.instance.color, SpriteOf(p, "Color").color);
        }
    }

    [Fact]
    public void M9_Binder_closes_bends_and_opens_again()
    {
        BarricadeBinder prefab = Prefab<BarricadeBinder>();
        GameObject top = P("Top", prefab.gameObject), bottom = P("Bottom", prefab.gameObject);
        top.transform.localPosition = new Vector3(0, 1, 0);
        bottom.transform.localPosition = new Vector3(0, -1, 0);
        BarricadeBinder binder = Spawn(With(prefab, "topGO", top, "bottomGO", bottom));
        Transform t = binder.transform.Find("Top"), b = binder.transform.Find("Bottom");
        // Stage 0 lasts until Top and Bottom both reach y 0 (closed). Stage 1 lasts until the
        // binder turns away from z 0. Stage 2 lasts until they are back at 1 and -1. All three
        // must happen within 480 frames.
        int stage = 0;
        for (int i = 0; i < 480 && stage < 3; i++)
        {
            Host.Frame();
            if (stage == 0 && Math.Abs(t.localPosition.y) + Math.Abs(b.localPosition.y) < 1e-3f) stage = 1;
            else if (stage == 1 && binder.transform.localEulerAngles.z != 0) stage = 2;
            else if (stage == 2 && Math.Abs(t.localPosition.y - 1) + Math.Abs(b.localPosition.y + 1) < 1e-3f) stage = 3;
        }
        Assert.Equal(3, stage);
    }

    [Fact]
    public void M10_CrossOver_layers_ping_pong_to_their_mirrored_x()
    {
        BarricadeCrossOver prefab = Prefab<BarricadeCrossOver>();
        GameObject colors = P("Colors", prefab.gameObject), accents = P("Accents", prefab.gameObject);
        colors.transform.localPosition = new Vector3(1, 0, 0);
        accents.transform.localPosition = new Vector3(-1, 0, 0);
        BarricadeCrossOver cross = Spawn(With(prefab, "colorsGO", colors, "accentsGO", accents));
        // Run(2.02f) moves both layers to their mirrored x, and two more seconds bring them back.
        Run(2.02f);
        Near(-1, cross.transform.Find("Colors").localPosition.x, .01f);
        Near(1, cross.transform.Find("Accents").localPosition.x, .01f);
        Run(2);
        Near(1, cross.transform.Find("Colors").localPosition.x, .01f);
        Near(-1, cross.transform.Find("Accents").localPosition.x, .01f);
    }

    [Fact]
    public void M11_ElasticBar_edges_take_turns_and_the_bar_spans_them()
    {
        BarricadeElasticBar prefab = Prefab<BarricadeElasticBar>();
        GameObject left = P("Left", prefab.gameObject), right = P("Right", prefab.gameObject), bar = P("Bar", prefab.gameObject);
        left.transform.localPosition = new Vector3(-1, 0, 0);
        right.transform.localPosition = new Vector3(1, 0, 0);
        bar.transform.localScale = new Vector3(2, 1, 1);
        BarricadeElasticBar elastic = Spawn(With(prefab, "leftEdgeGO", left, "rightEdgeGO", right, "barGO", bar));
        Transform l = elastic.transform.Find("Left"), r = elastic.transform.Find("Right"), b = elastic.transform.Find("Bar");
        // On every frame the bar must sit midway between the edges, with an x scale equal to the
        // gap between them; edges at -1 and 1 give bar x 0 and scale 2. Over 150 frames each edge
        // must reach the other's starting point.
        float leftMost = -1, rightLeast = 1;
        for (int i = 0; i < 150; i++)
        {
            Host.Frame();
            leftMost = Math.Max(leftMost, l.localPosition.x);
            rightLeast = Math.Min(rightLeast, r.localPosition.x);
            Near((l.localPosition.x + r.localPosition.x) / 2, b.localPosition.x);
            Near(r.localPosition.x - l.localPosition.x, b.localScale.x);
        }
        Near(1, leftMost);
        Near(-1, rightLeast);
    }

    [Fact]
    public void M12_EqualizerBar_jumps_to_a_random_height_and_settles_to_zero()
    {
        BarricadeEqualizerBar bar = Spawn(Prefab<BarricadeEqualizerBar>());
        Frames(1);
        Assert.Equal(0, bar.transform.localScale.y);
        // Wait up to 600 frames for a jump to 20 or more, then disable the component. Within 90
        // frames the peak must lie between 20 and 320, and the scale must settle to 0.
        for (int i = 0; i < 600 && bar.transform.localScale.y < 20; i++) Host.Frame();
        bar.enabled = false;
        float highest = 0;
        for (int i = 0; i < 90; i++)
        {
            Host.Frame();
            highest = Math.Max(highest, bar.transform.localScale.y);
        }
        Assert.InRange(highest, 20, 320);
        Near(0, bar.transform.localScale.y);
    }

    [Fact]
    public void M13_GPin_opens_with_a_shake_and_closes_every_two_seconds()
    {
        BarricadeGPin prefab = Prefab<BarricadeGPin>();
        BarricadeGPin pin = Spawn(With(prefab, "springAudioSource", Add<AudioSource>(prefab.gameObject)));
        // The pin is closed at 0 after one frame. By Run(1) it is open at 1, with z 0 and the
        // spring sound playing. It is closed again 1.7 later and open again 2.2 after that.
        Frames(1);
        Near(Vector3.zero, pin.transform.localScale);
        Run(1);
        Near(Vector3.one, pin.transform.localScale);
        Angle(0, pin.transform.localEulerAngles.z);
        Assert.True(pin.GetComponents<AudioSource>()[0].isPlaying);
        Run(1.7f);
        Near(Vector3.zero, pin.transform.localScale);
        Run(2.2f);
        Near(Vector3.one, pin.transform.localScale);
    }

    [Fact]
    public void M14_Loading_circles_pulse_in_turn_and_collide_only_when_grown()
    {
        BarricadeLoading prefab = Prefab<BarricadeLoading>();
        var circles = new GameObject[4];
        for (int i = 0; i < 4; i++) Add<BoxCollider2D>(circles[i] = P("C" + i, prefab.gameObject));
        BarricadeLoading loading = Spawn(With(prefab, "circles", circles));
        // At .2, circle 0 is grown with its collider on, while circle 1 is at scale 0 with its
        // collider off. At .25 later, circle 1 is grown and circle 2 is off.
        foreach (var (time, grown, still) in new[] { (.2f, 0, 1), (.25f, 1, 2) })
        {
            Run(time);
            Transform on = loading.transform.Find("C" + grown), off = loading.transform.Find("C" + still);
            Assert.True(on.localScale.x > .01f && on.collider2D.enabled);
            Assert.True(off.localScale.x == 0 && !off.collider2D.enabled);
        }
    }

    [Fact]
    public void M15_Loom_line_pairs_ping_pong_to_their_mirrored_y_one_after_another()
    {
        BarricadeLoom prefab = Prefab<BarricadeLoom>();
        GameObject Line(string name, float y)
        {
            GameObject line = P(name, prefab.gameObject);
            line.transform.localPosition = new Vector3(0, y, 0);
            return line;
        }
        BarricadeLoom loom = Spawn(With(prefab, "topLines", new[] { Line("T0", 1), Line("T1", 1) }, "bottomLines", new[] { Line("B0", -1), Line("B1", -1) }));
        Run(.5f);
        float Y(string name) => loom.transform.Find(name).localPosition.y;
        // Top lines start at y 1 and bottom lines at -1. By Run(.5f) each bottom line mirrors its
        // top line; T0 has reached about 0, and T1 lags more than .2 behind it.
        Near(-Y("T0"), Y("B0"));
        Near(-Y("T1"), Y("B1"));
        Near(0, Y("T0"), .05f);
        Assert.True(Y("T1") > Y("T0") + .2f);
    }

    [Fact]
    public void M16_Mouth_springs_from_0_6_to_1_each_second()
    {
        BarricadeMouth mouth = Spawn(Prefab<BarricadeMouth>());
        float low = 2, high = 0;
        for (int i = 0; i < 130; i++)
        {
            Host.Frame();
            // The first 65 frames are skipped so only settled cycles count. The low must be .6,
            // and the high must overshoot 1.
            if (i < 65) continue;
            low = Math.Min(low, mouth.transform.localScale.y);
            high = Math.Max(high, mouth.transform.localScale.y);
        }
        Near(.6f, low);
        Assert.True(high > 1);
    }

    [Fact]
    public void M17_Pentagon_Rotate_and_ScheduleRotate_spin_as_set()
    {
        BarricadePentagon pentagon = Spawn(Prefab<BarricadePentagon>());
        BarricadeRotate rotate = Spawn(Prefab<BarricadeRotate>());
        BarricadeScheduleRotate schedule = Spawn(Prefab<BarricadeScheduleRotate>("rotateAngle", 90f));
        Run(1);
        float z = pentagon.transform.localEulerAngles.z;
        // The pentagon's turn is read as z when its y scale is flipped, and as 360 - z otherwise.
        // After Run(1) it must lie between 25 and 150.
        Assert.InRange(pentagon.transform.localScale.y < 0 ? z : 360 - z, 25, 150);
        // Rotate reads 350 after Run(1). ScheduleRotate, with rotateAngle 90, reads 270 after 2.2
        // in total.
        Near(350, rotate.transform.localEulerAngles.z, .01f);
        Run(1.2f);
        Angle(270, schedule.transform.localEulerAngles.z);
    }

    [Fact]
    public void M18_SlideBar_slides_between_minus_and_plus_two_and_the_line_follows()
    {
        BarricadeSlideBar prefab = Prefab<BarricadeSlideBar>();
        BarricadeSlideBar slide = Spawn(With(prefab, "bar", P("Bar", prefab.gameObject), "line", P("Line", prefab.gameObject)));
        Run(1);
        // At Run(1) the phase is 100 degrees. Bar x = 2cos100 ≈ -.347, Line x = (sin100 - 1) × 1.5
        // ≈ -.023, and Line x scale = sin100 ≈ .985.
        float radians = 100 * Mathf.Deg2Rad;
        Near(2 * Mathf.Cos(radians), slide.transform.Find("Bar").localPosition.x);
        Near((Mathf.Sin(radians) - 1) * 1.5f, slide.transform.Find("Line").localPosition.x);
        Near(Mathf.Sin(radians), slide.transform.Find("Line").localScale.x);
    }

    [Fact]
    public void M19_TriangleSquare_spreads_turns_and_gathers_every_3_3_seconds()
    {
        BarricadeTriangleSquare prefab = Prefab<BarricadeTriangleSquare>();
        // The corner order sets the signs: an even index is left (-x), and an index below 2 is top
        // (+y).
        string[] corners = { "TL", "TR", "BL", "BR" };
        foreach (string corner in corners) With(prefab, "triangle" + corner, P(corner, prefab.gameObject));
        BarricadeTriangleSquare square = Spawn(prefab);
        // Timeline: spread at 1.28 and 0 degrees after 1, turned 180 after .35 more, gathered to
        // .64 after .45 more, and spread again 2.6 later. At that last point (4.4 in total), the
        // angle is not checked, which is marked by NaN.
        foreach (var (time, distance, angle) in new[] { (1f, 1.28f, 0f), (.35f, 1.28f, 180f), (.45f, .64f, 180f), (2.6f, 1.28f, float.NaN) })
        {
            Run(time);
            for (int i = 0; i < 4; i++)
            {
                Transform triangle = square.transform.Find(corners[i]);
                Near(new Vector3(i % 2 == 0 ? -distance : distance, i < 2 ? distance : -distance, 0), triangle.localPosition, .01f);
                if (!float.IsNaN(angle)) Angle(angle, triangle.localEulerAngles.z);
            }
        }
    }
}
