/*
 * Enemy reaction to spells: fire plays the shared fire effect and removes the enemy, with an extra
 * death sound for the one named Unibunny.
 */
using UnityEngine;

public class EnemyInteractable : MagicInteractable
{
    public GameObject iceTemplate;
    public string EnemyName;

    [HideInInspector]
    public bool isFrozen;

    public override void OnFireEffect()
    {
        base.OnFireEffect();
        SetInactive();

        if (EnemyName == "Unibunny")
        {
            audioManager.PlayOnceAudio("UnibunnyDeath");
        }
    }

    public override void OnIceEffect()
    {
        // Ice leaves a block behind: an iceTemplate copy at the snapped grid position plus half a
        // cell, doubled in scale, under the same parent.
        Vector2 pos = MathUtils.FindNearestGrid(transform.position);
        GameObject newIce = Instantiate(iceTemplate, pos + new Vector2(0.5f, 0.5f), Quaternion.identity, transform.parent);
        newIce.transform.localScale = new Vector2(2.0f, 2.0f);

        base.OnIceEffect();
        SetInactive();
    }
}
