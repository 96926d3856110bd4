using UnityEngine;

public static class MathUtil
{
    public static float degree2rad(float degree)
    {
        return degree * Mathf.Deg2Rad;
    }
}
