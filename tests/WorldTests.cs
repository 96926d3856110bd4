/*
 * Tests for the ball, the barricade creators, the colour palettes and the camera. Each fact gets a
 * fresh Scene, whose constructor rebuilds the world, and its Dispose fails the test if any error
 * was logged. Time advances only through Frames and Run. Contact is faked with Hit or Host.Trigger
 * instead of being left to physics. Barricades are built as prefabs with Prefab and made live
 * under World with Spawn.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;
using WorldType = WorldManager.WorldType;

/// <summary>
/// W1 to W12: the world, the ball, the creators, the palettes and the camera.
/// </summary>
public class WorldTests : Scene
{
    [Fact]
    public void W1_Initializer_sets_the_frame_rate_and_keeps_the_screen_awake()
    {
        // Both settings start at values other than the expected ones, so the asserts below can
        // only pass if Initializer itself changed them.
        Application.targetFrameRate = -1;
        Screen.sleepTimeout = 0;
        Object.Instantiate(Add<Initializer>(P("Initializer")));
        Assert.Equal(60, Application.targetFrameRate);
        Assert.Equal(-1, Screen.sleepTimeout);
    }

    [Fact]
    public void W2_Ball_speed_is_capped_at_the_square_root_of_1000()
    {
        // Speed here is 100 along (.6, .8). The cap keeps that direction and scales it to about
        // 31.62, giving roughly (18.97, 25.30).
        body.velocity = new Vector2(60, 80);
        Frames(2);
        Near(new Vector2(.6f, .8f) * Mathf.Sqrt(1000), body.velocity);
    }

    [Fact]
    public void W2_Ball_stuck_over_2000_frames_destroys_the_barricade_it_last_touched()
    {
        // The ball has no gravity and no velocity, so after this single contact it stays put. The
        // pin survives 2000 such frames and is gone on frame 2001.
        BarricadePin pin = Spawn(Prefab<BarricadePin>(), 0, -1);
        Hit(pin);
        Frames(2000);
        Assert.True(pin);
        Frames(1);
        Assert.False(pin);
    }

    [Fact]
    public void W2_Ball_destroys_a_barricade_hit_100_times_in_a_row_unless_something_else_is_hit()
    {
        BarricadePin pin = Spawn(Prefab<BarricadePin>());
        // A bare collider with no barricade script. Hitting it breaks the run of hits on the pin.
        var wall = new GameObject("Wall");
        wall.AddComponent<BoxCollider2D>();
        wall.transform.parent = world.transform;
        for (int i = 0; i < 60; i++) Hit(pin);
        // Without this break, the 60 earlier hits plus the 100 below would pass the limit. After
        // it, the pin survives 100 hits in a row and is destroyed on the 101st.
        Hit(wall.transform);
        for (int i = 0; i < 100; i++) Hit(pin);
        Frames(1);
        Assert.True(pin);
        Hit(pin);
        Frames(1);
        Assert.False(pin);
    }

    [Fact]
    public void W3_ShowGlow_fades_the_glow_in_and_out_over_two_seconds()
    {
        // One frame runs first so the ball has updated once before ShowGlow is called.
        Frames(1);
        SpriteRenderer glow = SpriteOf(ball.transform, "Glow");
        ball.GetComponent<Ball>().ShowGlow(true);
        Assert.True(glow.enabled);
        // At one second the glow is partway faded. Alpha reaches 1 only after the full two
        // seconds, and fading out ends with the renderer disabled.
        Run(1);
        Assert.InRange(glow.color.a, .1f, .99f);
        Run(1.1f);
        Near(1, glow.color.a);
        ball.GetComponent<Ball>().ShowGlow(false);
        Run(2.1f);
        Near(0, glow.color.a);
        Assert.False(glow.enabled);
    }

    [Fact]
    public void W4_SetBallColor_fades_the_ball_to_it_in_two_seconds()
    {
        Frames(1);
        SpriteRenderer color = SpriteOf(ball.transform, "Color");
        ColorManager.instance.SetBallColor(Color.black);
        Run(1);
        // At one second the colour is still blending. By 2.1 seconds it must match exactly.
        Assert.False(Color.black == color.color);
        Run(1.1f);
        Same(Color.black, color.color);
    }

    [Theory]
    [InlineData(true, 1.1f)]
    [InlineData(false, .9f)]
    public void W5_Pickup_resizes_the_ball_and_holds_it_still_for_half_a_second(bool big, float factor)
    {
        // The explicit type argument gives the ternary a common type, because BallBig and
        // BallSmall differ.
        BarricadeBase pickup = big ? Spawn<BarricadeBase>(Prefab<BallBig>()) : Spawn(Prefab<BallSmall>());
        body.velocity = new Vector2(0, -3);
        Hit(pickup);
        // Mass takes the size factor at once: 1.1 growing, 0.9 shrinking. Meanwhile the body is
        // frozen, kinematic with zero velocity.
        Near(factor, body.mass);
        Assert.True(body.isKinematic);
        Assert.True(body.velocity == Vector2.zero);
        // After the hold the ball moves on with its earlier downward 3, and the pickup is gone.
        // The scale reaches the factor by 1.1 seconds after the hit.
        Run(.6f);
        Assert.False(body.isKinematic);
        Near(-3, body.velocity.y);
        Assert.False(pickup);
        Run(.5f);
        Near(factor, ball.transform.localScale.x);
    }

    [Theory]
    [InlineData(true, 2f)]
    [InlineData(false, .5f)]
    public void W5_Pickup_leaves_the_ball_alone_at_its_limit(bool big, float scale)
    {
        // Scale 2 is the upper limit and 0.5 the lower. At a limit, mass stays 1, the ball is not
        // held and the pickup is not consumed.
        ball.transform.localScale = Vector3.one * scale;
        BarricadeBase pickup = big ? Spawn<BarricadeBase>(Prefab<BallBig>()) : Spawn(Prefab<BallSmall>());
        body.velocity = new Vector2(0, -3);
        Hit(pickup);
        Run(1);
        Assert.Equal(scale, ball.transform.localScale.x);
        Assert.Equal(1, body.mass);
        Assert.False(body.isKinematic);
        Near(-3, body.velocity.y);
        Assert.True(pickup);
    }

    [Fact]
    public void W5_Pickup_parts_turn_white_on_a_black_palette_and_grey_on_a_black_background()
    {
        // Passing false sets the palette without raising the change event, as W7 shows.
        ColorManager.instance.SetColor(Color.black, false);
        Camera.main.backgroundColor = Color.black;
        BallBig prefab = Prefab<BallBig>();
        SpriteRenderer white = Sprite("White", prefab.gameObject), gray = Sprite("Gray", prefab.gameObject);
        // Both parts start blue, so a white or grey result proves the pickup recoloured them.
        white.color = gray.color = new Color(0, 0, 1);
        BallBig big = Spawn(With(prefab, "forceWhiteIfBlacks", new[] { white }, "forceGrayIfBGBlacks", new[] { gray }));
        Frames(1);
        Same(Color.white, SpriteOf(big, "White").color);
        Same(Color.gray, SpriteOf(big, "Gray").color);
    }

    [Fact]
    public void W6_Creator_spawns_ahead_of_the_ball_under_World_turned_to_gravity_up_to_30()
    {
        // Gravity points up here. Each spawn ends up turned 180 degrees, in line with gravity
        // rather than the default down.
        Physics2D.gravity = new Vector2(0, 9.81f);
        body.velocity = new Vector2(0, -1);
        // Territory 0 removes the spacing rule, so the count reaches its cap of 30 within two
        // seconds.
        Creator(Entry(Prefab<BarricadePin>("territory", 0f)));
        Run(2);
        List<BarricadeBase> barricades = BarricadeCreator.GetBarricades();
        Assert.Equal(30, barricades.Count);
        foreach (BarricadeBase barricade in barricades)
        {
            Vector3 gap = barricade.transform.position - ball.transform.position;
            Assert.Same(world.transform, barricade.transform.parent);
            Angle(180, barricade.transform.eulerAngles.z);
            // The ball moves down, so the gap has negative y. Spawns lie 8 to 12 units away and
            // within 38 degrees of straight ahead of the ball.
            Assert.InRange(gap.magnitude, 7.9f, 12.1f);
            Assert.InRange(Mathf.Atan2(Mathf.Abs(gap.x), -gap.y) * Mathf.Rad2Deg, 0, 38);
        }
        BarricadeBase kept = barricades[0];
        // Every barricade except the one passed in is removed, and the list shrinks to it after a
        // frame.
        BarricadeCreator.DestroyAllBarricade(kept);
        Frames(1);
        Assert.Equal(new[] { kept }, BarricadeCreator.GetBarricades());
    }

    [Theory]
    [InlineData(typeof(BarricadeNormalCreator), WorldType.NORMAL, false)]
    [InlineData(typeof(BarricadeNaturalCreator), WorldType.NATURAL, false)]
    [InlineData(typeof(BarricadeTechnoCreator), WorldType.TECHNO, false)]
    [InlineData(typeof(BarricadeWhiteCreator), WorldType.WHITE, true)]
    [InlineData(typeof(BarricadeBlackCreator), WorldType.BLACK, false)]
    [InlineData(typeof(BarricadeHumanCreator), WorldType.HUMAN, true)]
    [InlineData(typeof(BarricadeJapanCreator), WorldType.JAPAN, false)]
    [InlineData(typeof(BarricadeCyberCreator), WorldType.CYBER, false)]
    public void W6_Creator_on_enable_sets_the_glow_and_the_world_palette_without_events(Type creator, WorldType type, bool glow)
    {
        // The world type is set before the creator is instantiated, so its enable step reads it.
        WorldManager.instance.worldType = type;
        int events = 0;
        ColorManager.instance.OnColorChange += (sender, e) => events++;
        ColorManager.instance.OnAccentColorChange += (sender, e) => events++;
        GameObject prefab = P("Creator");
        // The creator type is only known at run time, so AddComponent<T> is closed over it by
        // reflection.
        var component = (BarricadeCreator)typeof(GameObject).GetMethod("AddComponent").MakeGenericMethod(creator).Invoke(prefab, null);
        With(component, "barricadeInfos", new List<BarricadeCreator.BarricadeInfo> { Entry(Prefab<BarricadePin>()) });
        Object.Instantiate(prefab);
        Run(2.1f);
        // No event fired means the palette was set silently. Glow is on only for WHITE and HUMAN,
        // and the background ends fully opaque.
        Assert.Equal(0, events);
        Assert.Equal(glow, SpriteOf(ball.transform, "Glow").enabled);
        Assert.False(new Color(.75f, .15f, .175f) == ColorManager.instance.color);
        Assert.Equal(1, ColorManager.instance.bgColor.a);
    }

    [Fact]
    public void W6_Creator_culls_barricades_past_the_territory_radius_once_half_a_second_old()
    {
        body.velocity = new Vector2(0, -1);
        Creator(Entry(Prefab<BarricadePin>()));
        // Frames are stepped until at least three barricades exist, with a limit of 60 frames. The
        // ball is then stopped so distances stay fixed.
        for (int i = 0; i < 60 && BarricadeCreator.GetBarricades().Count < 3; i++) Host.Frame();
        body.velocity = Vector2.zero;
        Frames(2);
        var list = new List<BarricadeBase>(BarricadeCreator.GetBarricades());
        // The first three barricades sit 9.9 and 10.1 units right of the ball with territory 1,
        // and 22 units right with territory 0. Any others sit on the ball.
        float[] territories = { 1, 1, 0 }, distances = { 9.9f, 10.1f, 22 };
        for (int i = 0; i < list.Count; i++)
        {
            list[i].territory = i < 3 ? territories[i] : 1;
            list[i].transform.localPosition = ball.transform.localPosition + new Vector3(i < 3 ? distances[i] : 0, 0, 0);
        }
        Frames(3);
        // Three frames in, the barricade at 10.1 is still under half a second old and survives.
        Assert.True(list[1]);
        Run(.5f);
        Assert.True(list[0]);
        // After half a second, 9.9 is kept and 10.1 is culled at territory 1, so the edge lies
        // between them. The territory-0 barricade at 22 is kept.
        Assert.False(list[1]);
        Assert.True(list[2]);
    }

    [Theory]
    [InlineData(2f, 2)]
    [InlineData(60f, 1)]
    public void W6_Creator_slides_a_spawn_clear_of_others_and_gives_up_after_100_tries(float territory, int atLeast)
    {
        body.velocity = new Vector2(0, -1);
        Creator(Entry(Prefab<BarricadePin>("territory", territory)));
        Run(1);
        List<BarricadeBase> list = BarricadeCreator.GetBarricades();
        // Territory 60 forces exactly one barricade. Territory 2 allows 2 to 30.
        Assert.InRange(list.Count, atLeast, territory > 50 ? 1 : 30);
        foreach (BarricadeBase a in list)
        {
            foreach (BarricadeBase b in list)
            {
                // Every pair must be at least twice the territory apart, so 4 units for territory
                // 2.
                if (a != b) Assert.True((a.transform.position - b.transform.position).magnitude >= 2 * territory - 1e-3f);
            }
        }
    }

    [Fact]
    public void W6_Creator_draws_only_entries_in_appropriate_mode_while_any_is()
    {
        BarricadeCreator.BarricadeInfo bumpers = Entry(Prefab<BarricadeBumper>("territory", 0f));
        // Only the bumper entry is in appropriate mode. While it is, the pin entry is never drawn.
        bumpers.appropriateMode = true;
        bumpers.appropriatePer = 0;
        body.velocity = new Vector2(0, -1);
        Creator(Entry(Prefab<BarricadePin>("territory", 0f)), bumpers);
        Run(1);
        Assert.NotEmpty(BarricadeCreator.GetBarricades());
        Assert.All(BarricadeCreator.GetBarricades(), b => Assert.IsType<BarricadeBumper>(b));
    }

    [Fact]
    public void W6_Creator_lists_what_its_barricades_make_and_drops_what_is_destroyed()
    {
        body.velocity = new Vector2(0, -1);
        // Shot makes the gun's bullet a BarricadePin, which is how it is picked out below.
        Creator(Entry(Prefab<BarricadeGun>("bulletPrefab", Shot(), "territory", 0f)));
        Run(1.2f);
        List<BarricadeBase> list = BarricadeCreator.GetBarricades();
        BarricadeBase bullet = list.Find(b => b is BarricadePin);
        Assert.NotNull((object)bullet);
        Object.Destroy(bullet.gameObject);
        Frames(1);
        // The list fetched before the destroy no longer holds the bullet, so GetBarricades hands
        // back the live list and not a snapshot.
        Assert.DoesNotContain(bullet, list);
    }

    [Theory]
    [InlineData(WorldType.NORMAL, .7f, .35f, .3f, .15f, 1, 1, .002f)]
    [InlineData(WorldType.NATURAL, .698f, .455f, .380f, .251f, .910f, .663f, .002f)]
    [InlineData(WorldType.TECHNO, 1, 0, .8f, 0, 0, 0, .002f)]
    [InlineData(WorldType.WHITE, 1, 1, .627f, .627f, 1, 1, .002f)]
    [InlineData(WorldType.BLACK, 0, 0, 0, 0, .5f, .5f, .002f)]
    [InlineData(WorldType.HUMAN, .5f, 0, .95f, .76f, .95f, .62f, .08f)]
    [InlineData(WorldType.JAPAN, 0, 0, .66f, .172f, 1, 1, .002f)]
    [InlineData(WorldType.CYBER, .6f, .1225f, 0, 0, 0, 0, .05f)]
    public void W7_Palette_of_each_world(WorldType type, float colorMax, float colorMin, float accentMax, float accentMin, float bgMax, float bgMin, float tolerance)
    {
        WorldManager.instance.worldType = type;
        ColorManager colors = ColorManager.instance;
        for (int draw = 0; draw < 20; draw++)
        {
            // Each draw checks the colour, accent and background. The largest channel is the HSV
            // value, and the smallest is value × (1 − saturation). For NORMAL, .7 and .35 mean
            // saturation .5.
            foreach (var (color, max, min) in new[] { (colors.GetRandomColor(), colorMax, colorMin), (colors.GetRandomAccentColor(), accentMax, accentMin), (colors.GetRandomBGColor(), bgMax, bgMin) })
            {
                Near(max, Math.Max(color.r, Math.Max(color.g, color.b)), tolerance);
                Near(min, Math.Min(color.r, Math.Min(color.g, color.b)), tolerance);
            }
        }
    }

    [Fact]
    public void W7_First_NORMAL_colours_events_and_background_fade()
    {
        ColorManager colors = ColorManager.instance;
        // The Scene constructor resets the first-colour flags, so every test sees these fixed
        // first NORMAL values.
        Near(new Vector3(.7f, .5833f, .35f), ToVector(colors.GetRandomColor()));
        Near(new Vector3(.15f, .25f, .3f), ToVector(colors.GetRandomAccentColor()));
        var told = new List<Color>();
        colors.OnColorChange += (sender, e) => told.Add(e.value);
        colors.OnAccentColorChange += (sender, e) => told.Add(e.value);
        // Only calls without false raise events, so only gray and black are recorded. The silent
        // white still becomes the current colour.
        colors.SetColor(Color.gray);
        colors.SetColor(Color.white, false);
        colors.SetAccentColor(Color.black);
        colors.SetAccentColor(Color.white, false);
        Assert.Equal(new[] { Color.gray, Color.black }, told);
        Assert.Equal(Color.white, colors.color);
        colors.SetBGColor(Color.gray, 1);
        // The background takes about a second to fade. The camera background ends on the same
        // colour.
        Run(.5f);
        Assert.False(Color.gray == colors.bgColor);
        Run(.6f);
        Same(Color.gray, colors.bgColor);
        Same(Color.gray, Camera.main.backgroundColor);
    }

    static Vector3 ToVector(Color color)
    {
        // Alpha is dropped so the vector comparison covers RGB only.
        return new Vector3(color.r, color.g, color.b);
    }

    [Fact]
    public void W8_Barricade_takes_the_palette_follows_its_changes_and_keeps_one_random_part()
    {
        BarricadePin prefab = Prefab<BarricadePin>();
        GameObject p = prefab.gameObject;
        With(prefab, "colorGOs", new[] { Sprite("Color", p).gameObject }, "accentGOs", new[] { Sprite("Accent", p).gameObject },
            "randColorGOs", new[] { Sprite("A", p).gameObject, Sprite("B", p).gameObject }, "randoms", new[] { P("R1", p), P("R2", p), P("R3", p) });
        BarricadePin pin = Spawn(prefab);
        Frames(1);
        ColorManager colors = ColorManager.instance;
        Same(colors.color, SpriteOf(pin, "Color").color);
        Same(colors.accentColor, SpriteOf(pin, "Accent").color);
        Assert.Contains(SpriteOf(pin, "A").color, new[] { colors.color, colors.accentColor });
        Assert.Contains(SpriteOf(pin, "B").color, new[] { colors.color, colors.accentColor });
        // A and B each take one of the two palette colours, and they differ. So each colour is
        // used once, as long as colour and accent differ.
        Assert.NotEqual(SpriteOf(pin, "A").color, SpriteOf(pin, "B").color);
        // Of the three optional children, exactly one is left on the spawned copy.
        Assert.Single(Array.FindAll(new[] { "R1", "R2", "R3" }, name => pin.transform.Find(name) != null));
        colors.SetColor(Color.black);
        colors.SetAccentColor(Color.white);
        Run(.8f);
        Same(Color.black, SpriteOf(pin, "Color").color);
        Same(Color.white, SpriteOf(pin, "Accent").color);
    }

    [Theory]
    [InlineData(10.5f, 1)]
    [InlineData(10, .9f)]
    [InlineData(5.5f, .9f)]
    [InlineData(5.4f, .8f)]
    [InlineData(3.2f, .8f)]
    [InlineData(3.1f, .6f)]
    public void W9_Hit_plays_hitClip_louder_for_faster_hitters(float speed, float volume)
    {
        // The prefab gets no AudioSource here, so the one read below comes from the hit.
        BarricadePin pin = Spawn(Prefab<BarricadePin>("hitClip", new AudioClip()));
        body.velocity = new Vector2(0, -speed);
        Hit(pin);
        AudioSource source = pin.GetComponent<AudioSource>();
        Assert.True(source.isPlaying);
        // The volume steps cross between 10.5 and 10 (1 to .9), between 5.5 and 5.4 (.9 to .8),
        // and between 3.2 and 3.1 (.8 to .6).
        Assert.Equal(volume, source.volume);
        Assert.InRange(source.pitch, .9f, 1.1f);
    }

    [Fact]
    public void W9_Only_the_first_four_hits_in_a_row_on_a_barricade_sound()
    {
        BarricadePin a = Spawn(Prefab<BarricadePin>("hitClip", new AudioClip())), b = Spawn(Prefab<BarricadePin>("hitClip", new AudioClip()), 3);
        // Spawned copies share one name. Renaming b lets a hit on it count as a different
        // barricade from a.
        b.name = "Other";
        var played = new List<bool>();
        foreach (BarricadePin target in new[] { b, a, a, a, a, a, b })
        {
            Hit(target);
            played.Add(target.GetComponent<AudioSource>().isPlaying);
            // Stopping after each hit makes isPlaying reflect only the latest one. The fifth
            // consecutive hit on a stays silent, and b then sounds again.
            target.GetComponent<AudioSource>().Stop();
        }
        Assert.Equal(new[] { true, true, true, true, true, false, true }, played);
    }

    [Fact]
    public void W10_ColorChange_holds_the_ball_flashes_and_throws_it_with_new_colours()
    {
        ColorChange prefab = Prefab<ColorChange>("changeClip", new AudioClip());
        GameObject p = prefab.gameObject;
        ColorChange change = Spawn(With(prefab, "colorGOs", new[] { Sprite("Color", p).gameObject }, "accentGOs", new[] { Sprite("Accent", p).gameObject }));
        body.velocity = new Vector2(3, -4);
        // One frame lets the spawned ColorChange start before the trigger.
        Frames(1);
        Host.Trigger(ball, change.gameObject);
        // The trigger freezes the ball, zeroes its gravity and hangs it on the spring joint, and
        // disables the change's own collider.
        Assert.True(body.velocity == Vector2.zero);
        Assert.Equal(0, body.gravityScale);
        Assert.Same(body, change.GetComponent<SpringJoint2D>().connectedBody);
        Assert.False(change.collider2D.enabled);
        Run(.6f);
        Assert.True(change.GetComponent<AudioSource>().isPlaying);
        Run(.65f);
        // At 1.25 seconds the ball is released with gravity scale 1, set here even though Scene
        // built it with 0. It is thrown at about 30, and the palette takes this change's colours.
        Assert.Equal(1, body.gravityScale);
        Assert.Null(change.GetComponent<SpringJoint2D>().connectedBody);
        Near(30, body.velocity.magnitude, .6f);
        Same(SpriteOf(change, "Color").color, ColorManager.instance.color);
        Same(SpriteOf(change, "Accent").color, ColorManager.instance.accentColor);
        Assert.False(change.collider2D.enabled);
        Run(.8f);
        // The collider comes back after about two seconds in total. The background is white later
        // still.
        Assert.True(change.collider2D.enabled);
        Run(1.3f);
        Same(Color.white, ColorManager.instance.bgColor);
        // A second change with no clip must still release the ball on the same schedule.
        Host.Trigger(ball, Spawn(With(prefab, "changeClip", null)).gameObject);
        Run(1.25f);
        Assert.Equal(1, body.gravityScale);
    }

    [Fact]
    public void W11_FollowCamera_closes_a_tenth_of_the_gap_a_frame_and_fades_its_overlay()
    {
        FollowCamera camera = Camera.main.GetComponent<FollowCamera>();
        ball.transform.position = new Vector3(10, 0, 0);
        Frames(1);
        // The ball moved 10 units, so one frame moves the camera a tenth of that, to x = 1,
        // keeping z at −10. GetDeltaMove reports the negated step.
        Near(new Vector3(1, 0, -10), camera.transform.position);
        Near(new Vector3(-1, 0, 0), camera.GetDeltaMove());
        Renderer black = camera.transform.Find("Black").renderer;
        // FadeOut enables the overlay and raises alpha to 1. FadeIn lowers it to 0 and disables
        // the renderer.
        camera.FadeOut();
        Assert.True(black.enabled);
        Run(1.1f);
        Near(1, black.material.color.a);
        camera.FadeIn();
        Run(1.1f);
        Near(0, black.material.color.a);
        Assert.False(black.enabled);
    }

    [Fact]
    public void W12_BG_fits_the_texture_stays_under_the_camera_and_scrolls_against_it()
    {
        GameObject p = P("BG");
        Add<Renderer>(p).material.mainTexture = new Texture2D(256, 284);
        BG bg = (BG)Object.Instantiate(Add<BG>(p, "followCamera", Camera.main.GetComponent<FollowCamera>()));
        ball.transform.position = new Vector3(10, 0, 0);
        Frames(1);
        Material material = bg.renderer.material;
        Near(2, material.mainTextureScale.x);
        Same(ColorManager.RED, material.color);
        // The background keeps the camera's x, with no z offset. The camera's one-unit move shows
        // up as a texture offset of 1/2.65.
        Near(new Vector3(1, 0, 0), bg.transform.position);
        Near(1 / 2.65f, material.mainTextureOffset.x);
    }
}
