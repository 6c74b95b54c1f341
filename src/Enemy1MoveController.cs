/*
 * Walks a ground enemy back and forth and kills the player on contact. While EnemyInteractable
 * reports it frozen, it stops, drops gravity and disables its collider. Otherwise it reverses when
 * a short body cast finds a platform, obstacle or enemy ahead, or water ahead and below. It walks
 * at moveSpeed while grounded, keeps a fixed sideways drift while airborne, and mirrors its scale
 * to face the way it moves.
 */
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class Enemy1MoveController : MonoBehaviour
{
    public float moveSpeed = 5f;
    Vector2 movingDir;
    [HideInInspector]
    public Vector2 initPos;
    LayerMask collideLayers;
    LayerMask waterLayer;
    Vector3 whiskerLeft = new Vector3(-0.7f, -0.6f, 0);
    Vector3 whiskerRight = new Vector3(0.7f, -0.6f, 0);
    public float magicDropParameter = 2;
    EnemyInteractable enemyInteractable;
    private Rigidbody2D rb;
    float scale;

    // Start is called before the first frame update
    void Start()
    {
        rb = transform.GetComponent<Rigidbody2D>();
        movingDir = Vector2.right;
        initPos = transform.localPosition;
        collideLayers = LayerMask.GetMask(new string[]{"Platform", "Obstacle", "Enemy"});
        waterLayer = LayerMask.GetMask(new string[]{"Water"});
        enemyInteractable = gameObject.GetComponent<EnemyInteractable>();
        scale = transform.localScale.x;
    }

    
    void FixedUpdate()
    {
        if (enemyInteractable != null && enemyInteractable.isFrozen)
        {
            GetComponentInChildren<Collider2D>().enabled = false;
            rb.gravityScale = 0;
            rb.velocity = Vector2.zero;
            return;
        }

        // Later checks override earlier ones. If both sides are blocked, the enemy ends up moving
        // right, and the water checks take precedence over the layer checks.
        if (CheckIfTouchesLayer(Vector2.right)) 
        {
            movingDir = Vector2.left;
        }
        if (CheckIfTouchesLayer(Vector2.left))
        {
            movingDir = Vector2.right;
        }
        
        // The Vector3 whisker becomes a Vector2 direction, so this casts diagonally down and ahead
        // over 0.2 units.
        if (CheckIfTouchesWater(whiskerRight))
        {
            movingDir = Vector2.left;
        }
        if (CheckIfTouchesWater(whiskerLeft))
        {
            movingDir = Vector2.right;
        }

        // While grounded the whole velocity is replaced, so any vertical speed is zeroed, because
        // movingDir has no y.
        if (CheckIfTouchesLayer(Vector2.down)) 
        {
            rb.velocity = movingDir * moveSpeed;
        }
        else if (rb.velocity.x > 0)
        {
            rb.velocity = new Vector2(magicDropParameter, rb.velocity.y);
        }
        else
        {
            rb.velocity = new Vector2(-magicDropParameter, rb.velocity.y);
        }
        
        // A positive x scale is used when moving left and a negative one otherwise.
        if (movingDir == Vector2.left)
        {
            transform.localScale = new Vector3(scale, scale, scale);
        }
        else
        {
            transform.localScale = new Vector3(-scale, scale, scale);
        }
    }

    /// <summary>
    /// Only the first hit on a collidable layer decides the result. If that hit is an enemy, the
    /// result is true only when that enemy's local position lies in the cast direction (dot product
    /// &gt; 0). Later hits are not examined.
    /// </summary>
    public bool CheckIfTouchesLayer(Vector2 direction) 
    {

        List<RaycastHit2D> hitResults = new List<RaycastHit2D>();

        rb.Cast(direction, hitResults, 0.05f);

        if (hitResults.Count != 0)
            {
                foreach (var hitResult in hitResults)
                {
                    if (MathUtils.isLayerInLayerMask(hitResult.transform.gameObject.layer, collideLayers))
                    {
                        if (MathUtils.isLayerInLayerMask(
                            hitResult.transform.gameObject.layer, 
                            LayerMask.GetMask(new string[]{"Enemy"})))
                        {
                            var hitDirection = hitResult.transform.localPosition - transform.localPosition;
                            bool isHitResultOnDirection = Vector2.Dot(
                                hitDirection, 
                                direction
                            ) > 0;
                            if (isHitResultOnDirection)
                                return true;
                            return false;
                        }
                        return true;
                    }
                }
            }
        return false; 
    }

    /// <summary>
    /// Hits on inactive water objects are ignored.
    /// </summary>
    public bool CheckIfTouchesWater(Vector2 direction) 
    {

        List<RaycastHit2D> hitResults = new List<RaycastHit2D>();

        rb.Cast(direction, hitResults, 0.2f);

        if (hitResults.Count != 0)
            {
                foreach (var hitResult in hitResults)
                {
                    if (MathUtils.isLayerInLayerMask(hitResult.transform.gameObject.layer, waterLayer) && hitResult.transform.gameObject.activeSelf)
                    {
                        return true;
                    }
                }
            }
        return false; 
    }

    /// <summary>
    /// Frozen enemies cannot kill. Only an object named exactly "Wizard" is killed.
    /// </summary>
    void OnCollisionEnter2D(Collision2D other) 
    {
        if (enemyInteractable != null && enemyInteractable.isFrozen) return;
        
        if (other.gameObject.name == "Wizard") 
        {
            other.gameObject.GetComponent<PlayerController>().Die();
        }
    }

    void OnDrawGizmos() 
    {
        Gizmos.color = Color.blue;
        Gizmos.DrawLine(transform.position, transform.position + whiskerLeft);
    }

}
