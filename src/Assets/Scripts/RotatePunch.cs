/*
 * Wobbles the object's Z rotation by angle when any trigger enters, ignoring new entries while a
 * punch is still playing.
 */
using UnityEngine;
using DG.Tweening;

public class RotatePunch : MonoBehaviour
{
    public float angle = 20; // 振动方向的角度 z轴angle度
    public int vibrato = 6; // 振动次数
    public float duration = 1;
    /// <summary>
    /// True while a punch plays; the tween's OnComplete clears it.
    /// </summary>
    public bool __flag;

    private void OnTriggerEnter2D(Collider2D c)
    {
        if (!__flag)
        {
            __flag = true;
            transform.DOPunchRotation(new Vector3(0, 0, angle), duration, vibrato, 1).SetEase(Ease.Linear).OnComplete(()=> { __flag = false; });
        }
    }
}
