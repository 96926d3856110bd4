using UnityEngine;

public static class HSVColor
{
    /// <summary>
    /// Hue in degrees from 0 to 360, saturation and value from 0 to 1, to an opaque colour.
    /// </summary>
    public static Color HSVToRGB(float h, float s, float v)
    {
        float sector = (h % 360 + 360) % 360 / 60;
        int i = (int)sector;
        float f = sector - i;
        float p = v * (1 - s);
        float q = v * (1 - s * f);
        float t = v * (1 - s * (1 - f));
        switch (i)
        {
            case 0: return new Color(v, t, p);
            case 1: return new Color(q, v, p);
            case 2: return new Color(p, v, t);
            case 3: return new Color(p, q, v);
            case 4: return new Color(t, p, v);
            default: return new Color(v, p, q);
        }
    }
}
