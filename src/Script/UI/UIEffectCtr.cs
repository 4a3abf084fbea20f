/*
 * Spawns count copies of prefab at origin and tweens each to a random point within radius of it,
 * then on to target. Each copy is destroyed on arrival. onFinish runs once per copy, and
 * onAllFinish runs after the last copy, tracked by the left counter that every closure shares.
 * With count 0, neither callback runs.
 */
using DG.Tweening;
using UnityEngine;

public static class UIEffectCtr
{
    public static void CreateEffect(Transform parent, Vector3 origin, Transform target, Transform prefab, int count, float time1, float time2, float waitTime1, float waitTime2, AnimationCurve curve1, AnimationCurve curve2, float radius, System.Action onFinish, System.Action onAllFinish)
    {
        int left = count;
        for (int i = 0; i < count; i++)
        {
            Transform t = Object.Instantiate(prefab, origin, Quaternion.identity, parent);
            float angle = Random.Range(0f, 360f) * Mathf.Deg2Rad;
            // A random angle and a random distance from 0 to radius. For example, radius 1 at 90°
            // gives a point up to 1 above origin.
            Vector3 point = origin + new Vector3(Mathf.Cos(angle), Mathf.Sin(angle)) * Random.Range(0f, radius);
            t.DOMove(point, time1).SetDelay(waitTime1).SetEase(curve1).OnComplete(() =>
            {
                // target.position is read when the first tween ends, not at spawn, so a moving
                // target is followed.
                t.DOMove(target.position, time2).SetDelay(waitTime2).SetEase(curve2).OnComplete(() =>
                {
                    Object.Destroy(t.gameObject);
                    onFinish();
                    left--;
                    if (left == 0)
                    {
                        onAllFinish();
                    }
                });
            });
        }
    }
}
