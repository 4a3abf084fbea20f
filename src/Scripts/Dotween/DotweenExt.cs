/*
 * Extension that tweens a Rigidbody2D along a path through DOTween's path plugin. It reads and
 * writes the body's position and updates on the fixed step.
 */
using DG.Tweening;
using DG.Tweening.Core;
using DG.Tweening.Plugins;
using DG.Tweening.Plugins.Core.PathCore;
using DG.Tweening.Plugins.Options;
using UnityEngine;

public static class DotweenExt
{
    /// <summary>
    /// dotween路径补间扩展
    /// </summary>
    /// <param name="target">移动的rigidbody2D</param>
    public static TweenerCore<Vector3, Path, PathOptions> DOPathExt(this Rigidbody2D target,Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10, Color? gizmoColor = null)
    {
        // Resolution below 1 is raised to 1.
        if (resolution < 1) resolution = 1;
        // The body's position is a Vector2, so the z of path points is dropped on each write and
        // read back as 0.
        TweenerCore<Vector3, Path, PathOptions> t = DOTween.To(PathPlugin.Get(), () => target.position, x => target.position = x, new Path(pathType, path, resolution, gizmoColor), duration)
            .SetUpdate(UpdateType.Fixed)
            .SetTarget(target);
        t.plugOptions.isRigidbody = true;
        t.plugOptions.mode = pathMode;
        return t;
    }
}
