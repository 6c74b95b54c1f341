/*
 * Moving spell particle: on Start it copies the move time and magic type from
 * SpellCastingController, picks the fire or ice material, and slides from initPos to targetPos. On
 * arrival it asks SpellCastingController to cast on the object and destroys itself two seconds
 * later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MagicTracer : MonoBehaviour
{
    public Vector2 initPos;
    public Vector2 targetPos;

    public float spellMoveTime = 0.5f;

    private SpellCastingController spellCastingController;
    private LevelController levelController;
    private GameObject targetObject;
    private MagicType currentMagicType;

    //Visuals
    private ParticleSystemRenderer psRenderer;
    public Material fireMateiral;
    public Material iceMaterial;

    // Start is called before the first frame update
    void Start()
    {
        spellCastingController = GameObject.Find("GameManagement/Controllers/SpellCastingController").GetComponent<SpellCastingController>();
        levelController = spellCastingController.levelController;
        // The controller's spellMoveTime replaces the Inspector value.
        spellMoveTime = spellCastingController.spellMoveTime;

        currentMagicType = spellCastingController.currentMagicType;

        psRenderer = transform.GetComponent<ParticleSystemRenderer>();
        if (currentMagicType == MagicType.MAGIC_FIRE)
        {
            psRenderer.material = fireMateiral;
        }
        else if (currentMagicType == MagicType.MAGIC_ICE)
        {
            psRenderer.material = iceMaterial;
        }

        StartCoroutine(SpellMoving());
    }

    private IEnumerator SpellMoving()
    {
        float currentTime = 0.0f;
        // Advances by the fixed time step on each physics step. For example, 0.5 seconds with a
        // 0.02 step gives about 25 steps, and a move time of zero casts at once without moving.
        while (currentTime < spellMoveTime)
        {
            transform.localPosition = Vector2.Lerp(initPos, targetPos, currentTime / spellMoveTime);
            currentTime += Time.fixedDeltaTime;
            yield return new WaitForFixedUpdate();
        }

        spellCastingController.CastMagicOnObject();
        StartCoroutine(LateDestroy());
    }

    private IEnumerator LateDestroy()
    {
        yield return new WaitForSeconds(2.0f);
        Destroy(gameObject);
    }
}
