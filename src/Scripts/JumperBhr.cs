/*
 * Drives the player character in a vertically scrolling stage. Update merges tilt, mouse, touch
 * pad and keyboard into a wanted horizontal speed and a facing, runs the invincibility colour
 * cycle and counts down the no-control timer. FixedUpdate turns that speed into a clamped force,
 * bounces on floors found by a foot box cast, wraps x between the side edges, and rescues or kills
 * the jumper when it drops below the camera. Save applies hp, play, star and bean changes to the
 * shared player data and stage UI outside test mode. A clay joint can hold and confuse the jumper
 * until its reaction force passes a threshold.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Only Jump is tested by the shown landing checks; they bounce only in that state.
/// </summary>
public enum JumperState {Air, Jump};

[SelectionBase]
public class JumperBhr : MonoBehaviour
{
    /// <summary>
    /// Set in Awake and cleared in OnDestroy, so it is null before the jumper wakes and after it is
    /// destroyed.
    /// </summary>
    public static JumperBhr S { get; private set; }
    
    public ParticleSystem starEffect;
    public float outScreenDie = 0.2f;
    public float outScreenJump = 1.5f;
    /// <summary>
    /// Multiplier on jumpSpeed in Jump; FixedUpdate sets it to outScreenJump while an invincible
    /// jumper is below the camera bottom, and back to 1 otherwise.
    /// </summary>
    private float outScreenJumpY = 1.5f;

    /// <summary>
    /// Seconds of invincibility left; while positive, Die and the fall death are skipped.
    /// </summary>
    public float invincibleTimer;
    public float invincibleDuration;
    /// <summary>
    /// Grows without bound; the array index is taken modulo the array length.
    /// </summary>
    public int invincibleColorIndex;
    /// <summary>
    /// Must hold at least one colour, because element 0 is written to the sprite every frame when
    /// not invincible.
    /// </summary>
    public Color[] invincibleColorArray;
    public float invincibleColorChangeTimer;
    public float invincibleColorChangeInterval;
    
    public JumperState jumperState;
    public bool inTransportGate;

    /// <summary>
    /// While above zero, FixedUpdate applies no steering force; Update clamps it to exactly 0 so
    /// the == 0 test there can pass again.
    /// </summary>
    public float noControlTimer;
    /// <summary>
    /// Holds +1 or -1 from the last nonzero wanted speed, and also decides which side's contacts
    /// count as a wall.
    /// </summary>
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

    /// <summary>
    /// Input and facing are read in Update only while this is 0.
    /// </summary>
    public int collisionGroundCount;
    public int groundLayer;

    private Animator animator;
    public int enemyLayer;
    public int enemyVoidLayer;
    
    public Vector2 footOffset;
    public Vector2 footSize;
    public LayerMask footLayerMask;

    public float accFilter;
    public bool useMouse;
    public bool useAcc;
    private float inputAccX;
    public bool onWall;
    /// <summary>
    /// Cleared by Die and FallDie; Invincible does nothing while it is false, and Save("play") sets
    /// it back to true when stars remain.
    /// </summary>
    public bool notDie = true;

    void Awake()
    {
        S = this;
        // Overwrites any value set in the inspector with the layer named Ground.
        groundLayer = LayerMask.NameToLayer("Ground");
        // The Animator sits on the sprite's own object, so sr must be assigned before Awake runs.
        animator = sr.GetComponent<Animator> ();
    }

    void OnDestroy()
    {
        S = null;
    }

    // Start is called before the first frame update
    void Start()
    {
        // Seeds the previous mouse position so the first frame's mouse delta is zero rather than
        // the whole cursor position.
        lastMousePosition = Input.mousePosition;

        StageCamera.S.jumperMaxY = transform.position.y;
        if(StageDirector.S.test == true)
        {
            // In test mode the spawn point is handed to the director.
            StageDirector.S.testStartPos = transform.position;
        }
    }

    private Vector3 lastMousePosition;

    // Update is called once per frame
    void Update()
    {
        if (collisionGroundCount == 0)
        {
            if (useAcc) {
                // Low-pass filter: each frame inputAccX moves the fraction accFilter toward the
                // tilt, e.g. old 0, tilt 0.5, accFilter 0.2 gives 0.1. With useAcc off it keeps
                // its last value, initially 0.
                inputAccX = Mathf.Lerp (inputAccX, Input.acceleration.x, accFilter);
            }
            
            // Sources are applied in order, each overwriting the last: tilt, then mouse, then
            // touch pad, then keyboard axis, so a pressed key wins.
            preferSpeedH = inputAccX * accFactor;

            if (useMouse)
            {
                Vector3 delta = Input.mousePosition - lastMousePosition;
                // Horizontal mouse movement since the previous frame, scaled; a still mouse gives
                // 0, which replaces the tilt value.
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

            // A zero wanted speed changes neither branch, so the jumper keeps its last facing.
            if (preferSpeedH > 0)
            {
                faceX = 1;
            }
            if (preferSpeedH < 0)
            {
                faceX = -1;
            }

            // Child objects are looked up by name every frame; the sunglasses show only while
            // passFlag is set.
            sr.transform.Find ("SunGlasses").gameObject.SetActive(PlayerDataManager.S.playerData.passFlag);

            // Facing right unflips the body and puts crown and sunglasses at x 0.18 and 0.12;
            // facing left mirrors them to -0.18 and -0.12, keeping their y. With faceX still 0,
            // neither branch runs.
            if (faceX > 0)
            {
                sr.flipX = false;

                sr.transform.Find ("Crown").GetComponent<SpriteRenderer>().flipX = false;
                sr.transform.Find ("Crown").localPosition = new Vector3 (0.18f, sr.transform.Find ("Crown").localPosition.y, 0f);
                sr.transform.Find ("SunGlasses").GetComponent<SpriteRenderer>().flipX = false;
                sr.transform.Find ("SunGlasses").localPosition = new Vector3 (0.12f, sr.transform.Find ("SunGlasses").localPosition.y, 0f);
            }
            else if (faceX < 0)
            {
                sr.flipX = true;

                sr.transform.Find ("Crown").GetComponent<SpriteRenderer>().flipX = true;
                sr.transform.Find ("Crown").localPosition = new Vector3 (-0.18f, sr.transform.Find ("Crown").localPosition.y, 0f);
                sr.transform.Find ("SunGlasses").GetComponent<SpriteRenderer>().flipX = true;
                sr.transform.Find ("SunGlasses").localPosition = new Vector3 (-0.12f, sr.transform.Find ("SunGlasses").localPosition.y, 0f);
            }
        }

        // Updated every frame, even when input is skipped, so a delta never spans the skipped
        // frames.
        lastMousePosition = Input.mousePosition;

        if (invincibleTimer > 0)
        {
            invincibleTimer -= Time.deltaTime;

            invincibleColorChangeTimer += Time.deltaTime;
            if (invincibleColorChangeTimer > invincibleColorChangeInterval)
            {
                invincibleColorChangeTimer = 0;
                // Post-increment picks the current colour, then advances; e.g. with 3 colours and
                // index 4, element 1 is shown and index becomes 5.
                sr.color = invincibleColorArray[invincibleColorIndex++ % invincibleColorArray.Length];
            }
        }
        else
        {
            // Runs every frame while not invincible: clears a negative leftover, restores colour 0
            // and stops the star effect.
            invincibleTimer = 0;
            sr.color = invincibleColorArray[0];
            starEffect.Stop();
        }

        if (noControlTimer > 0)
        {
            noControlTimer -= Time.deltaTime;
            if (noControlTimer < 0)
            {
                noControlTimer = 0;
            }
        }

        // Between -0.1 and 0.1 the jump flag keeps its previous value, so a brief pause at the top
        // of a jump doesn't flicker the animation.
        if (selfRigidbody.velocity.y > 0.1f) {
            animator.SetBool ("jump", true);
        } else if (selfRigidbody.velocity.y < -0.1f) {
            animator.SetBool ("jump", false);
        }
        animator.SetBool ("invincible", 0 < invincibleTimer);
    }
    
    /// <summary>
    /// Replaces any remaining time rather than adding to it.
    /// </summary>
    public void NoControl(float time)
    {
        noControlTimer = time;
    }

    /// <summary>
    /// Ignored while invincible; otherwise plays the hit animation, marks the jumper dead and
    /// reports to the director.
    /// </summary>
    public void Die()
    {
        if (invincibleTimer > 0)
        {
            return;
        }

        animator.SetTrigger ("hit");
        notDie = false;
        StageDirector.S.OnJumperDie ();
    }

    /// <summary>
    /// Has no invincibility check of its own; FixedUpdate calls it only when invincibleTimer is at
    /// most 0.
    /// </summary>
    public void FallDie()
    {
        animator.SetTrigger ("hit");
        notDie = false;
        StageDirector.S.OnJumperDie ();
    }

    /// <summary>
    /// Returns false in test mode and for unknown types. The hp branch only updates the UI and
    /// returns true in every case: deathCount -1 shows -1; deathCount at or above hpCount shows the
    /// remaining value and alert 1; otherwise it shows hpCount - deathCount, e.g. 3 - 1 = 2.
    /// </summary>
    public bool Save(string type, int count)
    {
        if (StageDirector.S.test == false) 
        {
            if (type == "hp") 
            {
                if (PlayerDataManager.S.playerData.deathCount == -1) {
                    StageUI.S.ChangeUICount ("hp", -1);
                    return true;
                } else if (PlayerDataManager.S.playerData.deathCount >= PlayerDataManager.S.playerData.hpCount) {
                    StageUI.S.ChangeUICount ("hp", PlayerDataManager.S.playerData.hpCount - PlayerDataManager.S.playerData.deathCount);
                    StageUI.S.ShowAlertPanel (1);
                    return true;
                } else if (PlayerDataManager.S.playerData.deathCount < PlayerDataManager.S.playerData.hpCount || count < 0) {
                    StageUI.S.ChangeUICount ("hp", PlayerDataManager.S.playerData.hpCount - PlayerDataManager.S.playerData.deathCount);
                    return true;
                }
            } 
            else if (type == "play") 
            {
                // With maxPlayCount 8, play is allowed while playCount is below 7, e.g. 6 becomes
                // 7 and is saved; the next call is refused. A refusal shows the tip panel if stars
                // remain, else alert 0, and returns false.
                if (PlayerDataManager.S.playerData.playCount < maxPlayCount - 1) {
                    PlayerDataManager.S.playerData.playCount += count;
                    PlayerDataManager.S.SavePlayerData ();
                    return true;
                } else if (PlayerDataManager.S.playerData.starCount > 0) {
                    notDie = true;
                    StageUI.S.ShowTipPanel ();
                } else if (PlayerDataManager.S.playerData.starCount <= 0) {
                    StageUI.S.ShowAlertPanel (0);
                }
                return false;
            } 
            else if (type == "star") 
            {
                // Succeeds whenever at least one star is held, subtracting count and saving; the
                // UI is refreshed either way.
                if (PlayerDataManager.S.playerData.starCount > 0) {
                    PlayerDataManager.S.playerData.starCount -= count;
                    PlayerDataManager.S.SavePlayerData ();
                    StageUI.S.ChangeUICount ("star", PlayerDataManager.S.playerData.starCount);
                    return true;
                } else {
                    StageUI.S.ChangeUICount ("star", PlayerDataManager.S.playerData.starCount);
                    return false;
                }
            } 
            else if (type == "bean") 
            {
                // The old count is kept so the UI coroutine can animate from it by count; this
                // branch still ends at the final return false.
                int tempBeanCount = PlayerDataManager.S.playerData.beanCount;
                PlayerDataManager.S.playerData.beanCount += count;
                PlayerDataManager.S.SavePlayerData ();
                StageUI.S.StartCoroutine(StageUI.S.ChangeBeanUI (tempBeanCount, count));
            }
        }

        return false;
    }

    private int maxPlayCount = 8;

    private void OnCollisionStay2D(Collision2D c)
    {

    }
    
    /// <summary>
    /// Sets only the vertical speed, keeping horizontal motion; the sound is skipped while
    /// confused.
    /// </summary>
    public void Jump()
    {
        Vector2 velocity = selfRigidbody.velocity;
        velocity.y = jumpSpeed * outScreenJumpY;
        selfRigidbody.velocity = velocity;

        if (notConfused)
        {
            PlaySetAudio (jumpAudio);
        }
    }

    /// <summary>
    /// Reused buffer for the foot box cast; hits past 16 are not returned.
    /// </summary>
    RaycastHit2D[] footResults = new RaycastHit2D[16];
    void FixedUpdate()
    {
        Vector2 velocity = selfRigidbody.velocity;
        Vector2 position = transform.position;

        // 着陆、运动等状态切换逻辑
        
        // foot trigger
        onWall = false;
        // Casts the foot box 0.02 units downward against footLayerMask, catching surfaces at or
        // just under the feet.
        int footCount = Physics2D.BoxCastNonAlloc(position + footOffset, footSize, 0, Vector2.down, footResults, 0.02f, footLayerMask.value);
        for (int i = 0; i < footCount; i++)
        {
            // A normal with y above 0.707 (about 45 degrees) counts as floor; steeper surfaces go
            // to the wall test.
            if (footResults[i].normal.y > 0.707f)
            {
                if (jumperState == JumperState.Jump)
                {
                    // A cloud bounces the jumper only while it is not rising, then fades out;
                    // rising through one does nothing.
                    if (footResults[i].collider.CompareTag("PlatformCloud"))
                    {
                        if (velocity.y <= 0)
                        {
                            velocity.y = jumpSpeed;
                            footResults[i].collider.GetComponent<PlatformCloudBhr>().FadeOut();
                            break;
                        }
                    }
                    else
                    {
                        // Any other floor always bounces; when confused the loop ends before the
                        // sound.
                        velocity.y = jumpSpeed;
                        if (notConfused == false)
                        {
                            break;
                        }
                        PlaySetAudio (jumpAudio);
                    }
                    // The first floor hit in Jump state ends the loop, so later hits, including
                    // wall checks, are skipped.
                    break;
                }
            }
            else
            {
                // A wall is a surface whose normal opposes the facing, e.g. faceX 1 and normal.x
                // -1 for a wall on the right.
                if (faceX * footResults[i].normal.x < 0)
                {
                    onWall = true;
                }
            }
        }
        
        // Proportional steering toward the wanted speed: e.g. wanted 4, current 1, forceFactor 10
        // gives 30, then clamped to ±maxForceH.
        if (noControlTimer == 0) {
            preferSpeedH = Mathf.Clamp(preferSpeedH, -maxSpeedH, maxSpeedH);
            float force_h = (preferSpeedH - velocity.x) * forceFactor;
            force_h = Mathf.Clamp(force_h, -maxForceH, maxForceH);
            
            selfRigidbody.AddForce(new Vector2(force_h, 0), ForceMode2D.Force);
        }
        

        // wall state
        if (onWall)
        {
            // Zeroes horizontal speed in the copy that is written back to the body.
            velocity.x = 0;
        }
        selfRigidbody.velocity = velocity;

        
        // 限制水平位移范围
        if (position.x > 5.8f)
        {
            // Crossing either side edge at ±5.8 moves the jumper to the opposite edge.
            position.x = -5.8f;
        }
        if (position.x < -5.8f)
        {
            position.x = 5.8f;
        }

        transform.position = position;

        // 死亡逻辑
        float jumperY = position.y;
        // The camera bottom is its y minus the orthographic half-height. While below it and
        // invincible, the boosted Jump is applied every physics step.
        if (jumperY < StageCamera.S.transform.position.y - StageCamera.S.cameraComponent.orthographicSize)
        {
            if (invincibleTimer > 0)
            {
                outScreenJumpY = outScreenJump;
                Jump ();
            } 
            else
            {
                outScreenJumpY = 1f;
            }
        } 
        else
        {
            outScreenJumpY = 1f;
        }
        // The death line sits outScreenDie above the camera bottom, e.g. camera y 10, size 5,
        // outScreenDie 0.2 gives death below 5.2.
        if (jumperY < StageCamera.S.transform.position.y - StageCamera.S.cameraComponent.orthographicSize + outScreenDie && invincibleTimer <= 0)
        {
            FallDie();
        }

        // Squared magnitudes are compared, so no square root is needed; strain above
        // clayReleaseForce frees the jumper.
        float sqrClayReleaseForce = clayReleaseForce * clayReleaseForce;
        if (clayJoint.reactionForce.sqrMagnitude > sqrClayReleaseForce)
        {
            ReleaseClay();
        }
    }

    /// <summary>
    /// Touching a body on either enemy layer kills the jumper unless it is invincible.
    /// </summary>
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

    /// <summary>
    /// Ending any contact clears the wall flag; the next FixedUpdate recomputes it anyway.
    /// </summary>
    void OnCollisionExit2D (Collision2D c)
    {
        onWall = false;
    }

    /// <summary>
    /// Works only while alive and while the star effect is stopped. Saving one star starts the
    /// timer, sound and effect; failure, including test mode, shows alert 0.
    /// </summary>
    public void Invincible ()
    {
        if (notDie == true) 
        {
            if (starEffect.isPlaying == false) {
                if (Save ("star", 1)) {
                    PlaySetAudio (starAudio);
                    invincibleTimer = invincibleDuration;
                    starEffect.Play ();
                } else {
                    StageUI.S.ShowAlertPanel (0);
                }
            }
        }
    }

    /// <summary>
    /// Confusion is cleared before Jump, so the release jump plays its sound.
    /// </summary>
    public void ReleaseClay()
    {
        if (clayJoint.connectedBody != null)
        {
            animator.SetBool ("confuse", false);
            notConfused = true;
            
            clayJoint.connectedBody = null;
            clayJoint.enabled = false;
            Jump();
        }
    }

    /// <summary>
    /// While attached, the jumper is confused, so jump sounds are suppressed.
    /// </summary>
    public void AttachClay(ClayBhr clayBhr)
    {
        animator.SetBool ("confuse", true);
        notConfused = false;
        
        clayJoint.enabled = true;
        clayJoint.connectedBody = clayBhr.selfRigidbody;
    }

    public void PlayerBeConfused(bool flag)
    {
        animator.SetBool ("confuse", flag);
        notConfused = !flag;
    }

    /// <summary>
    /// False while stuck to clay or confused; gates jump sounds.
    /// </summary>
    bool notConfused = true;

    /// <summary>
    /// Reached through SendMessage from the laser scripts; invincibility still protects.
    /// </summary>
    public void OnLaser()
    {
        Die();
    }

    /// <summary>
    /// Draws the foot box at the start of its downward cast.
    /// </summary>
    private void OnDrawGizmos()
    {
        Gizmos.DrawWireCube(transform.position + (Vector3) footOffset, footSize);
    }

    [Header("MusicSetting")]
    public AudioClip jumpAudio;
    public AudioClip dieAudio;
    public AudioClip starAudio;
    public AudioClip beanAudio;

    public void PlaySetAudio(AudioClip audio)
    {
        AudioManager.Instance.PlaySound(audio);
    }
}
