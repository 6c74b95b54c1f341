/*
 * Thorns burn away under fire, and a colliding object whose layer matches the Player mask dies
 * through its PlayerController.
 */
using UnityEngine;

public class ThornInteractable : MagicInteractable
{
    public override void OnFireEffect()
    {
        base.OnFireEffect();
        SetInactive();
    }

    private void OnCollisionEnter2D(Collision2D other)
    {
        if (MathUtils.isLayerInLayerMask(other.gameObject.layer, LayerMask.GetMask("Player")))
        {
            other.gameObject.GetComponent<PlayerController>().Die();
        }
    }
}
