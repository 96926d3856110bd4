// The start. Unity would load the game's scene; here the engine stand-in's host does that part and
// no more: it builds one world's scene from the game's own classes, with a handful of barricade
// prefabs made in code (art is blank), runs the player loop for some game seconds and, in place of the
// physics engine's contact detection, delivers a contact while the ball is near a barricade.
//   dotnet run --project example -- [WORLD] [SECONDS]    (NORMAL and 10 when not given)
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

static class Program
{
    /// <summary>
    /// How close the ball's edge must come to a collider's centre to touch it.
    /// </summary>
    const float Reach = 0.6f;

    static readonly Func<GameObject, BarricadeCreator>[] creators =
    {
        go => go.AddComponent<BarricadeNormalCreator>(),
        go => go.AddComponent<BarricadeNaturalCreator>(),
        go => go.AddComponent<BarricadeTechnoCreator>(),
        go => go.AddComponent<BarricadeWhiteCreator>(),
        go => go.AddComponent<BarricadeBlackCreator>(),
        go => go.AddComponent<BarricadeHumanCreator>(),
        go => go.AddComponent<BarricadeJapanCreator>(),
        go => go.AddComponent<BarricadeCyberCreator>()
    };

    static int Main(string[] args)
    {
        string[] worlds = Enum.GetNames(typeof(WorldManager.WorldType));
        string world = args.Length > 0 ? args[0] : "NORMAL";
        if (!worlds.Contains(world))
        {
            Console.Error.WriteLine("Unknown world '" + world + "'. Valid worlds: " + string.Join(", ", worlds));
            return 2;
        }
        float seconds = args.Length > 1 ? float.Parse(args[1], CultureInfo.InvariantCulture) : 10;

        Ball ball = BuildScene((WorldManager.WorldType)Enum.Parse(typeof(WorldManager.WorldType), world));
        var touching = new HashSet<Collider2D>();
        var census = new Census();
        for (int report = 1; Time.time < seconds - 1e-4f;)
        {
            Host.Frame();
            Touch(ball, touching);
            census.Count(ball);
            if (Time.time >= report - 1e-4f)
            {
                Report(ball, census);
                report++;
            }
        }
        if (Host.errors.Count == 0) return 0;
        Console.Error.WriteLine(Host.errors.Count + " script errors");
        return 1;
    }

    static Ball BuildScene(WorldManager.WorldType worldType)
    {
        GameObject worldPrefab = Host.Prefab("World");
        Host.Set(worldPrefab.AddComponent<WorldManager>(), "worldType", worldType);
        GameObject ballPrefab = Host.Prefab("Ball", worldPrefab);
        ballPrefab.AddComponent<Rigidbody2D>();
        ballPrefab.AddComponent<BoxCollider2D>();
        Ball ballScript = ballPrefab.AddComponent<Ball>();
        Host.Set(ballScript, "colorGO", Sprite("Color", ballPrefab).gameObject);
        Host.Set(ballScript, "shadowGO", Sprite("Shadow", ballPrefab).gameObject);
        Host.Set(ballScript, "glowRenderer", Sprite("Glow", ballPrefab));
        var worldGO = (GameObject)UnityEngine.Object.Instantiate(worldPrefab);
        worldGO.name = "World";
        GameObject ball = worldGO.transform.Find("Ball").gameObject;

        GameObject cameraPrefab = Host.Prefab("Main Camera");
        cameraPrefab.transform.localPosition = new Vector3(0, 0, -10);
        cameraPrefab.AddComponent<Camera>();
        FollowCamera followCamera = cameraPrefab.AddComponent<FollowCamera>();
        Host.Set(followCamera, "followItemGO", ball);
        GameObject black = Host.Prefab("Black", cameraPrefab);
        black.AddComponent<Renderer>();
        Host.Set(followCamera, "blackGO", black);
        cameraPrefab.AddComponent<Initializer>();
        var cameraGO = (GameObject)UnityEngine.Object.Instantiate(cameraPrefab);

        GameObject bgPrefab = Host.Prefab("BG");
        bgPrefab.AddComponent<Renderer>().material.mainTexture = new Texture2D(512, 512);
        Host.Set(bgPrefab.AddComponent<BG>(), "followCamera", cameraGO.GetComponent<FollowCamera>());
        UnityEngine.Object.Instantiate(bgPrefab);

        var clip = new AudioClip();
        BarricadeBase bumper = Barricade<BarricadeBumper>("Bumper", clip);
        Host.Set(bumper, "blinkSprite", Sprite("Blink", bumper.gameObject));
        BarricadeBase colorChange = Barricade<ColorChange>("ColorChange", clip);
        colorChange.collider2D.isTrigger = true;
        Host.Set(colorChange, "changeClip", clip);
        var infos = new List<BarricadeCreator.BarricadeInfo>();
        foreach (BarricadeBase prefab in new[] { Barricade<BarricadePin>("Barricade", clip), bumper,
            Barricade<BallBig>("BallBig", clip), Barricade<BallSmall>("BallSmall", clip), colorChange })
        {
            infos.Add(new BarricadeCreator.BarricadeInfo { barricade = prefab });
        }
        GameObject creatorPrefab = Host.Prefab("BarricadeCreator");
        Host.Set(creators[(int)worldType](creatorPrefab), "barricadeInfos", infos);
        UnityEngine.Object.Instantiate(creatorPrefab);
        return ball.GetComponent<Ball>();
    }

    static BarricadeBase Barricade<T>(string name, AudioClip clip) where T : BarricadeBase
    {
        GameObject prefab = Host.Prefab(name);
        prefab.AddComponent<BoxCollider2D>();
        T barricade = prefab.AddComponent<T>();
        Host.Set(barricade, "hitClip", clip);
        Host.Set(barricade, "colorGOs", new[] { Sprite("Color", prefab).gameObject });
        Host.Set(barricade, "accentGOs", new[] { Sprite("Accent", prefab).gameObject });
        return barricade;
    }

    static SpriteRenderer Sprite(string name, GameObject parent)
    {
        return Host.Prefab(name, parent).AddComponent<SpriteRenderer>();
    }

    /// <summary>
    /// Enter when the ball comes near a collider, stay while it is, exit when it leaves.
    /// </summary>
    static void Touch(Ball ball, HashSet<Collider2D> touching)
    {
        Vector3 position = ball.transform.position;
        float radius = ball.transform.localScale.x / 2;
        touching.RemoveWhere(collider => !collider);
        foreach (BarricadeBase barricade in BarricadeCreator.GetBarricades().ToArray())
        {
            foreach (Collider2D collider in barricade.GetComponentsInChildren<Collider2D>())
            {
                Vector3 gap = collider.transform.position - position;
                Contact phase;
                if (collider.enabled && gap.magnitude < radius + Reach) phase = touching.Add(collider) ? Contact.Enter : Contact.Stay;
                else if (touching.Remove(collider)) phase = Contact.Exit;
                else continue;
                if (phase == Contact.Enter) Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "  {0:F2}s the ball touches {1}", Time.time, barricade.GetType().Name));
                if (collider.isTrigger) Host.Trigger(ball.gameObject, collider.gameObject, phase);
                else Host.Collide(ball.gameObject, collider.gameObject, position + gap.normalized * radius, phase);
            }
        }
    }

    static void Report(Ball ball, Census census)
    {
        List<BarricadeBase> live = BarricadeCreator.GetBarricades();
        string kinds = string.Join(", ", live.GroupBy(b => b.GetType().Name).OrderBy(g => g.Key).Select(g => g.Key + " " + g.Count()));
        Console.WriteLine(string.Format(CultureInfo.InvariantCulture,
            "{0:F0}s ball at {1} scale {2:F2} velocity {3} | {4} barricades live ({5}); so far {6} spawned, {7} of them ahead of the ball, {8} culled behind it | colour {9} accent {10} background {11}",
            Time.time, ball.transform.position, ball.transform.localScale.x, ball.rigidbody2D.velocity, live.Count, kinds,
            census.spawned, census.spawnedAhead, census.culledBehind, ColorManager.instance.color, ColorManager.instance.accentColor, ColorManager.instance.bgColor));
    }

    /// <summary>
    /// Counts the creator's barricades as they come, ahead of the ball or not, and as they go far
    /// behind it.
    /// </summary>
    sealed class Census
    {
        readonly Dictionary<BarricadeBase, Vector3> lastSeen = new Dictionary<BarricadeBase, Vector3>();
        public int spawned, spawnedAhead, culledBehind;

        public void Count(Ball ball)
        {
            Vector3 position = ball.transform.position;
            Vector2 velocity = ball.rigidbody2D.velocity;
            foreach (BarricadeBase barricade in BarricadeCreator.GetBarricades())
            {
                Vector3 gap = barricade.transform.position - position;
                if (!lastSeen.ContainsKey(barricade))
                {
                    spawned++;
                    if (gap.x * velocity.x + gap.y * velocity.y > 0) spawnedAhead++;
                }
                lastSeen[barricade] = barricade.transform.position;
            }
            foreach (KeyValuePair<BarricadeBase, Vector3> gone in lastSeen.Where(pair => !pair.Key).ToList())
            {
                Vector3 gap = gone.Value - position;
                if (gap.x * velocity.x + gap.y * velocity.y < 0 && gap.magnitude > 10) culledBehind++;
                lastSeen.Remove(gone.Key);
            }
        }
    }
}
