// Stand-in for UnityEngine's other math value types: Color, Rect, Bounds, Matrix4x4, Keyframe, AnimationCurve, Random, Ray, RaycastHit, ContactPoint, Space, and the 3D Collision (only named by AOTDummy).
using System;

namespace UnityEngine;

/// <summary>
/// Space is empty here, while Unity's Space has World and Self.
/// </summary>
public enum Space
{
}

public struct Color
{
    public float r, g, b, a;
    public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    public Color(float r, float g, float b) : this(r, g, b, 1) { }
    public static Color black => new(0, 0, 0, 1);
    public static Color white => new(1, 1, 1, 1);
    public static Color blue => new(0, 0, 1, 1);
    public static Color yellow => new(1, 0.92156863f, 0.015686275f, 1);
    public static Color magenta => new(1, 0, 1, 1);
    public static Color cyan => new(0, 1, 1, 1);
    public static bool operator ==(Color a, Color b) => new Vector4(a.r, a.g, a.b, a.a) == new Vector4(b.r, b.g, b.b, b.a);
    public static bool operator !=(Color a, Color b) => !(a == b);
}

public struct Rect
{
    public float x, y;
    public float width;
    public float height;
    public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
}

/// <summary>
/// Bounds, Ray, RaycastHit, ContactPoint and Collision are empty in this stub, while Unity's
/// versions carry their data and methods.
/// </summary>
public struct Bounds
{
}

public struct Matrix4x4
{
    public float m00, m01, m02, m03, m10, m11, m12, m13, m20, m21, m22, m23, m30, m31, m32, m33;
    float[] A() => new[] { m00, m01, m02, m03, m10, m11, m12, m13, m20, m21, m22, m23, m30, m31, m32, m33 };
    static Matrix4x4 M(float[] a) => new() { m00 = a[0], m01 = a[1], m02 = a[2], m03 = a[3], m10 = a[4], m11 = a[5], m12 = a[6], m13 = a[7],
        m20 = a[8], m21 = a[9], m22 = a[10], m23 = a[11], m30 = a[12], m31 = a[13], m32 = a[14], m33 = a[15] };
    public static Matrix4x4 TRS(Vector3 pos, Quaternion q, Vector3 s)
    {
        float x = q.x, y = q.y, z = q.z, w = q.w;
        return new()
        {
            m00 = (1 - 2 * (y * y + z * z)) * s.x, m01 = 2 * (x * y - w * z) * s.y, m02 = 2 * (x * z + w * y) * s.z, m03 = pos.x,
            m10 = 2 * (x * y + w * z) * s.x, m11 = (1 - 2 * (x * x + z * z)) * s.y, m12 = 2 * (y * z - w * x) * s.z, m13 = pos.y,
            m20 = 2 * (x * z - w * y) * s.x, m21 = 2 * (y * z + w * x) * s.y, m22 = (1 - 2 * (x * x + y * y)) * s.z, m23 = pos.z,
            m33 = 1
        };
    }
    public static Matrix4x4 operator *(Matrix4x4 a, Matrix4x4 b)
    {
        float[] x = a.A(), y = b.A(), m = new float[16];
        for (int i = 0; i < 16; i++)
            m[i] = x[i & 12] * y[i & 3] + x[(i & 12) + 1] * y[(i & 3) + 4] + x[(i & 12) + 2] * y[(i & 3) + 8] + x[(i & 12) + 3] * y[(i & 3) + 12];
        return M(m);
    }
}

public struct Keyframe
{
    public Keyframe(float time, float value) : this(time, value, 0, 0) { }
    public Keyframe(float time, float value, float inTangent, float outTangent)
    {
        this.time = time; this.value = value; this.inTangent = inTangent; this.outTangent = outTangent;
    }
    public float time { get; set; }
    public float value { get; set; }
    public float inTangent { get; set; }
    public float outTangent { get; set; }
}

[Serializable]
public class AnimationCurve
{
    Keyframe[] m_Keys;
    AnimationCurve() { }
    public AnimationCurve(params Keyframe[] keys) { this.keys = keys; }
    public Keyframe[] keys
    {
        get => m_Keys == null ? new Keyframe[0] : (Keyframe[])m_Keys.Clone();
        set
        {
            m_Keys = value == null ? new Keyframe[0] : (Keyframe[])value.Clone();
            Array.Sort(m_Keys, (p, q) => p.time.CompareTo(q.time));
        }
    }
    public float Evaluate(float time)
    {
        Keyframe[] k = m_Keys;
        if (k == null || k.Length == 0)
            return 0;
        if (time <= k[0].time)
            return k[0].value;
        if (time >= k[k.Length - 1].time)
            return k[k.Length - 1].value;
        int i = 1;
        while (k[i].time < time)
            i++;
        Keyframe a = k[i - 1], b = k[i];
        float dt = b.time - a.time;
        if (dt <= 0)
            return b.value;
        float s = (time - a.time) / dt, s2 = s * s, s3 = s2 * s;
        return (2 * s3 - 3 * s2 + 1) * a.value + (s3 - 2 * s2 + s) * dt * a.outTangent
            + (-2f * s3 + 3 * s2) * b.value + (s3 - s2) * dt * b.inTangent;
    }
    public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd) =>
        new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));
}

public static class Random
{
    /// <summary>
    /// The seed is fixed, so every run gives the same sequence, unlike Unity, which seeds
    /// differently on each start. NextDouble never reaches 1, so maxInclusive is never returned
    /// here.
    /// </summary>
    static System.Random rng = new System.Random(12345);
    public static float Range(float minInclusive, float maxInclusive) => minInclusive + (maxInclusive - minInclusive) * (float)rng.NextDouble();
}

public struct Ray
{
}

public struct RaycastHit
{
}

public struct ContactPoint
{
}

public class Collision
{
}
