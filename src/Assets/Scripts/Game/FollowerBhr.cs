/*
 * Turns toward the player at a limited rate and always moves forward along its current facing.
 */
using UnityEngine;

public class FollowerBhr : MonoBehaviour
{
    public Rigidbody2D selfRigidbody;
    public float speed;
    public float angular;

    private void FixedUpdate()
    {
        if (JumperBhr.S != null)
        {
            var dir = JumperBhr.S.transform.position - transform.position;
            var angle = Vector2.SignedAngle(Vector3.right, dir);
            // With angular at 90 and a 0.02 s step, it turns at most 1.8 degrees per step.
            selfRigidbody.rotation = Mathf.MoveTowardsAngle(selfRigidbody.rotation, angle, angular * Time.fixedDeltaTime);
        }
        // It keeps moving even when there is no player.
        selfRigidbody.position += new Vector2(speed * Mathf.Cos(Mathf.Deg2Rad * selfRigidbody.rotation)*Time.fixedDeltaTime, speed * Mathf.Sin(Mathf.Deg2Rad * selfRigidbody.rotation) * Time.fixedDeltaTime);
    }
}
