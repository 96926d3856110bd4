/*
 * Tests each barricade that reacts to a hit, trigger or contact, using the Scene helpers to build
 * a prefab, fill its fields with With, spawn it, then advance with Frames or Run. Most tests hit
 * or collide the shared ball with the barricade and then check scale, position, rotation, colour
 * or rigidbody settings. Barricades a test releases or makes are expected to appear in the created
 * list, parented to the world.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// B1 to B17: barricades that react to hits.
/// </summary>
public class BarricadeTests : Scene
{
    [Fact]
    public void B1_Blink_grows_fades_out_and_goes_when_hit()
    {
        BarricadeBlink prefab = Prefab<BarricadeBlink>();
        Sprite("Color", prefab.gameObject);
        BarricadeBlink blink = Spawn(prefab);
        Hit(blink);
        Assert.False(blink.collider2D.enabled);
        Run(.2f);
        // Assert.False on a Unity object uses UnityEngine.Object's bool conversion, which is false
        // once the object is destroyed. By Run(.2f) the blink is gone, has grown to 1.5 and has
        // faded its Color sprite to alpha 0.
        Assert.False(blink);
        Near(1.5f, blink.transform.localScale.x);
        Near(0, SpriteOf(blink, "Color").color.a);
    }

    [Fact]
    public void B2_Bumper_pushes_the_hitter_snaps_small_springs_back_and_flashes()
    {
        BarricadeBumper prefab = Prefab<BarricadeBumper>();
        BarricadeBumper bumper = Spawn(With(prefab, "blinkSprite", Sprite("Blink", prefab.gameObject)));
        Frames(1);
        // The ball falls at 2. Three frames after the hit its y velocity should be -14, so the
        // bumper adds 12 along the way the ball was already moving.
        body.velocity = new Vector2(0, -2);
        Hit(bumper);
        // Scale snaps to .8 at the hit and is back at 1 after Run(.4f). By then the Blink sprite
        // has faded to grey with zero alpha.
        Near(.8f, bumper.transform.localScale.x);
        Frames(3);
        Near(-14, body.velocity.y);
        Run(.4f);
        Near(1, bumper.transform.localScale.x);
        Same(new Color(.5f, .5f, .5f, 0), SpriteOf(bumper, "Blink").color);
    }

    [Fact]
    public void B3_Eye_watches_the_ball_and_when_hit_pushes_squashes_and_cries_a_drop()
    {
        BarricadeEye prefab = Prefab<BarricadeEye>("cryClip", new AudioClip(), "eyeDropPrefab", Prefab<BarricadePin>().gameObject);
        BarricadeEye eye = Spawn(With(prefab, "centerGO", P("Center", prefab.gameObject)));
        // The eye sits at the origin and the ball at (3,0). A z angle of 270 turns the Center
        // child's up axis (0,1) into (1,0), pointing straight at the ball.
        ball.transform.position = new Vector3(3, 0, 0);
        Frames(1);
        Angle(270, eye.transform.Find("Center").eulerAngles.z);
        body.velocity = new Vector2(0, -1);
        Hit(eye);
        Assert.True(eye.GetComponent<AudioSource>().isPlaying);
        // The cried drop is the only barricade created. It is parented to the world and placed one
        // unit below the eye, at (0,-1,0).
        BarricadeBase drop = Assert.Single(created);
        Assert.Same(world.transform, drop.transform.parent);
        Near(new Vector3(0, -1, 0), drop.transform.localPosition);
        // The squash is brief, so the smallest y scale over 20 frames is kept. It should dip to
        // about .2 and be back at 1 by the end, while the ball's y velocity doubles from -1 to -2.
        float lowest = 1;
        for (int i = 0; i < 20; i++)
        {
            Host.Frame();
            lowest = Math.Min(lowest, eye.transform.localScale.y);
        }
        Near(-2, body.velocity.y);
        Near(.2f, lowest, .05f);
        Near(1, eye.transform.localScale.y);
    }

    [Fact]
    public void B4_SpringBar_pushes_hardest_at_its_centre_and_pulses_its_animators()
    {
        BarricadeSpringBar prefab = Prefab<BarricadeSpringBar>();
        // A collider 4 wide puts its edges at x = ±2, which are the contact points used below.
        prefab.GetComponent<BoxCollider2D>().size = new Vector2(4, 1);
        BarricadeSpringBar bar = Spawn(With(prefab, "colorAnimator", Add<Animator>(P("Colors", prefab.gameObject)), "accentAnimator", Add<Animator>(P("Accents", prefab.gameObject))));
        Animator animator = bar.transform.Find("Accents").GetComponent<Animator>();
        // The push falls off away from the centre. At x 0 it adds 8, so -.5 becomes -8.5; at x 2,
        // the edge, it adds 4, giving -4.5. The accent animator's Spring flag is set at contact
        // and cleared within three frames.
        foreach (var (x, push) in new[] { (0f, 8f), (2f, 4f) })
        {
            body.velocity = new Vector2(0, -.5f);
            Host.Collide(ball, bar.gameObject, new Vector2(x, 0));
            Assert.True(animator.GetBool("Spring"));
            Frames(3);
            Near(-.5f - push, body.velocity.y);
            Assert.False(animator.GetBool("Spring"));
        }
    }

    [Fact]
    public void B5_Dash_halves_the_ball_and_pushes_it_along_while_inside()
    {
        BarricadeDash prefab = Prefab<BarricadeDash>();
        SpriteRenderer arrowPrefab = Sprite("Arrow", prefab.gameObject);
        Add<SpriteColorChanger>(arrowPrefab.gameObject);
        BarricadeDash dash = Spawn(With(prefab, "dashAudioSource", Add<AudioSource>(prefab.gameObject), "dashSpriteRenderers", new[] { arrowPrefab }, "accentGOs", new[] { arrowPrefab.gameObject }));
        dash.transform.localEulerAngles = new Vector3(0, 0, 90);
        SpriteRenderer arrow = SpriteOf(dash, "Arrow");
        AudioSource source = dash.GetComponent<AudioSource>();
        Frames(1);
        float start = arrow.color.r + arrow.color.g + arrow.color.b;
        body.velocity = new Vector2(0, -4);
        // Entering halves the ball's speed, so -4 becomes -2, and the dash sound starts.
        Host.Trigger(ball, dash.gameObject);
        Near(-2, body.velocity.y);
        Assert.True(source.isPlaying);
        // The dash is turned 90 degrees, so its local x axis points along +y. Three frames of Stay
        // push the ball by .5 along that axis, taking -2 to -1.5.
        Host.Trigger(ball, dash.gameObject, Contact.Stay);
        Frames(3);
        Near(-1.5f, body.velocity.y);
        // Arrow brightness is r + g + b. Over 14 frames it must start below 2.5, peak above 2.95
        // (nearly white) and drop back below 2.5. If the check fails, the message lists every
        // sample.
        var sums = new List<float>();
        for (int i = 0; i < 14; i++, Host.Frame()) sums.Add(arrow.color.r + arrow.color.g + arrow.color.b);
        Assert.True(start < 2.5f && sums.Max() > 2.95f && sums.Last() < 2.5f, string.Join(" ", sums));
        // Leaving stops the sound and resets the arrow to the accent colour. One frame later no
        // iTween is left on the arrow.
        Host.Trigger(ball, dash.gameObject, Contact.Exit);
        Assert.False(source.isPlaying);
        Same(ColorManager.instance.accentColor, arrow.color);
        Frames(1);
        Assert.Empty(arrow.GetComponents<iTween>());
    }

    [Fact]
    public void B6_JumpLift_rises_a_unit_and_back_pushing_the_ball_on_it()
    {
        BarricadeJumpLift lift = Spawn(Prefab<BarricadeJumpLift>("jumpLiftClip", new AudioClip()));
        // A second pin at x 3 supplies the Exit contact with the lift below.
        BarricadePin other = Spawn(Prefab<BarricadePin>(), 3);
        // The field is set on the spawned lift, after Spawn, not on the prefab.
        With(lift, "jumpLiftPassedTime", 3.5f);
        Hit(lift);
        Host.Collide(other.gameObject, lift.gameObject, Vector2.zero, Contact.Exit);
        float top = 0;
        // The highest local y over 180 frames is kept. The lift must reach 1, come back to 0, and
        // leave the ball moving up at 20.
        for (int i = 0; i < 180; i++)
        {
            Host.Frame();
            top = Math.Max(top, lift.transform.localPosition.y);
        }
        Near(1, top);
        Near(0, lift.transform.localPosition.y);
        Near(20, body.velocity.y);
        Assert.True(lift.GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void B7_Debris_sleeps_weightless_until_hit_then_never_sleeps()
    {
        BarricadeDebris debris = Spawn(Prefab<BarricadeDebris>());
        Rigidbody2D rb = debris.rigidbody2D;
        // One tuple compare checks mass 30, drag .5, gravity scale 0 and that the body starts
        // asleep. The hit then switches it to never sleeping.
        Assert.Equal((30f, .5f, 0f, RigidbodySleepMode2D.StartAsleep), (rb.mass, rb.drag, rb.gravityScale, rb.sleepMode));
        Hit(debris);
        Assert.Equal(RigidbodySleepMode2D.NeverSleep, rb.sleepMode);
    }

    [Fact]
    public void B8_Divide_splits_into_four_smaller_copies_until_too_small()
    {
        BarricadeDivide prefab = Prefab<BarricadeDivide>();
        With(prefab, "dividePrefab", prefab.gameObject);
        // The second copy sits at x 9 and is shrunk to .1, which makes it too small to split.
        BarricadeDivide divide = Spawn(prefab), tiny = Spawn(prefab, 9);
        tiny.transform.localScale = Vector3.one * .1f;
        Hit(divide);
        Hit(tiny);
        Frames(1);
        // Only the full-size divide splits. It makes four pieces, each at half scale and within
        // 1.5 of the world origin. No more appear after both originals are gone by Run(.35f).
        Assert.Equal(4, created.Count);
        foreach (BarricadeBase piece in created)
        {
            Assert.Same(world.transform, piece.transform.parent);
            Near(.5f, piece.transform.localScale.x);
            Assert.InRange(piece.transform.localPosition.magnitude, 0, 1.5f);
        }
        Run(.35f);
        Assert.False(divide);
        Assert.False(tiny);
        Assert.Equal(4, created.Count);
    }

    [Fact]
    public void B9_DivideAndFall_pieces_turn_fall_and_fly_apart()
    {
        BarricadeDivideAndFall prefab = Prefab<BarricadeDivideAndFall>();
        BarricadeDivideAndFall divide = Spawn(With(prefab, "dividePrefab", prefab.gameObject));
        Hit(divide);
        Frames(3);
        Assert.Equal(4, created.Count);
        // The hit piece keeps z 0 while at least one new piece is turned. Every piece falls with
        // gravity 1 and mass 30, with non-zero x velocity and angular velocity.
        Near(0, divide.transform.localEulerAngles.z);
        Assert.Contains(created, piece => piece.transform.localEulerAngles.z != 0);
        foreach (BarricadeBase piece in created)
        {
            Assert.Equal(1, piece.rigidbody2D.gravityScale);
            Near(30, piece.rigidbody2D.mass);
            Assert.NotEqual(0, piece.rigidbody2D.velocity.x);
            Assert.NotEqual(0, piece.rigidbody2D.angularVelocity);
        }
    }

    [Fact]
    public void B10_Egg_opens_on_a_child_hit_and_releases_its_barricades_once()
    {
        BarricadeEgg prefab = Prefab<BarricadeEgg>();
        GameObject p = prefab.gameObject, left = P("Left", p);
        // Left gets its own collider and a BarricadeChildCollider. The hits below land on Left,
        // not on the egg's root.
        Add<BoxCollider2D>(left);
        Add<BarricadeChildCollider>(left);
        BarricadePin held = Add<BarricadePin>(P("Held", p));
        // Held starts kinematic. Release must clear that and move it under the world.
        Add<Rigidbody2D>(held.gameObject).isKinematic = true;
        BarricadeEgg egg = Spawn(With(prefab, "shellLeftGO", left, "shellRightGO", P("Right", p), "ballBarricades", new BarricadeBase[] { held }));
        Transform shell = egg.transform.Find("Left");
        // Two hits release exactly one barricade, so the egg opens only once.
        Hit(shell);
        Hit(shell);
        BarricadeBase released = Assert.Single(created);
        Assert.Same(world.transform, released.transform.parent);
        Assert.False(released.rigidbody2D.isKinematic);
        // By Run(1.1f) the shells stand open at -108 and 108 degrees. After a further Run(2.2f),
        // Left is closed again at 0.
        Run(1.1f);
        Angle(-108, shell.localEulerAngles.z);
        Angle(108, egg.transform.Find("Right").localEulerAngles.z);
        Run(2.2f);
        Angle(0, shell.localEulerAngles.z);
    }

    [Fact]
    public void B11_Freezed_lets_its_barricades_go_on_the_first_touch()
    {
        BarricadeFreezed prefab = Prefab<BarricadeFreezed>();
        Add<BarricadePin>(P("Inside", prefab.gameObject));
        P("Ice", prefab.gameObject);
        BarricadeFreezed freezed = Spawn(prefab);
        // A trigger, not a collision, frees the Inside pin. The collider goes off and the pin
        // moves under the world, dynamic with gravity 1, while the Ice child stays in place.
        Host.Trigger(ball, freezed.gameObject);
        Assert.False(freezed.collider2D.enabled);
        BarricadeBase inside = Assert.Single(created);
        Assert.Same(world.transform, inside.transform.parent);
        Assert.False(inside.rigidbody2D.isKinematic);
        Assert.Equal(1, inside.rigidbody2D.gravityScale);
        Assert.NotNull(freezed.transform.Find("Ice"));
    }

    [Fact]
    public void B12_Hairs_grow_nine_hairs_and_a_hit_cuts_one_off()
    {
        BarricadeHair hair = Prefab<BarricadeHair>();
        // The hair prefab starts kinematic. Its Strand child holds the collider the hits use.
        Add<Rigidbody2D>(hair.gameObject).isKinematic = true;
        GameObject strand = P("Strand", hair.gameObject);
        Add<BoxCollider2D>(strand);
        Add<BarricadeChildCollider>(strand);
        BarricadeHairs hairs = Spawn(Prefab<BarricadeHairs>("hairGO", hair.gameObject));
        BarricadeHair[] all = hairs.GetComponentsInChildren<BarricadeHair>();
        Assert.Equal(9, all.Length);
        Assert.All(all, h => Near(.3f, h.transform.localPosition.magnitude));
        // Two hits on the same strand release only that hair, and only once. It moves under the
        // world, turns dynamic and gets its AudioSource enabled, while the next hair's source
        // stays off.
        Hit(all[0].transform.Find("Strand"));
        Hit(all[0].transform.Find("Strand"));
        Assert.Same(all[0], Assert.Single(created));
        Assert.Same(world.transform, all[0].transform.parent);
        Assert.False(all[0].rigidbody2D.isKinematic);
        Assert.True(all[0].GetComponent<AudioSource>().enabled);
        Assert.False(all[1].GetComponent<AudioSource>().enabled);
    }

    [Fact]
    public void B13_InactiveWhenStay_goes_once_the_ball_stays_over_120_steps()
    {
        BarricadeInactiveWhenStay stay = Spawn(Prefab<BarricadeInactiveWhenStay>());
        // 120 Stay contacts leave it active; the 121st deactivates it.
        for (int i = 0; i < 120; i++) Host.Collide(ball, stay.gameObject, Vector2.zero, Contact.Stay);
        Assert.True(stay.gameObject.activeSelf);
        Host.Collide(ball, stay.gameObject, Vector2.zero, Contact.Stay);
        Assert.False(stay.gameObject.activeSelf);
    }

    [Fact]
    public void B14_CyberText_depth_sets_its_look_and_a_hit_fades_it_out()
    {
        BarricadeCyberText prefab = Prefab<BarricadeCyberText>();
        Add<Rigidbody2D>(prefab.gameObject);
        SpriteRenderer text = Sprite("Text", prefab.gameObject);
        Add<BoxCollider2D>(text.gameObject);
        Add<BarricadeChildCollider>(text.gameObject);
        With(prefab, "randoms", new[] { text.gameObject });
        var texts = new List<BarricadeCyberText>();
        // Twelve texts are spawned 3 apart, from x 0 to 33. Each is checked below against the
        // depth it ended up with.
        for (int i = 0; i < 12; i++) texts.Add(Spawn(prefab, 3 * i));
        Frames(1);
        foreach (BarricadeCyberText cyber in texts)
        {
            SpriteRenderer sprite = SpriteOf(cyber, "Text");
            int depth = sprite.sortingOrder;
            // Depth is read from sortingOrder and sets scale and gravity. Depth -1 gives .5 and
            // .2, 0 gives 1 and 1, and 1 gives 2 and 2, with gravity allowed to vary by 10%.
            float size = depth == 1 ? 2 : depth == -1 ? .5f : 1, fall = depth == 1 ? 2 : depth == -1 ? .2f : 1;
            // Only depth 0 keeps its collider and territory 2, with alpha from .75 to .9. Other
            // depths sit at .4 alpha with territory 0.
            Assert.Equal(depth == 0, sprite.GetComponent<Collider2D>().enabled);
            Assert.Equal(depth == 0 ? 2 : 0, cyber.territory);
            Near(size, Math.Abs(cyber.transform.localScale.x));
            Assert.InRange(cyber.rigidbody2D.gravityScale, fall * .9f, fall * 1.1f);
            Assert.InRange(sprite.color.a, depth == 0 ? .749f : .399f, depth == 0 ? .901f : .401f);
        }
        BarricadeCyberText solid = texts.Find(t => SpriteOf(t, "Text").sortingOrder == 0);
        // After the hit, the solid text swells to 1.8 and fades to alpha 0 by Run(.3f). It is
        // destroyed only after a further Run(1).
        Hit(solid.transform.Find("Text"));
        Run(.3f);
        Near(1.8f, Math.Abs(solid.transform.localScale.x));
        Near(0, SpriteOf(solid, "Text").color.a);
        Assert.True(solid);
        Run(1);
        Assert.False(solid);
    }

    /// <summary>
    /// Builds a round line prefab with Left and Right caps and a Bar whose y scale is 2, all wired
    /// into its fields. The StepLine and RoundLine tests both use it.
    /// </summary>
    static BarricadeRoundLine RoundLine()
    {
        BarricadeRoundLine line = Prefab<BarricadeRoundLine>();
        GameObject bar = P("Bar", line.gameObject);
        bar.transform.localScale = new Vector3(1, 2, 1);
        return With(line, "roundLeftGO", P("Left", line.gameObject), "roundRightGO", P("Right", line.gameObject), "barGO", bar);
    }

    [Fact]
    public void B15_StepLine_draws_one_step_after_another_and_goes_on_any_hit()
    {
        BarricadeRoundLine line = RoundLine();
        // The child collider goes on the line prefab's root, so each drawn step can take the hit
        // used below.
        Add<BarricadeChildCollider>(line.gameObject);
        BarricadeStepLine step = Spawn(Prefab<BarricadeStepLine>("roundLinePrefab", line.gameObject));
        // At first only step one shows. By Run(.32f) its bar scale is about 1. After .43 more it
        // is hidden, and step two shows at (1,0,0), turned 90 degrees; a hit on step two removes
        // the whole StepLine within a frame.
        Transform first = step.transform.GetChild(0), second = step.transform.GetChild(1);
        Assert.False(second.gameObject.activeSelf);
        Run(.32f);
        Near(1, first.GetComponent<BarricadeRoundLine>().barScaleX, .05f);
        Run(.43f);
        Assert.False(first.gameObject.activeSelf);
        Assert.True(second.gameObject.activeSelf);
        Near(new Vector3(1, 0, 0), second.localPosition);
        Angle(90, second.localEulerAngles.z);
        Hit(second);
        Frames(1);
        Assert.False(step);
    }

    [Fact]
    public void B16_RoundLine_barScaleX_sets_the_bar_length_and_the_right_cap()
    {
        BarricadeRoundLine line = Spawn(RoundLine());
        // With barScaleX at .5, the Bar's y scale (2 in the prefab) reads 1, and the Right cap
        // sits at x .5.
        line.barScaleX = .5f;
        Near(1, line.transform.Find("Bar").localScale.y);
        Near(.5f, line.transform.Find("Right").localPosition.x);
    }

    [Fact]
    public void B17_RollPin_hangs_on_a_kinematic_centre_and_spins_freely()
    {
        BarricadeRollPin prefab = Prefab<BarricadeRollPin>();
        BarricadeRollPin pin = Spawn(With(prefab, "centerGO", P("Center", prefab.gameObject)));
        // Center's body is kinematic and is the hinge's connected body. The pin itself has no
        // gravity and an angular drag of 1.
        Rigidbody2D centre = pin.transform.Find("Center").rigidbody2D;
        Assert.True(centre.isKinematic);
        Assert.Same(centre, pin.GetComponent<HingeJoint2D>().connectedBody);
        Assert.Equal((0f, 1f), (pin.rigidbody2D.gravityScale, pin.rigidbody2D.angularDrag));
    }
}
