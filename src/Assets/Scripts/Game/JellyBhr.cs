/*
 * Bouncy obstacle that knocks back the player or teacher. Collisions push the body back along the
 * contact normal with a punch-scale wobble, and triggers push it outward from the jelly's centre.
 */
using DG.Tweening;
using UnityEngine;

public class JellyBhr : MonoBehaviour
{
    public float bounceSpeed;
    public float playerNoControlTime;
    public SpriteRenderer sr;   
    public Animator animator;
    public Collider2D selfCollider;
    public Tweener punch;
    private void Start()
    {
        if (sr.sprite.name == "Slime")
        {           
            animator.SetBool("float", true);
        }           
    }
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.CompareTag("Player") || collision.gameObject.CompareTag("Teacher"))
        {
            JumperBhr.S.NoControl(playerNoControlTime);
            // The velocity is replaced rather than added to, so the incoming speed is lost;
            // NoControl goes to JumperBhr.S for either tag.
            collision.collider.attachedRigidbody.velocity = collision.GetContact(0).normal * -bounceSpeed;
            if(punch != null)
            {
                // Completing the running punch first stops repeated hits from stacking scale.
                punch.Complete();
            }
            punch = sr.transform.DOPunchScale(Vector3.one * 0.5f, 0.5f, 8);

        }
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Player") || collision.CompareTag("Teacher"))
        {
            Vector3 curPos = transform.position;
            Vector3 offset = collision.transform.position - curPos;
            Vector3 dir = offset.normalized;
            JumperBhr.S.NoControl(playerNoControlTime);
            // With bounceSpeed 10 and the other object straight above, the velocity becomes (0,
            // 10).
            collision.attachedRigidbody.velocity = dir * bounceSpeed;
            sr.transform.DOScale(Vector3.one, 1f).SetEase(Ease.InOutBack);

        }
    }

}
