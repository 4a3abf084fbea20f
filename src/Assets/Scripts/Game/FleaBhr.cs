/*
 * Enemy that hops toward a target it can see. After each jumpInterval it raycasts toward a
 * Teacher-tagged object if one exists, and otherwise toward the JumperBhr player. Only a hit on
 * that target starts a jump. The jump shrinks the sprite for one second, then launches the body at
 * a random speed along the saved direction, turned by a random angle.
 */
using DG.Tweening;
using UnityEngine;

public class FleaBhr : MonoBehaviour
{
    public float jumpInterval;
    public float jumpTimer;
    public float jumpMaxDelay;
    public float range;
    public float angleOffset;
    public float speedMin;
    public float speedMax;
    public Rigidbody2D selfRigidbody;
    public LayerMask layerMask;
    public Transform sprite;
    public int state = 0;

    private void FixedUpdate()
    {
        // The timer is not reset while no target is visible, so once the interval has passed the
        // check runs every fixed step until one succeeds.
        jumpTimer += Time.fixedDeltaTime;
        if(jumpTimer>= jumpInterval)
        {
            // While any Teacher exists the player is never checked, even when the teacher is out
            // of sight.
            if(GameObject.FindGameObjectWithTag("Teacher"))
            {
                Transform teacher = GameObject.FindGameObjectWithTag("Teacher").transform;
                Vector3 teacherPos = teacher.transform.position;
                Vector3 pos = transform.position;
                Vector2 offset = teacherPos - pos;
                Vector2 dir = offset.normalized;
                // layerMask sets what the ray can hit, and the first collider hit must carry the
                // target's tag.
                RaycastHit2D hit = Physics2D.Raycast(pos, dir, range,layerMask);
                if(hit.collider!=null && hit.collider.CompareTag("Teacher"))
                {
                    jumpTimer = 0f;
                    sprite.DOScale(0.8f, 1f).SetEase(Ease.OutQuad).OnComplete(() => {
                        float angle = UnityEngine.Random.Range(-angleOffset, angleOffset);
                        // dir is fixed when the shrink starts, so target movement during that
                        // second is ignored; an angleOffset of 30 turns it by up to 30 degrees
                        // either way.
                        Vector2 newDir = dir.Rotate(angle);
                        float speed = UnityEngine.Random.Range(speedMin, speedMax);
                        selfRigidbody.velocity = newDir * speed;
                        sprite.DOScale(1.5f, 1f).SetEase(Ease.OutElastic);
                    });
                }
            }
            else
            {
                if(JumperBhr.S!=null)
                {
                    Transform player = JumperBhr.S.transform;
                    Vector3 playerPos = player.transform.position;
                    Vector3 pos = transform.position;
                    Vector2 offset = playerPos - pos;
                    Vector2 dir = offset.normalized;
                    RaycastHit2D hit = Physics2D.Raycast(pos, dir, range, layerMask);
                    if (hit.collider != null && hit.collider.CompareTag("Player"))
                    {
                        jumpTimer = 0f;
                        sprite.DOScale(0.8f, 1f).SetEase(Ease.OutQuad).OnComplete(() => {
                            float angle = UnityEngine.Random.Range(-angleOffset, angleOffset);
                            Vector2 newDir = dir.Rotate(angle);
                            float speed = UnityEngine.Random.Range(speedMin, speedMax);
                            selfRigidbody.velocity = newDir * speed;
                            sprite.DOScale(1.5f, 1f).SetEase(Ease.OutElastic);

                        });
                    }
                }

            }
            
        }
    }
    private void OnDrawGizmos()
    {
        Gizmos.DrawWireSphere(transform.position,range);
    }

}
