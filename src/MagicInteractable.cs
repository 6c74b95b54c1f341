/*
 * Base class for objects that spells can target. Each frame it raycasts at one touch point to see
 * whether its own Collider child is under it. A press in Normal mode selects the object, switches
 * the level to SpellCasting and starts gesture drawing. The virtual fire and ice handlers play an
 * optional sound and the spell effect at set offsets; subclasses add their own outcome, often
 * ending in SetInactive.
 */
using UnityEngine;

public class MagicInteractable : MonoBehaviour
{
    private PlayerInput playerInput;
    private LevelController levelController;
    private SpellCastingController spellCastingController;

    /// <summary>
    /// Offsets added to the local position to place the fire and ice effects; OnDrawGizmos marks
    /// them.
    /// </summary>
    public Vector3 localFireEffectPos = Vector2.zero;
    public Vector3 localIceEffectPos = Vector2.zero;

    /// <summary>
    /// Update overwrites this every frame, so a value set in the Inspector does not last.
    /// </summary>
    public bool selectable;
    private bool selected;

    private SpriteRenderer sprite;
    private GameObject colliderObject;
    private GameObject selectedVisual;

    public bool canBeAffectedByFire;
    public bool canBeAffectedByIce;

    [HideInInspector]
    public bool isAffectedByMagic;

    public bool isTriggeredByMagic;

    protected AudioManager audioManager;

    private void Start()
    {
        playerInput = GameObject.Find("GameManagement/Controllers/PlayerInput").GetComponent<PlayerInput>();
        levelController = GameObject.Find("GameManagement/Controllers/LevelController").GetComponent<LevelController>();
        spellCastingController = GameObject.Find("GameManagement/Controllers/SpellCastingController").GetComponent<SpellCastingController>();
        sprite = transform.Find("Visual").GetComponent<SpriteRenderer>();
        colliderObject = transform.Find("Collider").gameObject;
        selectedVisual = transform.Find("SelectedVisual").gameObject;

        audioManager = GameObject.Find("AudioManager").GetComponent<AudioManager>();
    }

    private void Update()
    {
        if (levelController.currentMode == GameMode.Tutorial)
        {
            return;
        }

        Collider2D collider = null;

        // Only the touch whose index equals playerInput.m_DownButtonNum is tested, and only when
        // at least that many touches plus one exist. A zero-direction raycast returns the collider
        // lying at that point.
        if (Input.touchCount > playerInput.m_DownButtonNum)
        {
            Vector3 touchPos = Input.GetTouch(playerInput.m_DownButtonNum).position;
            RaycastHit2D hit = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(touchPos), Vector2.zero, Mathf.Infinity);
            collider = hit.collider;
        }

        selectable = (collider != null) && (collider.gameObject == colliderObject);

        // Selection stays on through spell casting and other modes and is cleared once the level
        // is back in Normal mode.
        if (levelController.currentMode == GameMode.Normal)
        {
            selected = false;
        }

        if (levelController.currentMode == GameMode.Normal && selectable && Input.GetMouseButtonDown(0))
        {
            selected = true;

            levelController.currentMode = GameMode.SpellCasting;
            levelController.currentSelectedObject = this.gameObject;
            spellCastingController.StartDrawingGesture();
        }

        if (selected)
        {
            selectedVisual.SetActive(true);
        }
        else
        {
            selectedVisual.SetActive(false);
        }

    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        if (canBeAffectedByFire)
        {
            Gizmos.DrawSphere(transform.localPosition + localFireEffectPos, 0.2f);
        }
        
        Gizmos.color = Color.blue;
        if (canBeAffectedByIce)
        {
            Gizmos.DrawSphere(transform.localPosition + localIceEffectPos, 0.2f);
        }
    }

    public virtual void OnFireEffect()
    {
        // isTriggeredByMagic only decides whether the sound plays; the visual effect is requested
        // in every case.
        if (isTriggeredByMagic)
        {
            audioManager.PlayOnceAudio("FireEffect");
        }
        spellCastingController.PlayFireEffect(localFireEffectPos + transform.localPosition);
    }

    public virtual void OnIceEffect()
    {
        if (isTriggeredByMagic)
        {
            audioManager.PlayOnceAudio("IceEffect");
        }
        spellCastingController.PlayIceEffect(localIceEffectPos + transform.localPosition);
    }

    public virtual void SetInactive()
    {
        gameObject.SetActive(false);
        // If this object was the one being cast at, the open gesture is ended so spell casting
        // does not go on for an object that is gone.
        if (levelController.currentMode == GameMode.SpellCasting 
            && levelController.currentSelectedObject == gameObject)
        {
            spellCastingController.EndDrawingGesture("Null", 0);
        }
    }
}
