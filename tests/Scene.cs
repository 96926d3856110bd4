using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts as a fresh run of the game: a new scene holding the main camera (FollowCamera and
/// its black overlay) and the World with its Ball, built as prefabs and made live as loading the scene
/// does. The ball has no gravity, so the velocities the tests read are the game's own.
/// </summary>
public abstract class Scene : IDisposable
{
    protected readonly GameObject world, ball;
    protected readonly Rigidbody2D body;
    protected readonly List<BarricadeBase> created = new List<BarricadeBase>();

    protected Scene()
    {
        Host.ClearScene();
        Physics2D.gravity = new Vector2(0, -9.81f);
        typeof(BarricadeBase).GetField("lastHitName", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        typeof(ColorManager).GetField("firstNormalColor", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, true);
        typeof(ColorManager).GetField("firstNormalAccentColor", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, true);

        GameObject worldPrefab = P("World");
        Add<WorldManager>(worldPrefab);
        GameObject ballPrefab = P("Ball", worldPrefab);
        Add<BoxCollider2D>(ballPrefab);
        Add<Rigidbody2D>(ballPrefab).gravityScale = 0;
        P("Shadow", ballPrefab);
        Add<Ball>(ballPrefab, "colorGO", Sprite("Color", ballPrefab).gameObject, "glowRenderer", Sprite("Glow", ballPrefab));
        world = (GameObject)Object.Instantiate(worldPrefab);
        world.name = "World";
        ball = world.transform.Find("Ball").gameObject;
        body = ball.rigidbody2D;

        GameObject camera = P("Main Camera");
        camera.transform.localPosition = new Vector3(0, 0, -10);
        Add<Camera>(camera);
        GameObject black = P("Black", camera);
        Add<Renderer>(black);
        Object.Instantiate(Add<FollowCamera>(camera, "followItemGO", ball, "blackGO", black));
    }

    public void Dispose()
    {
        Assert.Empty(Host.errors);
    }

    protected static GameObject P(string name, GameObject parent = null)
    {
        return Host.Prefab(name, parent);
    }

    protected static T With<T>(T target, params object[] fields) where T : Object
    {
        for (int i = 0; i < fields.Length; i += 2) Host.Set(target, (string)fields[i], fields[i + 1]);
        return target;
    }

    protected static T Add<T>(GameObject go, params object[] fields) where T : Component
    {
        return With(go.AddComponent<T>(), fields);
    }

    protected static SpriteRenderer Sprite(string name, GameObject parent)
    {
        return Add<SpriteRenderer>(P(name, parent));
    }

    protected static SpriteRenderer SpriteOf(Component owner, string child)
    {
        return owner.transform.Find(child).GetComponent<SpriteRenderer>();
    }

    /// <summary>
    /// A barricade prefab: a collider and the script with the given fields.
    /// </summary>
    protected static T Prefab<T>(params object[] fields) where T : BarricadeBase
    {
        GameObject go = P(typeof(T).Name);
        Add<BoxCollider2D>(go);
        return Add<T>(go, fields);
    }

    /// <summary>
    /// A shot or bullet: a plain barricade with a weightless body.
    /// </summary>
    protected static GameObject Shot()
    {
        GameObject shot = Prefab<BarricadePin>().gameObject;
        Add<Rigidbody2D>(shot).gravityScale = 0;
        return shot;
    }

    /// <summary>
    /// A live copy under World; what a barricade makes and hands on is collected in created.
    /// </summary>
    protected T Spawn<T>(T prefab, float x = 0, float y = 0) where T : Component
    {
        var copy = (T)Object.Instantiate(prefab);
        copy.transform.parent = world.transform;
        copy.transform.localPosition = new Vector3(x, y, 0);
        if (copy is BarricadeBase barricade) barricade.OnCreateBarricade += (sender, e) => created.Add(e.value);
        return copy;
    }

    protected static BarricadeCreator.BarricadeInfo Entry(BarricadeBase prefab)
    {
        return new BarricadeCreator.BarricadeInfo { barricade = prefab };
    }

    protected static void Creator(params BarricadeCreator.BarricadeInfo[] entries)
    {
        Object.Instantiate(Add<BarricadeNormalCreator>(P("Creator"), "barricadeInfos", new List<BarricadeCreator.BarricadeInfo>(entries)));
    }

    protected void Hit(Component target)
    {
        Host.Collide(ball, target.gameObject, target.transform.position);
    }

    protected static void Run(float seconds)
    {
        Host.Run(seconds);
    }

    protected static void Frames(int count)
    {
        for (; count > 0; count--) Host.Frame();
    }

    protected static void Near(float expected, float actual, float tolerance = 1e-3f)
    {
        Assert.InRange(actual, expected - tolerance, expected + tolerance);
    }

    protected static void Near(Vector3 expected, Vector3 actual, float tolerance = 1e-3f)
    {
        Assert.True((expected - actual).magnitude <= tolerance, expected + " != " + actual);
    }

    protected static void Angle(float expected, float actual)
    {
        Near(0, ((actual - expected) % 360 + 540) % 360 - 180, .01f);
    }

    protected static void Same(Color expected, Color actual)
    {
        Assert.True(expected == actual, expected + " != " + actual);
    }
}
