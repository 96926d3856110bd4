/*
 * Holds the main, accent and ball colours and drives the camera background colour, choosing
 * palettes by WorldManager world type. Setters store a colour and, unless told not to, raise the
 * matching change event. The background instead fades through an iTween value tween that writes
 * Camera.main.backgroundColor each frame. The GetRandom methods return colours for the current
 * world: random within fixed HSV bands for some worlds, fixed constants for others.
 */
using System;
using UnityEngine;

public class ColorManager : MonoBehaviour {

    /// <summary>
    /// Listeners receive the new colour wrapped in EventValue&lt;Color&gt;.
    /// </summary>
    public delegate void EventColorHandler ( object sender, EventValue<Color> evt );

    private static ColorManager _instance;

    /// <summary>
    /// HSVToRGB calls here pass a hue in the 0-360 range followed by two values in 0..1.
    /// </summary>
    public static readonly Color RED = HSVColor.HSVToRGB( 354, 0.74f, 0.66f );
    public static readonly Color NATURAL_COLOR = new Color( 178.0f / 255, 154.0f / 255, 116.0f / 255 );
    public static readonly Color NATURAL_ACCENT_COLOR = new Color( 97.0f / 255, 82.0f / 255, 64.0f / 255 );
    public static readonly Color NATURAL_BG_COLOR = new Color( 232.0f / 255, 207.0f / 255, 169.0f / 255 );
    public static readonly Color TECHNO_BG_COLOR = Color.black;
    public static readonly Color WHITE_COLOR = Color.white;
    public static readonly Color WHITE_ACCENT_COLOR = new Color( 160.0f / 255, 160.0f / 255, 160.0f / 255 );
    public static readonly Color WHITE_BG_COLOR = Color.white;
    public static readonly Color BLACK_COLOR = Color.black;
    public static readonly Color BLACK_ACCENT_COLOR = Color.black;
    public static readonly Color JAPAN_COLOR = Color.black;
    public static readonly Color JAPAN_ACCENT_COLOR = RED;
    public static readonly Color JAPAN_BG_COLOR = Color.white;
    /// <summary>
    /// Alpha is 0, making the CYBER accent fully transparent.
    /// </summary>
    public static readonly Color CYBER_ACCENT_COLOR = new Color(0, 0, 0, 0);
    public static readonly Color CYBER_BG_COLOR = Color.black;

    [SerializeField]
    private Color _color = new Color(0.75f, 0.15f, 0.175f);
    [SerializeField]
    private Color _accentColor = Color.black;
    private Color _ballColor = RED;

    /// <summary>
    /// These flags are static, so the fixed first NORMAL colours are given once per run, even if a
    /// new instance is later created.
    /// </summary>
    private static bool firstNormalColor = true;
    private static bool firstNormalAccentColor = true;

    public event EventColorHandler OnColorChange;
    public event EventColorHandler OnAccentColorChange;
    public event EventColorHandler OnBallColorChange;

    /// <summary>
    /// Creates a GameObject named ColorManager with this component when none exists, so any read of
    /// instance can create one.
    /// </summary>
    public static ColorManager instance {
        get {
            if ( _instance == null ) {
                _instance = new GameObject( "ColorManager" ).AddComponent<ColorManager>();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Checks for an instance without creating one, unlike instance.
    /// </summary>
    public static bool HasInstance() {
        return _instance != null;
    }

    public Color color {
        get {
            return _color;
        }
    }

    /// <summary>
    /// With dispatchFlag false the colour is stored silently; listeners see it only when they next
    /// read color.
    /// </summary>
    public void SetColor( Color color, bool dispatchFlag = true ) {
        _color = color;
        if ( dispatchFlag && OnColorChange != null ) OnColorChange( this, new EventValue<Color>( _color ) );
    }

    public Color accentColor {
        get {
            return _accentColor;
        }
    }

    public void SetAccentColor( Color color, bool dispatchFlag = true ) {
        _accentColor = color;
        if ( dispatchFlag && OnAccentColorChange != null ) OnAccentColorChange( this, new EventValue<Color>( _accentColor ) );
    }

    public Color ballColor {
        get {
            return _ballColor;
        }
    }

    public void SetBallColor( Color color, bool dispatchFlag = true ) {
        _ballColor = color;
        if ( dispatchFlag && OnBallColorChange != null ) OnBallColorChange( this, new EventValue<Color>( _ballColor ) );
    }

    /// <summary>
    /// Read from the camera, so during a fade this returns the in-between colour, not the target.
    /// </summary>
    public Color bgColor {
        get {
            return Camera.main.backgroundColor;
        }
    }

    /// <summary>
    /// Tweens from the current background to color over fadeTime seconds with ease-out-quad. iTween
    /// calls OnBGColorChangeUpdate by name on this object with each interpolated Color.
    /// </summary>
    public void SetBGColor( Color color, float fadeTime = 2.0f ) {
        iTween.ValueTo( gameObject, iTween.Hash(
            "easetype", iTween.EaseType.easeOutQuad,
            "from", Camera.main.backgroundColor,
            "to", color,
            "time", fadeTime,
            "onupdate", "OnBGColorChangeUpdate"
            )
        );
    }

    /// <summary>
    /// This method must keep its name and its single Color parameter, because SetBGColor refers to
    /// it by string.
    /// </summary>
    private void OnBGColorChangeUpdate ( Color color ) {
        Camera.main.backgroundColor = color;
    }

    /// <summary>
    /// Worlds not listed fall back to white. NORMAL gives hue 40 on the very first call and a
    /// random hue afterwards, always with saturation 0.5 and value 0.7.
    /// </summary>
    public Color GetRandomColor () {
        Color color = Color.white;
        switch ( WorldManager.instance.worldType ) {
            case WorldManager.WorldType.NORMAL:
                if (firstNormalColor) {
                    firstNormalColor = false;
                    color = HSVColor.HSVToRGB(40, 0.5f, 0.7f);
                } else {
                    color = HSVColor.HSVToRGB(UnityEngine.Random.Range(0f, 360f), 0.5f, 0.7f);
                }
                break;
            case WorldManager.WorldType.NATURAL:
                color = NATURAL_COLOR;
                break;
            case WorldManager.WorldType.TECHNO:
                // TECHNO uses a random hue at full saturation and full value.
                color = HSVColor.HSVToRGB(UnityEngine.Random.Range(0f, 360f), 1, 1);
                break;
            case WorldManager.WorldType.WHITE:
                color = WHITE_COLOR;
                break;
            case WorldManager.WorldType.BLACK:
                color = BLACK_COLOR;
                break;
            case WorldManager.WorldType.HUMAN:
                color = HSVColor.HSVToRGB(UnityEngine.Random.Range(0f, 360f), 1, 0.5f);
                break;
            case WorldManager.WorldType.JAPAN:
                color = JAPAN_COLOR;
                break;
            case WorldManager.WorldType.CYBER:
                // CYBER stays within hue 152-168, with slightly random saturation and value.
                color = HSVColor.HSVToRGB(UnityEngine.Random.Range(152f, 168f), UnityEngine.Random.Range(0.75f, 0.85f), UnityEngine.Random.Range(0.55f, 0.65f));
                break;
        }
        return color;
    }

    /// <summary>
    /// Mirrors GetRandomColor. NORMAL's first accent is hue 200 and later hues are random, at
    /// saturation 0.5 and value 0.3; HUMAN gives pale tints with saturation 0.2.
    /// </summary>
    public Color GetRandomAccentColor() {
        Color color = Color.white;
        switch (WorldManager.instance.worldType) {
            case WorldManager.WorldType.NORMAL:
                if (firstNormalAccentColor) {
                    firstNormalAccentColor = false;
                    color = HSVColor.HSVToRGB(200, 0.5f, 0.3f);
                } else {
                    color = HSVColor.HSVToRGB(UnityEngine.Random.Range(0f, 360f), 0.5f, 0.3f);
                }
                break;
            case WorldManager.WorldType.NATURAL:
                color = NATURAL_ACCENT_COLOR;
                break;
            case WorldManager.WorldType.TECHNO:
                color = HSVColor.HSVToRGB(UnityEngine.Random.Range(0f, 360f), 1, 0.8f);
                break;
            case WorldManager.WorldType.WHITE:
                color = WHITE_ACCENT_COLOR;
                break;
            case WorldManager.WorldType.BLACK:
                color = BLACK_ACCENT_COLOR;
                break;
            case WorldManager.WorldType.HUMAN:
                color = HSVColor.HSVToRGB(UnityEngine.Random.Range(0f, 360f), 0.2f, 0.95f);
                break;
            case WorldManager.WorldType.JAPAN:
                color = JAPAN_ACCENT_COLOR;
                break;
            case WorldManager.WorldType.CYBER:
                color = CYBER_ACCENT_COLOR;
                break;
        }
        return color;
    }

    /// <summary>
    /// Only HUMAN is random here: hue 18-30, saturation 0.3-0.4 and value 0.9-1.0. BLACK returns
    /// gray rather than a black constant.
    /// </summary>
    public Color GetRandomBGColor() {
        Color color = Color.white;
        switch (WorldManager.instance.worldType) {
            case WorldManager.WorldType.NORMAL:
                color = Color.white;
                break;
            case WorldManager.WorldType.NATURAL:
                color = NATURAL_BG_COLOR;
                break;
            case WorldManager.WorldType.TECHNO:
                color = TECHNO_BG_COLOR;
                break;
            case WorldManager.WorldType.WHITE:
                color = WHITE_BG_COLOR;
                break;
            case WorldManager.WorldType.BLACK:
                color = Color.gray;
                break;
            case WorldManager.WorldType.HUMAN:
                color = HSVColor.HSVToRGB(UnityEngine.Random.Range(18f, 30f), UnityEngine.Random.Range(0.3f, 0.4f), UnityEngine.Random.Range(0.9f, 1.0f));
                break;
            case WorldManager.WorldType.JAPAN:
                color = JAPAN_BG_COLOR;
                break;
            case WorldManager.WorldType.CYBER:
                color = CYBER_BG_COLOR;
                break;
        }
        return color;
    }

}
