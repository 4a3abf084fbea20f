/*
 * Clay that attaches itself to the Player by calling that object's JumperBhr.AttachClay(this), on
 * either a solid collision or trigger contact.
 */
using UnityEngine;

public class ClayBhr : MonoBehaviour
{
    public Rigidbody2D selfRigidbody;
    private void OnCollisionEnter2D(Collision2D c)
    {
        if (c.collider.CompareTag("Player"))
        {
            c.collider.GetComponent<JumperBhr>().AttachClay(this);
        }
    }

    private void OnTriggerEnter2D(Collider2D c)
    {
        if(c.CompareTag("Player"))
        {
            c.GetComponent<JumperBhr>().AttachClay(this);
        }
    }
}
