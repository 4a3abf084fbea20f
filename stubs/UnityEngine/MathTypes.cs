// Stand-in for UnityEngine's other math value types: Color, Rect, Bounds, Matrix4x4, Keyframe, AnimationCurve, Random, Ray, RaycastHit, ContactPoint, Space, and the 3D Collision (only named by AOTDummy).
using System;

namespace UnityEngine;

public enum Space
{
    World = 0,
    Self = 1
}

public struct Color
{
    public float r, g, b, a;
    public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
    public Color(float r, float g, float b) : this(r, g, b, 1) { }
    public static Color black => new(0, 0, 0, 1);
    public static Color white => new(1, 1, 1, 1);
    public static Color clear => new(0, 0, 0, 0);
    public static Color red => new(1, 0, 0, 1);
    public static Color green => new(0, 1, 0, 1);
    public static Color blue => new(0, 0, 1, 1);
    public static Color yellow => new(1, 0.92156863f, 0.015686275f, 1);
    public static Color magenta => new(1, 0, 1, 1);
    public static Color cyan => new(0, 1, 1, 1);
    public static Color gray => new(0.5f, 0.5f, 0.5f, 1);
    public static Color Lerp(Color a, Color b, float t) => LerpUnclamped(a, b, Mathf.Clamp01(t));
    public static Color LerpUnclamped(Color a, Color b, float t) => new(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
    public static Color operator +(Color a, Color b) => new(a.r + b.r, a.g + b.g, a.b + b.b, a.a + b.a);
    public static Color operator -(Color a, Color b) => new(a.r - b.r, a.g - b.g, a.b - b.b, a.a - b.a);
    public static Color operator *(Color a, float d) => new(a.r * d, a.g * d, a.b * d, a.a * d);
    public static bool operator ==(Color a, Color b) => new Vector4(a.r, a.g, a.b, a.a) == new Vector4(b.r, b.g, b.b, b.a);
    public static bool operator !=(Color a, Color b) => !(a == b);
}

public struct Rect
{
    public float x, y;
    public float width;
    public float height;
    public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    public float xMin => x;
    public float yMin => y;
    public float xMax => x + width;
    public float yMax => y + height;
    public bool Contains(Vector2 point) => point.x >= xMin && point.x < xMax && point.y >= yMin && point.y < yMax;
}

public struct Bounds
{
    public Vector3 center;
    public Vector3 extents;
    public Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size * 0.5f; }
    public Vector3 size { get => extents * 2; set => extents = value * 0.5f; }
    public Vector3 min => center - extents;
    public Vector3 max => center + extents;
    public bool Contains(Vector3 p)
    {
        Vector3 lo = min, hi = max;
        return p.x >= lo.x && p.x <= hi.x && p.y >= lo.y && p.y <= hi.y && p.z >= lo.z && p.z <= hi.z;
    }
    public bool Intersects(Bounds o)
    {
        Vector3 lo = min, hi = max, olo = o.min, ohi = o.max;
        return lo.x <= ohi.x && hi.x >= olo.x && lo.y <= ohi.y && hi.y >= olo.y && lo.z <= ohi.z && hi.z >= olo.z;
    }
}

public struct Matrix4x4
{
    public float m00, m01, m02, m03, m10, m11, m12, m13, m20, m21, m22, m23, m30, m31, m32, m33;
    float[] A() => new[] { m00, m01, m02, m03, m10, m11, m12, m13, m20, m21, m22, m23, m30, m31, m32, m33 };
    static Matrix4x4 M(float[] a) => new() { m00 = a[0], m01 = a[1], m02 = a[2], m03 = a[3], m10 = a[4], m11 = a[5], m12 = a[6], m13 = a[7],
        m20 = a[8], m21 = a[9], m22 = a[10], m23 = a[11], m30 = a[12], m31 = a[13], m32 = a[14], m33 = a[15] };
    public static Matrix4x4 identity => new() { m00 = 1, m11 = 1, m22 = 1, m33 = 1 };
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
    public Vector3 MultiplyPoint(Vector3 p)
    {
        Vector3 v = MultiplyPoint3x4(p);
        float w = m30 * p.x + m31 * p.y + m32 * p.z + m33;
        return w != 0 ? v / w : v;
    }
    public Vector3 MultiplyPoint3x4(Vector3 p) => MultiplyVector(p) + new Vector3(m03, m13, m23);
    public Vector3 MultiplyVector(Vector3 v) => new(
        m00 * v.x + m01 * v.y + m02 * v.z, m10 * v.x + m11 * v.y + m12 * v.z, m20 * v.x + m21 * v.y + m22 * v.z);
    public Matrix4x4 inverse
    {
        get
        {
            float[] a = A();
            var t = new double[4, 8];
            for (int r = 0; r < 4; r++)
            {
                for (int c = 0; c < 4; c++)
                    t[r, c] = a[r * 4 + c];
                t[r, r + 4] = 1;
            }
            for (int c = 0; c < 4; c++)
            {
                int p = c;
                for (int r = c + 1; r < 4; r++)
                    if (Math.Abs(t[r, c]) > Math.Abs(t[p, c]))
                        p = r;
                if (Math.Abs(t[p, c]) < 1e-12)
                    return new();
                for (int k = 0; k < 8; k++)
                    (t[c, k], t[p, k]) = (t[p, k], t[c, k]);
                double d = t[c, c];
                for (int k = 0; k < 8; k++)
                    t[c, k] /= d;
                for (int r = 0; r < 4; r++)
                {
                    double f = r == c ? 0 : t[r, c];
                    for (int k = 0; k < 8; k++)
                        t[r, k] -= f * t[c, k];
                }
            }
            for (int i = 0; i < 16; i++)
                a[i] = (float)t[i >> 2, (i & 3) + 4];
            return M(a);
        }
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
    public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
    {
        float t = timeEnd != timeStart ? (valueEnd - valueStart) / (timeEnd - timeStart) : 0;
        return new(new Keyframe(timeStart, valueStart, 0, t), new Keyframe(timeEnd, valueEnd, t, 0));
    }
    public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd) =>
        new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));
}

public static class Random
{
    static System.Random rng = new System.Random(12345);
    public static void InitState(int seed) { rng = new System.Random(seed); }
    public static float value => (float)rng.NextDouble();
    public static float Range(float minInclusive, float maxInclusive) => minInclusive + (maxInclusive - minInclusive) * (float)rng.NextDouble();
    public static int Range(int minInclusive, int maxExclusive) => minInclusive < maxExclusive ? rng.Next(minInclusive, maxExclusive) : minInclusive;
    public static Vector2 insideUnitCircle
    {
        get
        {
            double a = rng.NextDouble() * 2.0 * Math.PI, r = Math.Sqrt(rng.NextDouble());
            return new((float)(r * Math.Cos(a)), (float)(r * Math.Sin(a)));
        }
    }
}

public struct Ray
{
    public Vector3 origin;
    public Vector3 direction;
    public Ray(Vector3 origin, Vector3 direction) { this.origin = origin; this.direction = direction.normalized; }
}

public struct RaycastHit
{
    public Vector3 point;
    public Vector3 normal;
    public float distance;
}

public struct ContactPoint
{
    public Vector3 point;
    public Vector3 normal;
}

public class Collision
{
}
