/*
 * Melting ice block: a fire spell turns off its collider, fades its sprite to transparent over 1.5
 * seconds and then deactivates it. Each melt also schedules every active, unaffected ice block
 * exactly one unit away horizontally or vertically to melt 0.3 seconds later, so fire spreads
 * through a connected group one step at a time.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class IceInteractable : MagicInteractable
{
    public override void OnFireEffect()
    {
        // Stops a second melt, since a block can be scheduled by more than one melting neighbour
        // before its delay ends.
        if (isAffectedByMagic)
        {
            return;
        }

        ChangeNeighborIce();
        base.OnFireEffect();
        isAffectedByMagic = true;
        // The collider goes off at once, so the block stops colliding while it fades.
        gameObject.transform.Find("Collider").gameObject.SetActive(false);

        SpriteRenderer sprite = transform.Find("Visual").GetComponent<SpriteRenderer>();
        sprite.DOColor(new Color(1.0f, 1.0f, 1.0f, 0.0f), 1.5f)
            .OnComplete(() => { SetInactive(); });
    }

    //For ice nearby, delay for fire
    public void ChangedByNeighborIce()
    {
        StartCoroutine(LateOnFireEffect());
    }

    private IEnumerator LateOnFireEffect()
    {
        yield return new WaitForSeconds(0.3f);
        OnFireEffect();
    }

    private void ChangeNeighborIce()
    {
        // FindObjectsOfTypeAll also returns inactive objects, hence the isActiveAndEnabled check.
        IceInteractable[] iceList = Resources.FindObjectsOfTypeAll(typeof(IceInteractable)) as IceInteractable[];
        foreach (IceInteractable iceObj in iceList)
        {
            if (!iceObj.isActiveAndEnabled)
            {
                continue;
            }

            if (iceObj.isAffectedByMagic)
            {
                continue;
            }

            Vector3 iceObjPos = iceObj.gameObject.transform.position;
            Vector3 curPos = transform.position;

            // Example: this block at (3, 2) and another at (4, 2) give |dx| 1 and dy 0, so they
            // are side neighbours; a block at (4, 3) is diagonal and ignored.
            if (NearlyEqual(Mathf.Abs(iceObjPos.x - curPos.x), 1) 
                && NearlyEqual(iceObjPos.y - curPos.y, 0))
            {
                iceObj.ChangedByNeighborIce();
            }

            if (NearlyEqual(Mathf.Abs(iceObjPos.x - curPos.x), 0) 
                && NearlyEqual(Mathf.Abs(iceObjPos.y - curPos.y), 1))
            {
                iceObj.ChangedByNeighborIce();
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
}
