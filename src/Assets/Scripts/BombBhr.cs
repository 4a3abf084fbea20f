/*
 * Bomb that throws back whatever hits it. On contact it sets the other body's velocity from
 * expSpeed, spawns a smoke prefab at its own position, hides its sprite and collider, and regrows
 * after respawnDuration. A solid collision reacts only to the Player. The trigger reacts to the
 * Player and a Teacher, and only the Player gets JumperBhr.S.NoControl(playerNoControlTime).
 * FadeOut hides the bomb separately for respawnTime seconds.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 炸弹角色
/// </summary>
public class BombBhr : MonoBehaviour
{
    public float expSpeed;
    public float playerNoControlTime;
    public GameObject prefabBombSmoke;
    public SpriteRenderer sr;
    public Animator animator;
    public Collider2D selfCollider;
    public float respawnDuration;
    public float respawnTime;
    
    #region Unity回调
    private void Start()
    {
        if(sr.sprite.name == "RedSlime1")
        {

            animator.SetBool("float", true);
        }
    }
    //功能：爆炸
    //参数：Collision2D c， Collision2D 是包含碰撞的详细信息
    //返回值：无
    private void OnCollisionEnter2D(Collision2D c)
    {
        if(c.gameObject.CompareTag("Player"))
        {   
            Vector3 position = transform.position;
            JumperBhr.S.NoControl(playerNoControlTime);
            c.collider.attachedRigidbody.velocity = c.GetContact(0).normal * -expSpeed;
            sr.enabled = false;
            selfCollider.enabled = false;
            StartCoroutine(RespawnCoroutine());
            Instantiate(prefabBombSmoke, position, Quaternion.identity);
        }
    }
    //功能：爆炸
    //参数：Collider2D c， Collider2D 是包含碰撞的详细信息
    //返回值：无
    private void OnTriggerEnter2D(Collider2D c)
    {
        if (c.CompareTag("Player") || c.CompareTag("Teacher"))
        {
            Vector3 position = transform.position;
            // The trigger push is radial, along the line from the bomb's centre to the other
            // transform. If the two positions coincide, normalized gives zero and the body simply
            // stops.
            Vector3 direction = c.transform.position - position;
            Vector3 normal = direction.normalized;
            if (c.CompareTag("Player")) JumperBhr.S.NoControl(playerNoControlTime);
            c.attachedRigidbody.velocity = normal * expSpeed;
            sr.enabled = false;
            selfCollider.enabled = false;
            StartCoroutine(RespawnCoroutine());
            Instantiate(prefabBombSmoke, position, Quaternion.identity);
        }
    }
    #endregion

    #region 支持函数
    //炸弹重生
    IEnumerator RespawnCoroutine()
    {
        // The regrow tween takes 1 s, so the total hidden time is respawnDuration. With 5, the
        // bomb reappears at scale zero after 4 s and can be touched again only after the bounce
        // finishes at 5 s.
        yield return new WaitForSeconds(respawnDuration - 1f);
        sr.transform.localScale = Vector3.zero;
        sr.enabled = true;
        yield return sr.transform.DOScale(Vector3.one, 1f).SetEase(Ease.OutBounce).WaitForCompletion();
        selfCollider.enabled = true;
    }
    #endregion
    public void FadeOut()
    {
        StartCoroutine(FadeOutCoroutine());
    }

    /// <summary>
    /// Hides the bomb and turns off its collider for respawnTime seconds, independently of the
    /// explosion respawn.
    /// </summary>
    public IEnumerator FadeOutCoroutine()
    {
        sr.enabled = false;
        selfCollider.enabled = false;
        yield return new WaitForSeconds(respawnTime);
        sr.enabled = true;
        selfCollider.enabled = true;
    }
}
