using UnityEngine;

/// <summary>
/// Homing projectile. Each fixed step it turns its rigidbody rotation toward a target by at most
/// angular degrees per second, then moves speed units per second along that heading. It dies after
/// lifeTime seconds, or on touching the Player or a Teacher.
/// </summary>
public class BlackFollowerBhr : MonoBehaviour
{
    public Rigidbody2D selfRigidbody;
    public float speed;
    public float angular;
    public float lifeTime;

    Transform teacher;
    private void Start()
    {
        Destroy(this.gameObject, lifeTime);
    }
    private void FixedUpdate()
    {
        if(GameObject.FindGameObjectWithTag("Teacher") != null)
        {
            teacher = GameObject.FindGameObjectWithTag("Teacher").transform;
        }
        // Steers at the Teacher when one exists and either there is no player or the Teacher is
        // strictly nearer. Otherwise it steers at the player.
        if(teacher!=null && (JumperBhr.S == null || (JumperBhr.S.transform.position - transform.position).magnitude >  (teacher.transform.position - transform.position).magnitude))
        {
            Vector2 normal = teacher.transform.position - transform.position;
            float angle = Vector2.SignedAngle(Vector3.right, normal);
            selfRigidbody.rotation = Mathf.MoveTowardsAngle(selfRigidbody.rotation, angle, angular * Time.fixedDeltaTime);
        }
        else if(JumperBhr.S!=null)
        {
            Vector2 normal = JumperBhr.S.transform.position - transform.position;
            float angle = Vector2.SignedAngle(Vector3.right, normal);
            selfRigidbody.rotation = Mathf.MoveTowardsAngle(selfRigidbody.rotation, angle, angular * Time.fixedDeltaTime);
        }
        // Rotation is read as a heading in degrees, so a rotation of 90 moves straight up along
        // +y.
        selfRigidbody.position += new Vector2(speed * Mathf.Cos(Mathf.Deg2Rad * selfRigidbody.rotation) * Time.fixedDeltaTime, speed * Mathf.Sin(Mathf.Deg2Rad * selfRigidbody.rotation) * Time.fixedDeltaTime);
    }
    private void OnTriggerEnter2D(Collider2D c)
    {
        if(c.CompareTag("Player") || c.CompareTag("Teacher"))
        {
            Destroy(this.gameObject);
        }
    }
}
