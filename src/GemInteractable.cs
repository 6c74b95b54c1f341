/*
 * Gem that works as a switch: a fire or ice spell calls Triggered on each MovingPlatformController
 * found on the objects in the matching array, skipping objects without one. It does not call the
 * base handlers, so no spell sound or effect is played here.
 */
using UnityEngine;

public class GemInteractable : MagicInteractable
{
    public GameObject[] objectsTriggeredByFire;
    public GameObject[] objectsTriggeredByIce;

    public override void OnFireEffect()
    {
        foreach (GameObject obj in objectsTriggeredByFire)
        {
            if (obj.GetComponent<MovingPlatformController>() != null)
            {
                obj.GetComponent<MovingPlatformController>().Triggered();
            }
        }
    }

    public override void OnIceEffect()
    {
        foreach (GameObject obj in objectsTriggeredByIce)
        {
            if (obj.GetComponent<MovingPlatformController>() != null)
            {
                obj.GetComponent<MovingPlatformController>().Triggered();
            }
        }
    }
}
