/*
 * When a Player-tagged collider enters, moves JumperBhr.S to the target transform's position and
 * plays the gate sound.
 */
using UnityEngine;

public class TransportGateBhr : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D c)
    {
        if (c.CompareTag("Player"))
        {
            JumperBhr.S.transform.position = to.transform.position;
            AudioManager.Instance.PlaySound(gateSounds);
        }
    }

    public Transform to;

    public AudioClip gateSounds;
}
