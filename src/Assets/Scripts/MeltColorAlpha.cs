/*
 * Fades the sprite shape's alpha to endAlpha over duration while a Player-tagged collider is
 * inside this trigger. When the player leaves, it tweens the alpha back to fully opaque (1), not
 * to the alpha it had before.
 */
using UnityEngine;
using UnityEngine.U2D;
using DG.Tweening;

public class MeltColorAlpha : MonoBehaviour
{
    public SpriteShapeRenderer sr;
    public float endAlpha;
    public float duration;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            DOTween.ToAlpha(() => sr.color, c=>sr.color=c,
                endAlpha, duration);
        }
    }
    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.CompareTag("Player"))
        {
            DOTween.ToAlpha(() => sr.color, c => sr.color = c,
                1f, duration);
        }
    }
}
