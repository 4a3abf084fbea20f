/*
 * FadeOut hides the sprite and disables the collider, then a coroutine turns both back on after
 * respawnTime seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlatformCloudBhr : MonoBehaviour
{
    public Collider2D selfCollider;
    public SpriteRenderer sr;
    public float respawnTime;

    public void FadeOut()
    {
        StartCoroutine(FadeOutCoroutine());
    }

    public IEnumerator FadeOutCoroutine()
    {
        sr.enabled = false;
        selfCollider.enabled = false;
        // WaitForSeconds counts scaled time, so while Time.timeScale is 0 the respawn is held
        // back.
        yield return new WaitForSeconds(respawnTime);
        sr.enabled = true;
        selfCollider.enabled = true;
    }
}
