// Replacement for DOTween's plugins and options: the option structs, ABSTweenPlugin, PathPlugin and a linear constant-speed Path.
using DG.Tweening.Core;
using DG.Tweening.Plugins.Core;
using DG.Tweening.Plugins.Core.PathCore;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    public enum PathType { Linear }
    public enum PathMode { Full3D }
}

namespace DG.Tweening.Plugins.Options
{
    public struct VectorOptions { }
    public struct QuaternionOptions { }
    public struct ColorOptions { }
    public struct StringOptions { }
    public struct NoOptions { }
    public struct PathOptions
    {
        public PathMode mode;
        public bool isRigidbody;
    }
}

namespace DG.Tweening.Plugins.Core
{
    public abstract class ABSTweenPlugin<T1, T2, TPlugOptions> where TPlugOptions : struct
    {
        internal abstract void Setup(TweenerCore<T1, T2, TPlugOptions> t);
    }
}

namespace DG.Tweening.Plugins
{
    public class PathPlugin : ABSTweenPlugin<Vector3, Path, PathOptions>
    {
        static readonly PathPlugin instance = new PathPlugin();
        public static ABSTweenPlugin<Vector3, Path, PathOptions> Get() { return instance; }
        internal override void Setup(TweenerCore<Vector3, Path, PathOptions> t)
        {
            t.toStart = v => t.endValue.From(v);
            t.length = (a, b) => a.length;
            t.eval = (a, b, p) => a.At(p);
        }
    }
}

namespace DG.Tweening.Plugins.Core.PathCore
{
    public class Path
    {
        readonly Vector3[] wps;
        internal readonly float length;
        /// <summary>
        /// Ignores type, subdivisionsXSegment and gizmoColor and joins the points with straight
        /// segments; DOTween uses the subdivisions to measure curved paths and the colour for its
        /// editor gizmo.
        /// </summary>
        public Path(PathType type, Vector3[] waypoints, int subdivisionsXSegment, Color? gizmoColor = null)
        {
            wps = waypoints;
            for (int i = 1; i < wps.Length; i++) length += (wps[i] - wps[i - 1]).magnitude;
        }
        internal Path From(Vector3 start)
        {
            var all = new Vector3[wps.Length + 1];
            all[0] = start;
            wps.CopyTo(all, 1);
            return new Path(PathType.Linear, all, 1);
        }
        internal Vector3 At(float p)
        {
            if (p >= 1) return wps[wps.Length - 1];
            float d = length * (p < 0 ? 0 : p);
            for (int i = 1; i < wps.Length; i++)
            {
                float seg = (wps[i] - wps[i - 1]).magnitude;
                if (d <= seg && seg > 0) return wps[i - 1] * (1 - d / seg) + wps[i] * (d / seg);
                d -= seg;
            }
            return wps[wps.Length - 1];
        }
    }
}
