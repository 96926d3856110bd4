// Replacement for the iTween tweening plug-in, which no registry serves. Written from how the
// project's scripts call it, not from iTween's own source, and only with the calls they make: each
// tween is an iTween component on the animated object, advanced each frame and removed when it ends.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        linear,
        easeInQuad,
        easeOutQuad,
        easeInOutQuad,
        easeInOutQuart,
        easeOutQuint,
        easeInOutQuint,
        easeOutExpo,
        easeOutElastic,
        easeOutBack,
        easeInBack,
        easeOutBounce
    }

    public enum LoopType
    {
        none,
        loop,
        pingPong
    }

    enum Kind
    {
        Value,
        Move,
        Scale,
        RotateBy,
        RotateAdd,
        Color,
        Fade,
        ShakePosition,
        ShakeRotation
    }

    Hashtable args;
    Kind kind;
    float time;
    float delay;
    float elapsed;
    EaseType easeType;
    LoopType loopType;
    bool running;
    bool reverse;
    Vector3 from;
    Vector3 to;
    Color fromColor;
    Color toColor;
    Renderer[] renderers;
    Color[] fromColors;
    Color[] toColors;

    /// <summary>
    /// Key / value pairs; keys are case-insensitive.
    /// </summary>
    public static Hashtable Hash(params object[] args)
    {
        var table = new Hashtable(StringComparer.OrdinalIgnoreCase);
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            table[args[i]] = args[i + 1];
        }
        return table;
    }

    public static void ValueTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Value); }
    public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Move); }
    public static void ScaleTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Scale); }
    public static void RotateBy(GameObject target, Hashtable args) { Launch(target, args, Kind.RotateBy); }
    public static void RotateAdd(GameObject target, Hashtable args) { Launch(target, args, Kind.RotateAdd); }
    public static void ColorTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Color); }
    public static void FadeTo(GameObject target, Hashtable args) { Launch(target, args, Kind.Fade); }
    public static void ShakePosition(GameObject target, Hashtable args) { Launch(target, args, Kind.ShakePosition); }
    public static void ShakeRotation(GameObject target, Hashtable args) { Launch(target, args, Kind.ShakeRotation); }

    /// <summary>
    /// Ends every tween on target at once.
    /// </summary>
    public static void Stop(GameObject target)
    {
        foreach (iTween tween in target.GetComponents<iTween>())
        {
            tween.args = null;
            Destroy(tween);
        }
    }

    static void Launch(GameObject target, Hashtable args, Kind kind)
    {
        iTween tween = target.AddComponent<iTween>();
        tween.args = args;
        tween.kind = kind;
        tween.time = tween.Float("time", 1);
        tween.delay = tween.Float("delay", 0);
        tween.easeType = args["easetype"] is EaseType ease ? ease : EaseType.easeOutExpo;
        tween.loopType = args["looptype"] is LoopType loop ? loop : LoopType.none;
    }

    void Update()
    {
        if (args == null) return;
        elapsed += Time.deltaTime;
        if (elapsed < delay) return;
        if (!running)
        {
            running = true;
            Callback("onstart", null);
            Begin();
        }
        float percentage = time > 0 ? Math.Min((elapsed - delay) / time, 1) : 1;
        Apply(percentage);
        if (percentage < 1 || args == null) return;
        if (loopType == LoopType.none)
        {
            Callback("oncomplete", null);
            args = null;
            Destroy(this);
            return;
        }
        elapsed = delay + Math.Max(elapsed - delay - time, 0);
        if (loopType == LoopType.pingPong) reverse = !reverse;
        Callback("onstart", null);
    }

    /// <summary>
    /// Reads the start values, once the delay is over and right after onstart.
    /// </summary>
    void Begin()
    {
        switch (kind)
        {
            case Kind.Value:
                // Only Color and numeric from/to values work. A Vector3, Vector2 or Rect, which
                // iTween's ValueTo also takes, makes Convert.ToSingle throw InvalidCastException.
                fromColor = AsColor(args["from"]);
                toColor = AsColor(args["to"]);
                break;
            case Kind.Move:
                from = isLocal ? transform.localPosition : transform.position;
                // Only the x, y and z keys set the goal. A "position" key, which iTween's MoveTo
                // accepts, is ignored, and so is "speed", so the tween always runs for time.
                to = Axes(from);
                break;
            case Kind.Scale:
                from = transform.localScale;
                to = args["scale"] is Vector3 scale ? scale : Axes(from);
                break;
            case Kind.RotateBy:
            case Kind.RotateAdd:
                from = new Vector3(0, 0, transform.localEulerAngles.z);
                // Only z turns; the x and y amounts, which iTween applies too, are ignored.
                to = from + new Vector3(0, 0, Float("z", 0) * (kind == Kind.RotateBy ? 360 : 1));
                break;
            case Kind.Color:
            case Kind.Fade:
                renderers = GetComponentsInChildren<Renderer>();
                fromColors = new Color[renderers.Length];
                toColors = new Color[renderers.Length];
                for (int i = 0; i < renderers.Length; i++)
                {
                    fromColors[i] = renderers[i] is SpriteRenderer sprite ? sprite.color : renderers[i].material.color;
                    toColors[i] = kind == Kind.Color ? (Color)args["color"] : new Color(fromColors[i].r, fromColors[i].g, fromColors[i].b, Float("alpha", 0));
                }
                break;
            case Kind.ShakePosition:
                from = transform.localPosition;
                to = Axes(Vector3.zero);
                break;
            case Kind.ShakeRotation:
                from = new Vector3(0, 0, transform.localEulerAngles.z);
                // Only a z amount shakes; x and y amounts are ignored.
                to = new Vector3(0, 0, Float("z", 0));
                break;
        }
    }

    void Apply(float percentage)
    {
        float t = Ease(easeType, reverse ? 1 - percentage : percentage);
        float fade = 1 - percentage;
        switch (kind)
        {
            case Kind.Value:
                Color value = Lerp(fromColor, toColor, t);
                Callback("onupdate", args["from"] is Color ? value : (object)value.r);
                return;
            case Kind.Move:
                if (isLocal) transform.localPosition = Lerp(from, to, t);
                else transform.position = Lerp(from, to, t);
                break;
            case Kind.Scale:
                transform.localScale = Lerp(from, to, t);
                break;
            case Kind.RotateBy:
            case Kind.RotateAdd:
                transform.localEulerAngles = Lerp(from, to, t);
                break;
            case Kind.Color:
            case Kind.Fade:
                for (int i = 0; i < renderers.Length; i++)
                {
                    Color color = Lerp(fromColors[i], toColors[i], t);
                    if (renderers[i] is SpriteRenderer sprite) sprite.color = color;
                    else renderers[i].material.color = color;
                }
                break;
            case Kind.ShakePosition:
                transform.localPosition = from + Vector3.Scale(to, Shake()) * fade;
                break;
            case Kind.ShakeRotation:
                transform.localEulerAngles = from + Vector3.Scale(to, Shake()) * fade;
                break;
        }
        Callback("onupdate", null);
    }

    /// <summary>
    /// Calls key's method by name on its target (this object when none is given), with key's params
    /// when given, else with value.
    /// </summary>
    void Callback(string key, object value)
    {
        if (args == null || !(args[key] is string method)) return;
        GameObject target = args[key + "target"] as GameObject ?? gameObject;
        if (!target) return;
        target.SendMessage(method, args.ContainsKey(key + "params") ? args[key + "params"] : value);
    }

    bool isLocal
    {
        get { return args["islocal"] is bool local && local; }
    }

    float Float(string key, float otherwise)
    {
        return args.ContainsKey(key) ? Convert.ToSingle(args[key]) : otherwise;
    }

    /// <summary>
    /// The axes that the call names; the others keep their value.
    /// </summary>
    Vector3 Axes(Vector3 current)
    {
        return new Vector3(Float("x", current.x), Float("y", current.y), Float("z", current.z));
    }

    static Vector3 Shake()
    {
        return new Vector3(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f));
    }

    static Color AsColor(object value)
    {
        return value is Color color ? color : new Color(Convert.ToSingle(value), 0, 0, 0);
    }

    static float Lerp(float a, float b, float t)
    {
        return a + (b - a) * t;
    }

    static Vector3 Lerp(Vector3 a, Vector3 b, float t)
    {
        return new Vector3(Lerp(a.x, b.x, t), Lerp(a.y, b.y, t), Lerp(a.z, b.z, t));
    }

    static Color Lerp(Color a, Color b, float t)
    {
        return new Color(Lerp(a.r, b.r, t), Lerp(a.g, b.g, t), Lerp(a.b, b.b, t), Lerp(a.a, b.a, t));
    }

    static float Ease(EaseType type, float t)
    {
        float u = 1 - t;
        switch (type)
        {
            case EaseType.easeInQuad: return t * t;
            case EaseType.easeOutQuad: return 1 - u * u;
            case EaseType.easeInOutQuad: return t < 0.5f ? 2 * t * t : 1 - 2 * u * u;
            case EaseType.easeInOutQuart: return t < 0.5f ? 8 * t * t * t * t : 1 - 8 * u * u * u * u;
            case EaseType.easeOutQuint: return 1 - u * u * u * u * u;
            case EaseType.easeInOutQuint: return t < 0.5f ? 16 * t * t * t * t * t : 1 - 16 * u * u * u * u * u;
            case EaseType.easeOutExpo: return t >= 1 ? 1 : 1 - Mathf.Pow(2, -10 * t);
            case EaseType.easeOutElastic:
                return t <= 0 || t >= 1 ? t : Mathf.Pow(2, -10 * t) * Mathf.Sin((t * 10 - 0.75f) * 2 * Mathf.PI / 3) + 1;
            case EaseType.easeOutBack: return 1 + 2.70158f * -u * u * u + 1.70158f * u * u;
            case EaseType.easeInBack: return 2.70158f * t * t * t - 1.70158f * t * t;
            case EaseType.easeOutBounce:
                if (t < 1 / 2.75f) return 7.5625f * t * t;
                if (t < 2 / 2.75f) return 7.5625f * (t -= 1.5f / 2.75f) * t + 0.75f;
                if (t < 2.5f / 2.75f) return 7.5625f * (t -= 2.25f / 2.75f) * t + 0.9375f;
                return 7.5625f * (t -= 2.625f / 2.75f) * t + 0.984375f;
            default: return t;
        }
    }
}
