/*
 * Extension methods that replace one or two world-space position components of a Transform and
 * keep the rest. Because position returns a Vector3 struct copy, each method reads it, edits the
 * copy and assigns it back in a single write.
 */
using UnityEngine;

public static class TransformExt
{
    public static void SetPositionX(this Transform t, float x)
    {
        var p = t.position;
        p.x = x;
        t.position = p;
    }

    public static void SetPositionY(this Transform t, float y)
    {
        var p = t.position;
        p.y = y;
        t.position = p;
    }

    public static void SetPositionZ(this Transform t, float z)
    {
        var p = t.position;
        p.z = z;
        t.position = p;
    }
    public static void SetPositionXY(this Transform t, Vector2 position)
    {
        var np = t.position;
        np.x = position.x;
        np.y = position.y;
        t.position = np;
    }    
    
    /// <summary>
    /// The Vector2's y goes to world z while world y is kept. For example, position (1, 2, 4) with
    /// (3, 5) becomes (3, 2, 5).
    /// </summary>
    public static void SetPositionXZ(this Transform t, Vector2 position)
    {
        var np = t.position;
        np.x = position.x;
        np.z = position.y;
        t.position = np;
    }
}
