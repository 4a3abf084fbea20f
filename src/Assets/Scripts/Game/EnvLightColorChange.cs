/*
 * When a Player-tagged collider enters, tweens the ambient light from its current colour to
 * endColor over duration seconds.
 */
using UnityEngine;
using DG.Tweening;

public class EnvLightColorChange : MonoBehaviour
{
    public Color endColor;
    public float duration;
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.CompareTag("Player"))
        {
            DOTween.To(() => RenderSettings.ambientLight, x => RenderSettings.ambientLight = x, endColor, duration);
        }
    }
}
