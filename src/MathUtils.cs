using UnityEngine;

public static class MathUtils
{
    public static bool isLayerInLayerMask(int layer, LayerMask layerMask)
    {
        return ((1 << layer) & layerMask) != 0;
    }

    public static bool NearlyEqual(float x, float y)
    {
        if (Mathf.Abs(x - y) < 0.01f)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// The grid point with whole-unit x and y nearest to the position.
    /// </summary>
    public static Vector2 FindNearestGrid(Vector3 position)
    {
        return new Vector2(Mathf.Round(position.x), Mathf.Round(position.y));
    }
}
