/*
 * Any 2D trigger entering this collider tweens the main camera's background colour to endColor
 * over duration seconds.
 */
using UnityEngine;
using DG.Tweening;

public class BGColorChange : MonoBehaviour
{
    public Color endColor;
    public float duration;
    private void OnTriggerEnter2D(Collider2D collision)
    {
        DOTween.To(() => Camera.main.backgroundColor, c => Camera.main.backgroundColor = c, endColor, duration);
    }
}
