/*
 * Spawner that emits homing followers toward a target inside a box of the given size centred on
 * itself. Each fixed step it checks an object tagged Teacher and JumperBhr.S against that box.
 * Both share one emitTimer, so a shot at either one resets the countdown for both. Only the player
 * branch drives the Animator fire trigger, time seconds before a shot.
 */
using UnityEngine;

public class BlackFollowerBaseBhr : MonoBehaviour
{
    public GameObject prefabFollower;
    public Vector2 size;
    public float emitInterval;
    public float emitTimer;
    public float time = 0.5f;
    private bool isPlay = true;
    public AudioClip clipShoot;

    Transform teacher;
    Animator animator;
    private void Awake()
    {
        animator = GetComponentInChildren<Animator> ();
    }
    private void FixedUpdate()
    {
        emitTimer -= Time.fixedDeltaTime;
        // FindGameObjectWithTag runs every fixed step and yields a single Teacher even when
        // several exist.
        if(GameObject.FindGameObjectWithTag("Teacher") != null)
        {
            teacher = GameObject.FindGameObjectWithTag("Teacher").transform;
            Vector3 position0 = transform.position;
            Vector3 position1 = teacher.transform.position;
            Vector2 halfSize = size * 0.5f;

            Vector2 delta = position1 - position0;
            // Box test example: with size (10, 4), the target must be within 5 units horizontally
            // and 2 units vertically of the spawner.
            if(!(delta.x > halfSize.x || delta.x < -halfSize.x || delta.y > halfSize.y || delta.y < -halfSize.y))
            {
                if(emitTimer < 0)
                {
                    emitTimer = emitInterval;

                    // FromToRotation from right to delta points the follower's right axis at the
                    // target, and BlackFollowerBhr reads that rotation as its starting heading.
                    Quaternion rotation = Quaternion.FromToRotation(Vector3.right, delta);
                    Instantiate(prefabFollower, position0, rotation, this.gameObject.transform);
                    AudioManager.Instance.PlaySound(clipShoot);
                }
            }
        }
        if(JumperBhr.S!=null)
        {
            Vector3 position0 = transform.position;
            Vector3 position1 = JumperBhr.S.transform.position;
            Vector2 halfSize = size * 0.5f;

            Vector2 delta = position1 - position0;
            if (!(delta.x > halfSize.x || delta.x < -halfSize.x || delta.y > halfSize.y || delta.y < -halfSize.y))
            {
                // isPlay stays false from the trigger until the next shot, so the fire animation
                // starts once per countdown.
                if (emitTimer <= time && isPlay)
                {
                    isPlay = false;
                    animator.SetTrigger("fire");
                }
                if (emitTimer< 0)
                {
                    emitTimer = emitInterval;

                    Quaternion rotation = Quaternion.FromToRotation(Vector3.right, delta);
                    Instantiate(prefabFollower, position0, rotation, this.gameObject.transform);
                    AudioManager.Instance.PlaySound(clipShoot);
                    isPlay = true;
                }
            }
        }
    }

    private void OnDrawGizmos()
    {
        Gizmos.DrawWireCube(transform.position, size);
    }
}
