/*
 * Moves a jumper with no input of its own: each physics step a foot box cast bounces it off floors
 * in Jump state, fades clouds it lands on while not rising, stops horizontal motion at walls,
 * wraps x at the side edges, and frees it from clay under strain. Enemy contact or a laser starts
 * a one-time death that spawns an effect and destroys the object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

[SelectionBase]
public class JumperTeacher : MonoBehaviour
{
    public ParticleSystem starEffect;
    
    public JumperState jumperState;
    public bool inTransportGate;

    public float faceX;
    public float jumpSpeed;
    public float maxForceH;
    public float forceFactor;
    public float preferSpeedH;
    public float maxSpeedH;
    public Rigidbody2D selfRigidbody;
    public FixedJoint2D clayJoint;
    public float clayReleaseForce;
    public SpriteRenderer sr;
    public LayerMask groundLayerMask;


    public int collisionGroundCount;
    public int groundLayer;

    
    public int enemyLayer;
    public int enemyVoidLayer;
    
    public Vector2 footOffset;
    public Vector2 footSize;
    public LayerMask footLayerMask;
    public bool onWall;
    

    public float outScreenDie = 0.2f;

    void Awake()
    {
        groundLayer = LayerMask.NameToLayer("Ground");
    }

    public GameObject prefabDeathEffect;
    
    public bool notDie = true;

    /// <summary>
    /// Reused buffer for the foot cast; hits past 16 are dropped.
    /// </summary>
    RaycastHit2D[] footResults = new RaycastHit2D[16];
    
    void FixedUpdate()
    {
        Vector2 velocity = selfRigidbody.velocity;
        Vector2 position = transform.position;

        // 着陆、运动等状态切换逻辑
        
        // foot trigger
        onWall = false;
        // Casts the foot box 0.02 units down against footLayerMask.
        int footCount = Physics2D.BoxCastNonAlloc(position + footOffset, footSize, 0, Vector2.down, footResults, 0.02f, footLayerMask.value);
        for (int i = 0; i < footCount; i++)
        {
            // Normals with y above 0.707 (about 45 degrees) count as floor; others may be walls.
            if (footResults[i].normal.y > 0.707f)
            {
                if (jumperState == JumperState.Jump)
                {
                    // Clouds bounce only a jumper that is not rising, and fade; the loop ends
                    // either way.
                    if (footResults[i].collider.CompareTag("PlatformCloud"))
                    {
                        if (velocity.y <= 0)
                        {
                            velocity.y = jumpSpeed;
                            footResults[i].collider.GetComponent<PlatformCloudBhr>().FadeOut();
                        }
                        break;
                    }
                    else
                    {
                        // Any other floor always bounces and ends the loop.
                        velocity.y = jumpSpeed;
                        break;
                    }
                }
            }
            else
            {
                // A wall's normal opposes the facing, e.g. faceX 1 and normal.x -1.
                if (faceX * footResults[i].normal.x < 0)
                {
                    onWall = true;
                }
            }
        }
        
        // wall state
        if (onWall)
        {
            velocity.x = 0;
        }
        
        selfRigidbody.velocity = velocity;

        // 限制水平位移范围
        if (position.x > 5.8f)
        {
            // Crossing ±5.8 moves the jumper to the opposite edge.
            position.x = -5.8f;
        }
        if (position.x < -5.8f)
        {
            position.x = 5.8f;
        }
        transform.position = position;

        float sqrClayReleaseForce = clayReleaseForce * clayReleaseForce;
        // Squared values are compared; strain above clayReleaseForce releases the joint.
        if (clayJoint.reactionForce.sqrMagnitude > sqrClayReleaseForce)
        {
            ReleaseClay();
        }
    }

    
    /// <summary>
    /// notDie makes the death run once; later calls return at once.
    /// </summary>
    public void Die()
    {
        if (!notDie)
        {
            return;
        }
        notDie = false;
        StartCoroutine(DieCoroutine());
    }

    public void FallDie()
    {
        if (!notDie)
        {
            return;
        }
        notDie = false;
        StartCoroutine(DieCoroutine());
    }

    public IEnumerator DieCoroutine()
    {
        // Real time is used, so the delay holds even when the time scale is 0.
        yield return new WaitForSecondsRealtime(0.1f);
        Instantiate (prefabDeathEffect, transform.position, Quaternion.identity);
        // The death effect is spawned at the last position before the object is removed.
        Destroy (gameObject);
    }

    public void Jump()
    {
        Vector2 velocity = selfRigidbody.velocity;
        velocity.y = jumpSpeed;
        selfRigidbody.velocity = velocity;
    }

    void OnCollisionEnter2D (Collision2D c)
    {
        int layer = c.collider.gameObject.layer;
        
        if (layer == enemyLayer || layer == enemyVoidLayer)
        {
            Die();
        }
    }

    void OnTriggerEnter2D (Collider2D c)
    {
        int layer = c.gameObject.layer;

        if (layer == enemyLayer || layer == enemyVoidLayer)
        {
            Die();
        }
    }

    void OnCollisionExit2D (Collision2D c)
    {
        // Ending any contact clears the wall flag; the next physics step recomputes it.
        onWall = false;
    }

    public void ReleaseClay()
    {
        if (clayJoint.connectedBody != null)
        {
            clayJoint.connectedBody = null;
            clayJoint.enabled = false;
            // Frees the jumper and bounces it.
            Jump();
        }
    }

    public void AttachClay(ClayBhr clayBhr)
    {
        clayJoint.enabled = true;
        clayJoint.connectedBody = clayBhr.selfRigidbody;
    }

    public void OnLaser()
    {
        Die();
    }

    private void OnDrawGizmos()
    {
        Gizmos.DrawWireCube(transform.position + (Vector3) footOffset, footSize);
    }
}
