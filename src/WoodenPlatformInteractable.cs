/*
 * Fire plays the base fire effect and then deactivates the platform.
 */
using UnityEngine;

public class WoodenPlatformInteractable : MagicInteractable
{
    public override void OnFireEffect()
    {
        base.OnFireEffect();
        SetInactive();
    }
}
