/*
 * Turret that counts fixed-step time. Every shooterInterval seconds it fires a bullet from
 * emitPoint, parented to itself, moving along its right axis at shootSpeed. The sprite's Animator
 * gets a fire trigger time seconds before each shot, and isPlay limits that trigger to once per
 * cycle.
 */
using UnityEngine;

public class BlackFlowerShooterBhr : MonoBehaviour
{
    public SpriteRenderer sr;
    public Transform emitPoint;
    public GameObject prefabFlowerBullet;
    public float shooterInterval;
    public float shooterTimer;
    public float shootSpeed;
    public float time = 0.5f;
    private bool isPlay = true;

    public AudioClip clipShoot;
    Animator animator;
    private void Awake()
    {
        animator = sr.GetComponent<Animator>();
    }
    private void FixedUpdate()
    {
        shooterTimer += Time.fixedDeltaTime;
        // With an interval of 2 and a time of 0.5, the trigger fires at 1.5 s and the shot at 2 s,
        // after which the timer resets to 0.
        if (shooterTimer >= shooterInterval - time && isPlay)
        {
            isPlay = false;
            animator.SetTrigger("fire");
        }
        if (shooterTimer >= shooterInterval)
        {
            GameObject go = Instantiate(prefabFlowerBullet, emitPoint.position,transform.rotation, this.gameObject.transform);
            go.GetComponent<BlackFlowerBulletBhr>().selfRigidbody.velocity = transform.right * shootSpeed;
            shooterTimer = 0;
            AudioManager.Instance.PlaySound(clipShoot);
            isPlay = true;
        }
    }
}
