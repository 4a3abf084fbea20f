/*
 * On any collision, punches the sprite's scale by punchFactor on all axes for 0.25 seconds with 10
 * vibrations.
 */
using UnityEngine;
using DG.Tweening;

[SelectionBase]
public class MushroomBhr : MonoBehaviour
{
    public SpriteRenderer sr;
    public float punchFactor;

    private void OnCollisionEnter2D(Collision2D c)
    {
        sr.transform.DOPunchScale(new Vector3(punchFactor, punchFactor, punchFactor), 0.25f, 10);
    }
}
