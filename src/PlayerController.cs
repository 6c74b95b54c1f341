/*
 * Moves the player with a Rigidbody2D in FixedUpdate, driven by keyboard axes and the on-screen
 * flags in PlayerInput. Short shape casts decide whether the body is grounded, against a wall or
 * riding a moving platform. Update only latches the jump key into PlayerInput.m_JumpDown and
 * triggers death when the map bounds are left; a press made between physics steps is kept until
 * FixedUpdate handles it. Gravity is switched off while standing and restored when airborne or
 * jumping. Die stops movement, cancels a gesture in progress and asks the LevelController to
 * restart 1.5 s later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class PlayerController : MonoBehaviour
{
    Rigidbody2D rb;
    PlayerInput playerInput;

    private bool isOnGround;

    [HideInInspector]
    public bool isDead = false;

    Vector2 velocity = Vector2.zero;
    public float moveSpeed = 3.0f;
    public float jumpInitSpeed = 5.0f;
    public bool isFacingRight = true;
    private Vector2 initPos;
    private GameObject visual;
    private LevelController levelController;
    private LayerMask platformLayer;
    public PhysicsMaterial2D hugeFriction;
    public PhysicsMaterial2D zeroFriction;
    private bool isJumping = false;
    private Animator animator;
    private MapBounds mapBounds;
    private Bounds bounds;

    private float jumpCoolDown = 0.0f;
    private float initGravityScale;
    private bool isBlockingControls = false;
    private AudioManager audioManager;

    // Start is called before the first frame update
    void Start()
    {
        rb = gameObject.GetComponent<Rigidbody2D>();
        visual = transform.Find("Visual").gameObject;
        platformLayer = LayerMask.GetMask("Platform", "MovingPlatform");
        animator = GetComponent<Animator>();
        mapBounds = GameObject.Find("GameAssets/MapBounds").GetComponent<MapBounds>();
        bounds = mapBounds.bounds;
        initPos = transform.localPosition;
        // Stored so gravity can be restored after FixedUpdate zeroes it while standing.
        initGravityScale = rb.gravityScale;

        playerInput = GameObject.Find("GameManagement/Controllers/PlayerInput").GetComponent<PlayerInput>();
        levelController = GameObject.Find("GameManagement/Controllers/LevelController").GetComponent<LevelController>();
        audioManager = GameObject.Find("AudioManager").GetComponent<AudioManager>();
    }

    // Update is called once per frame
    void Update()
    {
        // Keep the key press until the next physics step takes it (none while paused)
        if (Input.GetKeyDown(KeyCode.Space) && Time.timeScale > 0)
        {
            playerInput.m_JumpDown = true;
        }

        // Check if out of bounds
        if (mapBounds.IsOutOfBounds(transform.position) && !isDead)
        {
            Die();
        }
    }


    void FixedUpdate()
    {


        // cooldown timer
        if (jumpCoolDown > 0)
        {
            jumpCoolDown -= Time.fixedDeltaTime;
        }

        if (isDead) return;


        if (levelController.currentMode == GameMode.Tutorial)
        {
            // Tutorial mode freezes horizontal motion but keeps vertical velocity, so the player
            // still falls and lands.
            rb.velocity = new Vector2(0, rb.velocity.y);
            animator.SetBool("IsWalking", false);
            return;
        }

        // Get inputs
        velocity = rb.velocity;
        // A fractional raw axis, as from an analog stick, matches none of the three checks and
        // keeps the current x velocity unless a screen button is held.
        if (Input.GetAxisRaw("Horizontal") == 1 || playerInput.m_RightDown)
        {
            velocity.x = moveSpeed;
            visual.transform.localScale = new Vector3(0.3f, 0.3f, 1f);
            isFacingRight = true;

            // Block when touching wall
            if (CheckIfTouchesPlatform(Vector2.right))
            {
                velocity.x = 0;
            }
        }
        else if (Input.GetAxisRaw("Horizontal") == -1 || playerInput.m_LeftDown)
        {
            velocity.x = -moveSpeed;
            visual.transform.localScale = new Vector3(-0.3f, 0.3f, 1f);
            isFacingRight = false;

            // Block when touching wall
            if (CheckIfTouchesPlatform(Vector2.left))
            {
                velocity.x = 0;
            }
        }
        else if (Input.GetAxisRaw("Horizontal") == 0)
        {
            velocity.x = 0;
        }
        if (playerInput.m_JumpDown && jumpCoolDown <= 0)
        {

            // Add vertical speed instead of addForce, disable gravity temporarily
            velocity.y = jumpInitSpeed;
            rb.gravityScale = initGravityScale;

            if (CheckIfTouchesPlatform(Vector2.down))
            {
                audioManager.PlayOnceAudio("Jump");
                animator.SetTrigger("Jump");
            }
            else
            {
                // In the air the press is consumed without effect: vertical speed reverts to the
                // current one, yet the flag is cleared and the cooldown still starts.
                velocity.y = rb.velocity.y;
            }
            playerInput.m_JumpDown = false;
            jumpCoolDown = 0.1f;

        }
        else if (CheckIfTouchesPlatform(Vector2.down) && velocity.y < 0)
        {
            // Landing while falling zeroes both gravity and vertical speed, so the body stays at
            // rest on the platform.
            rb.gravityScale = 0;
            velocity.y = 0;
        }

        // Reset gravity scale after jump


        if (!CheckIfTouchesPlatform(Vector2.down))
        {
            // Any step without ground below restores gravity, which covers walking off an edge
            // where neither the jump nor the landing branch ran.
            rb.gravityScale = initGravityScale;

        }


        rb.velocity = velocity;


        // Special action when on moving platform
        if (CheckIfTouchesMovingPlatform(Vector2.down))
        {
            Vector3 playerVelocity = rb.velocity;
            Vector3 newPos = rb.position;
            // Moves by the platform's velocity plus the player's own, each multiplied by the step:
            // a platform at (2, 0), a player at (3, 0) and a 0.02 s step give a shift of 0.1 to
            // the right.
            rb.MovePosition(newPos + AddVelocityOnMovingPlatform() * Time.fixedDeltaTime + playerVelocity * Time.fixedDeltaTime);
        }


        // Check if walking
        if (velocity.x != 0 && MathUtils.NearlyEqual(velocity.y, 0))
        {
            // Walking shows only with horizontal speed while vertical speed is near zero, so
            // moving sideways in the air shows no walk cycle.
            animator.SetBool("IsWalking", true);

            
        }
        else
        {
            animator.SetBool("IsWalking", false);
        }


    }

  
    /// <summary>
    /// Check if player touches platform at specific direction
    /// </summary>
    public bool CheckIfTouchesPlatform(Vector2 direction)
    {
        // Casts the body's colliders 0.15 units along direction, and the first qualifying hit on
        // the Platform or MovingPlatform layer decides the answer.
        List<RaycastHit2D> results = new List<RaycastHit2D>();
        rb.Cast(direction, results, 0.15F);

        

        if (results.Count != 0)
        {
            foreach (RaycastHit2D r in results)
            {

                
                if (MathUtils.isLayerInLayerMask(r.transform.gameObject.layer, platformLayer))
                {

                    // A moving platform counts only when the player is above its top
                    if (MathUtils.isLayerInLayerMask(r.transform.gameObject.layer, LayerMask.GetMask("MovingPlatform")))
                    {
                        GameObject platform = r.transform.gameObject;


                        // The player's bottom comes from the first BoxCollider2D on this object or
                        // its children. Because the same test applies to sideways casts, a moving
                        // platform beside the player does not count as a wall.
                        float playerBottom = this.GetComponentInChildren<BoxCollider2D>().bounds.min.y;
                        float platformTop = platform.GetComponent<BoxCollider2D>().bounds.max.y;


                        if (playerBottom > platformTop)
                        {
                            return true;
                        }
                        else continue;

                    }
                    else
                    {
                        return true;
                    }

                    
                }




            }
        }


        return false;
        

    }

    public bool CheckIfTouchesMovingPlatform(Vector2 direction)
    {
        
        // Uses the same cast as CheckIfTouchesPlatform, but only MovingPlatform hits count, and
        // only when the player is above the platform's top; other hits are skipped.
        List<RaycastHit2D> results = new List<RaycastHit2D>();
        rb.Cast(direction, results, 0.15F);


        if (results.Count != 0)
        {
            foreach (RaycastHit2D r in results)
            {
                if (MathUtils.isLayerInLayerMask(r.transform.gameObject.layer, LayerMask.GetMask("MovingPlatform")))
                {
                    

                    // A moving platform counts only when the player is above its top
                    GameObject platform = r.transform.gameObject;


                    float playerBottom = this.GetComponentInChildren<BoxCollider2D>().bounds.min.y;
                    float platformTop = platform.GetComponent<BoxCollider2D>().bounds.max.y;


                    if (playerBottom > platformTop)
                    {
                        return true;
                    }

                   
                }
                
            }
        }

        return false;

    }

    /// <summary>
    /// Add the velocity from moving platform to current velocity
    /// </summary>
    public Vector3 AddVelocityOnMovingPlatform()
    {
        // Returns the Rigidbody2D velocity of the first MovingPlatform hit below, without the
        // above-top test, or zero when nothing is hit. FixedUpdate calls it only after
        // CheckIfTouchesMovingPlatform succeeds, and the platform must carry a Rigidbody2D.
        List<RaycastHit2D> results = new List<RaycastHit2D>();
        rb.Cast(Vector2.down, results, 0.15F);


        if (results.Count != 0)
        {



            foreach (RaycastHit2D r in results)
            {


                if (MathUtils.isLayerInLayerMask(r.transform.gameObject.layer, LayerMask.GetMask("MovingPlatform")))
                {
                    return r.transform.GetComponent<Rigidbody2D>().velocity;
                }
            }
        }

        return new Vector3(0,0);

    }

    public void Die()
    {
        // Repeated calls do nothing after the first.
        if (isDead)
        {
            return;
        }

        Debug.Log("PLAYER DIES!");
        animator.SetTrigger("IsDead");
        isDead = true;
        audioManager.PlayOnceAudio("PlayerDeath");


        
        // Restore touch back to normal
        if (levelController.currentMode == GameMode.SpellCasting)
        {
            // The class NULL with score 0 takes EndDrawingGesture's fallback branch, which returns
            // the mode to Normal and undoes the spell-casting animation and audio.
            GameObject.Find("GameManagement/Controllers/SpellCastingController").GetComponent<SpellCastingController>().EndDrawingGesture("NULL", 0f);
        }


        StartCoroutine(LateRestart());

    }

    IEnumerator LateRestart()
    {
        // WaitForSeconds uses scaled time, so the restart takes longer if the game is slowed and
        // does not advance while timeScale is 0.
        yield return new WaitForSeconds(1.5f);
        levelController.Restart();
    }

    
}
