/*
 * Projectile body whose velocity the shooter sets. It destroys itself lifeTime seconds after
 * Start.
 */
using UnityEngine;

public class BlackFlowerBulletBhr : MonoBehaviour
{
    public Rigidbody2D selfRigidbody;
    public float lifeTime;

    private void Start()
    {
        Destroy(this.gameObject, lifeTime);
    }
}
