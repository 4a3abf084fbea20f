/*
 * Extension that rotates a Vector2 by a given number of degrees, using the 2D rotation matrix.
 */
using UnityEngine;
public static class Vector2Ext
{
    // 对Vector2传进输入角度，返回逆时针旋转角度后的向量
    public static Vector2 Rotate(this Vector2 v, float degree)
    {
        float degree_rad = degree * Mathf.Deg2Rad;
        float cos_value = Mathf.Cos(degree_rad);
        float sin_value = Mathf.Sin(degree_rad);
        // Example: (1, 0) rotated by 90 gives cos 0 and sin 1, so (0, 1).
        return new Vector2(v.x * cos_value - v.y * sin_value, v.x * sin_value + v.y * cos_value);
    }
}
