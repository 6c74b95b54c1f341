/*
 * Water that freezes: an ice spell spawns iceTemplate at the same position and schedules each
 * active, unaffected water tile one unit away sideways or vertically to freeze 0.3 seconds later.
 * It then fades its own sprite over 0.5 seconds and deactivates. A Player-layer collider entering
 * its trigger kills the player through the PlayerController on that collider's parent.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WaterInteractable : MagicInteractable
{
    public GameObject iceTemplate;

    public override void OnIceEffect()
    {
        if (isAffectedByMagic)
        {
            return;
        }

        // The flag is set before the neighbour search, so spreading skips tiles already frozen and
        // a tile scheduled twice freezes only once.
        isAffectedByMagic = true;
        Instantiate(iceTemplate, transform.position, Quaternion.identity, transform.parent);

        ChangeNeighborWater();

        base.OnIceEffect();

        SpriteRenderer sprite = transform.Find("Visual").GetComponent<SpriteRenderer>();
        sprite.DOColor(new Color(1.0f, 1.0f, 1.0f, 0.0f), 0.5f)
            .OnComplete(() => { SetInactive(); });
    }

    //For delayed waters
    public void ChangedByNeighborWater()
    {
        StartCoroutine(LateOnIceEffect());
    }

    private IEnumerator LateOnIceEffect()
    {
        yield return new WaitForSeconds(0.3f);
        OnIceEffect();
    }

    private void ChangeNeighborWater()
    {
        // FindObjectsOfTypeAll also returns inactive objects, hence the isActiveAndEnabled check.
        // For example, tiles at (0, 0) and (0, 1) are vertical neighbours, while (1, 1) is
        // diagonal and skipped.
        WaterInteractable[] waterList = Resources.FindObjectsOfTypeAll(typeof(WaterInteractable)) as WaterInteractable[];
        foreach (WaterInteractable waterObj in waterList)
        {
            if (!waterObj.isActiveAndEnabled)
            {
                continue;
            }

            if (waterObj.isAffectedByMagic)
            {
                continue;
            }

            Vector3 waterObjPos = waterObj.gameObject.transform.position;
            Vector3 curPos = transform.position;

            if (NearlyEqual(Mathf.Abs(waterObjPos.x - curPos.x), 1) 
                && NearlyEqual(waterObjPos.y - curPos.y, 0))
            {
                waterObj.ChangedByNeighborWater();
            }

            if (NearlyEqual(Mathf.Abs(waterObjPos.x - curPos.x), 0) 
                && NearlyEqual(Mathf.Abs(waterObjPos.y - curPos.y), 1))
            {
                waterObj.ChangedByNeighborWater();
            }
        }
    }

    private bool NearlyEqual(float x, float y)
    {
        if (Mathf.Abs(x - y) < 0.01f)
        {
            return true;
        }
        return false;
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (MathUtils.isLayerInLayerMask(other.gameObject.layer, LayerMask.GetMask("Player")))
        {
            other.transform.parent.gameObject.GetComponent<PlayerController>().Die();
        }
    }
}
