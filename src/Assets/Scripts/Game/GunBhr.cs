/*
 * Turret that aims at the player and shoots at a target in range. FixedUpdate advances a timer
 * and, once shootInterval has passed, calls Shoot every step until a shot is fired. Shoot prefers
 * a Teacher-tagged object, otherwise the player, and resets the timer only when it fires.
 */
using UnityEngine;

public class GunBhr : MonoBehaviour
{
    public GameObject prefabBullet;
    public Transform body;
    public Transform hand;
    public GameObject baseShooter;
    public float shootInterval;
    public float shootTimer;
    public float shootSpeed;
    public float range;
    public AudioClip clipShoot;

    private void Update()
    {
        if (JumperBhr.S != null)
        {
            Vector2 player = JumperBhr.S.transform.position;
            Vector2 shooter = transform.position;
            Vector2 offset = player - shooter;
            // Squared lengths avoid a square root, and targets nearer than 0.1 units are excluded.
            if (offset.sqrMagnitude <= range * range && offset.sqrMagnitude > 0.01f)
            {
                Vector2 dir = offset.normalized;
                // The aim follows only the player, whichever target Shoot picks.
                transform.rotation = Quaternion.FromToRotation(Vector3.right, dir);
            }
        }
    }

    private void FixedUpdate()
    {
        shootTimer += Time.fixedDeltaTime;
        if(shootTimer>=shootInterval)
        {
           Shoot();
        }
    }

    public void Shoot()
    {
        // If the teacher is out of range, control falls through to the player check below.
        if(GameObject.FindGameObjectWithTag("Teacher"))
        {
            Vector2 teacher = GameObject.FindGameObjectWithTag("Teacher").transform.position;
            Vector2 shooter = transform.position;
            Vector2 offset = teacher - shooter;
            if (offset.sqrMagnitude <= range * range && offset.sqrMagnitude > 0.01f)
            {
                shootTimer = 0f;
                Vector2 dir = offset.normalized;
                // Spawned at body and parented under baseShooter; shootSpeed 8 toward (0.6, 0.8)
                // gives a velocity of (4.8, 6.4).
                GameObject bullet = Instantiate(prefabBullet, body.position, Quaternion.identity, baseShooter.transform);
                Rigidbody2D bulletRigidbody = bullet.GetComponent<Rigidbody2D>();
                bulletRigidbody.velocity = dir * shootSpeed;
                AudioManager.Instance.PlaySound(clipShoot);
                // Returning here keeps it to one shot per call when both targets are in range.
                return;
            }
        }
        if (JumperBhr.S != null)
        {
            Vector2 player = JumperBhr.S.transform.position;
            Vector2 shooter = transform.position;
            Vector2 offset = player - shooter;
            if (offset.sqrMagnitude <= range * range && offset.sqrMagnitude > 0.01f)
            {
                shootTimer = 0f;
                Vector2 dir = offset.normalized;
                GameObject bullet = Instantiate(prefabBullet, body.position, Quaternion.identity, baseShooter.transform);
                Rigidbody2D bulletRigidbody = bullet.GetComponent<Rigidbody2D>();
                bulletRigidbody.velocity = dir * shootSpeed;
                AudioManager.Instance.PlaySound(clipShoot);
            }


        }
    }
    private void OnDrawGizmos()
    {
        // Shows the range in the editor.
        Gizmos.DrawWireSphere(transform.position,range);
    }
}
