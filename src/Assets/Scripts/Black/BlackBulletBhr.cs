/*
 * Enemy bullet that destroys itself once it leaves StageCamera's alive bounds or is seen by no
 * camera. On touching the Player it destroys itself and calls JumperBhr.S.Die().
 */
using UnityEngine;

public class BlackBulletBhr : MonoBehaviour
{
    public Rigidbody2D selfRigidbody;
    private void Start()
    {

    }

    // Update is called once per frame
    private void Update()
    {
        if(!StageCamera.S.IsInAliveBounds(transform.position))
        {
            Destroy(gameObject);
        }
    }

    private void OnBecameInvisible()
    {
        Destroy(gameObject);
    }

    private void OnTriggerEnter2D(Collider2D c)
    {
        if(c.CompareTag("Player"))
        {
            Destroy(gameObject);
            JumperBhr.S.Die();
        }
    }
}
