/*
 * Drifts toward the player only while the player is inside a width by height box centred on it.
 */
using UnityEngine;

public class GhostBhr : MonoBehaviour
{
    public Rigidbody2D selfRigidbody;
    public SpriteRenderer sr;
    public float moveSpeed;   
    public float range;
    public float width;
    public float height;
    
    void Start()
    {

    }
    private void FixedUpdate()
    {
        if(JumperBhr.S!=null)
        {
            Vector3 pos = transform.position;
            Vector3 offset = JumperBhr.S.transform.position - pos;
            // With width 4 and height 2, an offset of (1.5, 0.8) chases and (2.5, 0) does not; the
            // edges count as inside.
            if (offset.x > width * 0.5f || offset.x < -width * 0.5f || offset.y > height * 0.5f || offset.y < -height * 0.5f)
            {
                return;
            }
            else
            {
                Vector2 dir = ((Vector2)offset).normalized;
                // When dir.x is exactly 0, the last facing is kept.
                if (dir.x > 0)
                    sr.flipX = false;
                if (dir.x < 0)
                    sr.flipX = true;
                selfRigidbody.position += dir * moveSpeed * Time.fixedDeltaTime;
            }
        }
    }
    void OnDrawGizmos()
    {
        // Draws the chase box in the editor.
        Gizmos.DrawWireCube(transform.position, new Vector3(width, height));
    }
}
