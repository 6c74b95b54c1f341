/*
 * True when a position leaves the box's x or y range; z is ignored and edges count as inside.
 */
using UnityEngine;

public class MapBounds : MonoBehaviour
{
    public Bounds bounds;

    public bool IsOutOfBounds(Vector3 position)
    {
        return position.x < bounds.min.x || position.x > bounds.max.x
            || position.y < bounds.min.y || position.y > bounds.max.y;
    }
}
