/*
 * Controls a jumper from tilt, mouse, touch pad and keyboard input. Update sets a wanted
 * horizontal speed, facing, invincibility colours and the no-control countdown, and FixedUpdate
 * turns that speed into a clamped force, wraps x at the side edges, and rescues or kills the
 * jumper when it falls below the camera. Landing and wall contact come from the collision
 * callbacks: OnCollisionEnter2D bounces off clouds, while OnCollisionStay2D bounces off other
 * floors and sets the wall flag that FixedUpdate reads. The static S points at the awakened
 * instance until it is destroyed.
 */
using UnityEngine;

[SelectionBase]
public class JumperBhr1 : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so it is null outside the object's lifetime.
    /// </summary>
    public static JumperBhr1 S { get; private set; }
    
    public ParticleSystem starEffect;

    public float invincibleTimer;
    public float invincibleDuration;
    public int invincibleColorIndex;
    public Color[] invincibleColorArray;
    public float invincibleColorChangeTimer;
    public float invincibleColorChangeInterval;
    
    public JumperState jumperState;
    public bool inTransportGate;

    public float noControlTimer;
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
    public float mouseMoveFactor;
    public float accFactor;

    public int collisionGroundCount;
    public int groundLayer;
    /// <summary>
    /// Not referenced in this class's code.
    /// </summary>
    public GameObject deathEffect;


    public int enemyLayer;

    public float accFilter;
    public bool useMouse;
    private float inputAccX;
    public bool onWall;

    void Awake()
    {
        S = this;
        // Overwrites any inspector value with the layer named Ground.
        groundLayer = LayerMask.NameToLayer("Ground");
    }

    void OnDestroy()
    {
        S = null;
    }

    // Start is called before the first frame update
    void Start()
    {
        lastMousePosition = Input.mousePosition;

        StageCamera.S.jumperMaxY = transform.position.y;
    }

    private Vector3 lastMousePosition;

    // Update is called once per frame
    void Update()
    {
        if (collisionGroundCount == 0)
        {
            // Tilt is always filtered here: each frame moves inputAccX the fraction accFilter
            // toward the device tilt.
            inputAccX = Mathf.Lerp (inputAccX, Input.acceleration.x, accFilter);
            // Later sources overwrite earlier ones: tilt, then mouse, touch pad and keyboard, so a
            // pressed key wins.
            preferSpeedH = inputAccX * accFactor;

            if (useMouse)
            {
                Vector3 delta = Input.mousePosition - lastMousePosition;
                preferSpeedH = delta.x * mouseMoveFactor;
            }

            if (PlayerDataManager.S.playerData.useTouchPad) 
            {                
                if(TouchPad.S.touchLeft)
                {
                    preferSpeedH = -maxSpeedH;
                }
                if(TouchPad.S.touchRight)
                {
                    preferSpeedH = maxSpeedH;
                }
            }
            if (Input.GetAxisRaw("Horizontal") >= 0.5f) 
            {                
                preferSpeedH = maxSpeedH;
            }
            if (Input.GetAxisRaw ("Horizontal") <= -0.5f) 
            {
                preferSpeedH = -maxSpeedH;
            }

            if (preferSpeedH > 0)
            {
                faceX = 1;
            }
            if (preferSpeedH < 0)
            {
                faceX = -1;
            }

            // faceX starts at 0 unless set in the inspector, which leaves the flip unchanged.
            if (faceX > 0)
            {
                sr.flipX = false;
            }
            else if (faceX < 0)
            {
                sr.flipX = true;
            }
        }

        lastMousePosition = Input.mousePosition;

        if (invincibleTimer > 0)
        {
            invincibleTimer -= Time.deltaTime;

            invincibleColorChangeTimer += Time.deltaTime;
            if (invincibleColorChangeTimer > invincibleColorChangeInterval)
            {
                invincibleColorChangeTimer = 0;
                // Post-increment shows the current colour, then advances, e.g. 3 colours and index
                // 4 shows element 1.
                sr.color = invincibleColorArray[invincibleColorIndex++ % invincibleColorArray.Length];
            }
        }
        else
        {
            // Each non-invincible frame clears a negative leftover, restores colour 0 and stops
            // the star effect.
            invincibleTimer = 0;
            sr.color = invincibleColorArray[0];
            starEffect.Stop();
        }

        if (noControlTimer > 0)
        {
            noControlTimer -= Time.deltaTime;
            if (noControlTimer < 0)
            {
                // Clamped to exactly 0 because FixedUpdate steers only when the timer equals 0.
                noControlTimer = 0;
            }
        }
    }
    
    public void NoControl(float time)
    {
        noControlTimer = time;
    }

    /// <summary>
    /// Ignored while invincible; otherwise only reports to the director, keeping no death state
    /// here.
    /// </summary>
    public void Die()
    {
        if (invincibleTimer > 0)
        {
            return;
        }

        StageDirector.S.OnJumperDie ();
    }

    /// <summary>
    /// Has no invincibility check; FixedUpdate calls it only when not invincible.
    /// </summary>
    public void FallDie()
    {
        StageDirector.S.OnJumperDie ();
    }
    
    /// <summary>
    /// The wall flag used here is set by the collision callbacks, not computed in this step.
    /// </summary>
    void FixedUpdate()
    {        
        Vector2 velocity = selfRigidbody.velocity;

        // 着陆、运动等状态切换逻辑

        if (noControlTimer == 0)
        {
            preferSpeedH = Mathf.Clamp(preferSpeedH, -maxSpeedH, maxSpeedH);
            // Proportional steering, e.g. wanted 4, current 1, forceFactor 10 gives 30 before the
            // ±maxForceH clamp.
            float force_h = (preferSpeedH - velocity.x) * forceFactor;
            force_h = Mathf.Clamp(force_h, -maxForceH, maxForceH);
            
            selfRigidbody.AddForce(new Vector2(force_h, 0), ForceMode2D.Force);
        }
        

        // wall state
        if (onWall)
        {
            velocity.x = 0;
        }
        selfRigidbody.velocity = velocity;

        
        // 限制水平位移范围
        Vector3 position = transform.position;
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

        // 死亡逻辑
        float jumperY = position.y;
        // Below the camera bottom while invincible, Jump is reapplied every physics step.
        if (jumperY <StageCamera.S.transform.position.y - StageCamera.S.cameraComponent.orthographicSize && invincibleTimer > 0)
        {
            Jump();
        }        
        // Death waits until one unit below the camera bottom, e.g. camera y 10, size 5 gives death
        // below 4.
        if (jumperY < StageCamera.S.transform.position.y - StageCamera.S.cameraComponent.orthographicSize - 1 && invincibleTimer <= 0)
        {
            FallDie();
        }

        float sqrClayReleaseForce = clayReleaseForce * clayReleaseForce;
        // Squared values are compared; strain above clayReleaseForce frees the jumper.
        if (clayJoint.reactionForce.sqrMagnitude > sqrClayReleaseForce)
        {
            ReleaseClay();
        }
    }

    /// <summary>
    /// Replaces only the vertical speed with jumpSpeed.
    /// </summary>
    public void Jump()
    {
        Vector2 velocity = selfRigidbody.velocity;
        velocity.y = jumpSpeed;
        selfRigidbody.velocity = velocity;
    }
    
    /// <summary>
    /// Shared by both collision callbacks; contacts past 32 are not returned.
    /// </summary>
    ContactPoint2D[] contacts = new ContactPoint2D[32];

    /// <summary>
    /// Each step of contact, the wall flag is rebuilt from the contacts. The first floor contact in
    /// Jump state bounces and returns; a cloud ends the loop with no bounce, so clouds bounce only
    /// on first contact.
    /// </summary>
    private void OnCollisionStay2D(Collision2D c)
    {
        // 着陆逻辑
        int count = c.GetContacts(contacts);
        onWall = false;

        for (int i = 0; i < count; i++)
        {
            if (contacts[i].normal.y > 0.707f)
            {
                if (jumperState == JumperState.Jump)
                {
                    if (c.collider.CompareTag("PlatformCloud"))
                    {
                        break;
                    }

                    Jump();
                    
                    return;
                }
            }

            else if (faceX * contacts[i].normal.x < 0)
            {
                onWall = true;
            }
        }
    }

    /// <summary>
    /// Enemy contact calls Die, and the landing checks still run afterwards.
    /// </summary>
    void OnCollisionEnter2D (Collision2D c)
    {
        int layer = c.collider.gameObject.layer;
        
        if (layer == enemyLayer)
        {
            Die();
        }

        // 着陆逻辑
        int count = c.GetContacts(contacts);

        for (int i = 0; i < count; i++)
        {
            if (contacts[i].normal.y > 0.707f)
            {
                if (jumperState == JumperState.Jump)
                {
                    if (c.collider.CompareTag("PlatformCloud"))
                    {
                        // A cloud bounces the jumper only while it is not rising, and fades out.
                        if (selfRigidbody.velocity.y <= 0)
                        {
                            c.collider.GetComponent<PlatformCloudBhr>().FadeOut();
                            Jump();
                        }
                    }

                    // Other floors end the loop here without bouncing; OnCollisionStay2D handles
                    // their bounce.
                    break;
                }
            }

            else if (faceX * contacts[i].normal.x < 0)
            {
                onWall = true;
            }
        }
    }

    void OnTriggerEnter2D (Collider2D c)
    {
        int layer = c.gameObject.layer;

        if (layer == enemyLayer)
        {
            Die();
        }
    }

    void OnCollisionExit2D (Collision2D c)
    {
        onWall = false;
    }

    /// <summary>
    /// Costs nothing and restarts the full duration even while already invincible.
    /// </summary>
    public void Invincible ()
    {
        invincibleTimer = invincibleDuration;
        starEffect.Play ();
    }

    public void ReleaseClay()
    {
        if (clayJoint.connectedBody != null)
        {
            clayJoint.connectedBody = null;
            clayJoint.enabled = false;
            // Frees the jumper and bounces it up at once.
            Jump();
        }
    }

    public void AttachClay(ClayBhr clayBhr)
    {
        clayJoint.enabled = true;
        clayJoint.connectedBody = clayBhr.selfRigidbody;
    }
}
