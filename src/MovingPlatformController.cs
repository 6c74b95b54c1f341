/*
 * Platform that moves through platformPathPoints, given as local positions, by setting its
 * Rigidbody2D velocity each physics step under one of three schemes picked by movingScheme.
 * Triggered, which gems call, toggles motion in schemes 1 and 3 and starts a single leg in scheme
 * 2. A point counts as reached when the remaining distance is shorter than one step of travel, and
 * the platform is then snapped exactly onto it.
 */
using System.Collections.Generic;
using UnityEngine;

public class MovingPlatformController : MonoBehaviour
{
    public List<Vector3> platformPathPoints = new List<Vector3>();
    private bool isPositiveDirection = true;
    private int nextPointIdx;

    private Vector3 nextTargetPoint;
    private Vector2 lastPosition;

    private Rigidbody2D rb;

    public bool isMoving;
    private bool justTriggered;

    public float movingSpeed = 1.0f;

    [Range(1, 3)]
    public int movingScheme = 1;
    // 1: Back-and-Forth & Toggle (Moving or Not)
    // 2: Back-and-Forth & GoThrough (Moving or Not)
    // 3: Cycle & Toggle (Moving or Not)

    // Start is called before the first frame update
    void Start()
    {
        // With fewer than two points the platform keeps its position, and nextTargetPoint stays at
        // its default zero vector.
        if (platformPathPoints.Count > 1)
        {
            transform.localPosition = platformPathPoints[0];
            nextTargetPoint = platformPathPoints[1];
            nextPointIdx = 1;
        }

        rb = transform.GetComponent<Rigidbody2D>();
    }

    private void FixedUpdate()
    {
        if (movingScheme == 1)
        {
            UpdateScheme1();
        }

        if (movingScheme == 2)
        {
            UpdateScheme2();
        }

        if (movingScheme == 3)
        {
            UpdateScheme3();
        }
    }

    private void UpdateScheme1()
    {
        if (!isMoving)
        {
            rb.velocity = Vector2.zero;
            return;
        }
        else if (Vector3.Magnitude(nextTargetPoint - transform.localPosition) < movingSpeed * Time.fixedDeltaTime)
        {
            transform.localPosition = nextTargetPoint;
            if (isPositiveDirection)
            {
                nextPointIdx++;

                // Ping-pong turn: with three points the index runs 0, 1, 2, then 3 becomes 1 and
                // the direction reverses; on the way back, -1 becomes 1.
                if (nextPointIdx >= platformPathPoints.Count)
                {
                    nextPointIdx = platformPathPoints.Count - 2;
                    isPositiveDirection = false;
                }
                nextTargetPoint = platformPathPoints[nextPointIdx];
            }
            else
            {
                nextPointIdx--;

                if (nextPointIdx < 0)
                {
                    nextPointIdx = 1;
                    isPositiveDirection = true;
                }
                nextTargetPoint = platformPathPoints[nextPointIdx];
            }
        }
        else
        {
            rb.velocity = (nextTargetPoint - transform.localPosition).normalized * movingSpeed;
        }
    }

    private void UpdateScheme2()
    {
        // Scheme 2 moves one leg per trigger: a pending trigger starts motion, and arrival stops
        // it and clears the trigger. A trigger received while already moving is used up by the
        // current leg.
        if (!isMoving && justTriggered)
        {
            isMoving = true;
        }

        if (!isMoving)
        {
            rb.velocity = Vector2.zero;
            return;
        }

        if (Vector3.Magnitude(nextTargetPoint - transform.localPosition) < movingSpeed * Time.fixedDeltaTime)
        {
            transform.localPosition = nextTargetPoint;
            if (isPositiveDirection)
            {
                nextPointIdx++;

                if (nextPointIdx >= platformPathPoints.Count)
                {
                    nextPointIdx = platformPathPoints.Count - 2;
                    isPositiveDirection = false;
                }
                nextTargetPoint = platformPathPoints[nextPointIdx];
            }
            else
            {
                nextPointIdx--;

                if (nextPointIdx < 0)
                {
                    nextPointIdx = 1;
                    isPositiveDirection = true;
                }
                nextTargetPoint = platformPathPoints[nextPointIdx];
            }

            isMoving = false;
            justTriggered = false;
            rb.velocity = Vector2.zero;
            return;
        }
        
        rb.velocity = (nextTargetPoint - transform.localPosition).normalized * movingSpeed;
    }

    private void UpdateScheme3()
    {
        if (!isMoving)
        {
            rb.velocity = Vector2.zero;
            return;
        }
        else if (Vector3.Magnitude(nextTargetPoint - transform.localPosition) < movingSpeed * Time.fixedDeltaTime)
        {
            transform.localPosition = nextTargetPoint;

            // Cycle: after the last point the platform heads straight back to point 0.
            nextPointIdx++;
            if (nextPointIdx >= platformPathPoints.Count)
            {
                nextPointIdx = 0;
                isPositiveDirection = false;
            }
            nextTargetPoint = platformPathPoints[nextPointIdx];
        }
        else
        {
            rb.velocity = (nextTargetPoint - transform.localPosition).normalized * movingSpeed;
        }
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.cyan;
        // Draws the segments between consecutive points; the closing segment that scheme 3 travels
        // is not drawn.
        for (int i = 0; i < platformPathPoints.Count - 1; i++)
        {
            Gizmos.DrawLine(platformPathPoints[i], platformPathPoints[i + 1]);
        }
    }

    public void Triggered()
    {
        // Changing movement status
        if (movingScheme == 1 || movingScheme == 3)
        {
            isMoving = !isMoving;
        }
        justTriggered = true;
    }
}
