/*
 * Runs the spell-casting flow. StartDrawingGesture shows the gesture area and slows and filters
 * the music, EndDrawingGesture turns a recognized gesture into a fire or ice cast on
 * LevelController.currentSelectedObject, and TryCastMagic spawns a tracer from the player toward
 * that object. A successful gesture leaves the slowed audio and cast-in animation in place until
 * CastMagicOnObject applies the effect and restores them; a failed one restores them at once. The
 * particle helpers spawn an effect, stop its emission after 1 s and destroy it 2 s later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using UnityEngine.UI;

public class SpellCastingController : MonoBehaviour
{
    [HideInInspector]
    public LevelController levelController;
    private GameObject GestureReactArea;
    
    public GameObject MagicTracer;
    private GameObject player;
    private GameObject magic;
    public GameObject psFire;
    public GameObject psIce;

    private Animation SpellCastingAnim;
    public float spellMoveTime = 0.3f;
    public bool isSpellCasting;
    public MagicType currentMagicType;
    private AudioManager audioManager;

    // Start is called before the first frame update
    public void Start()
    {

        levelController = GameObject.Find("GameManagement/Controllers/LevelController").GetComponent<LevelController>();

        GestureReactArea = GameObject.Find("GameManagement/Canvas/GestureReactArea");
        player = GameObject.Find("GameAssets/Wizard");
        magic = GameObject.Find("GameManagement/Magic");

        SpellCastingAnim = GameObject.Find("GameManagement/Canvas/SpellCastingModeEffect").GetComponent<Animation>();

        audioManager = GameObject.Find("AudioManager").GetComponent<AudioManager>();

        GestureReactArea.SetActive(false);
    }


    public void StartDrawingGesture()
    {
        GestureReactArea.SetActive(true);

        // Play Animation
        SpellCastingAnim.clip = SpellCastingAnim.GetClip("SpellCastIn");
        SpellCastingAnim.Play();

        // Modify audio
        audioManager.SetBGMPitch(0.5f);
        audioManager.StartLowPassEffect();

    }

    /// <summary>
    /// Maps the gesture to a spell by the first letter of gestureClass: V casts fire and O casts
    /// ice. Each needs a score above 0.7, where 0.7 itself fails, and a target whose
    /// MagicInteractable allows that element. gestureClass must have at least one character, since
    /// Substring(0, 1) throws on an empty string; the target is read only once letter and score
    /// match.
    /// </summary>
    public void EndDrawingGesture(string gestureClass, float gestureScore)
    {

        // Disable gesture react area
        GestureReactArea.SetActive(false);



        // Find selected object
        GameObject target = levelController.currentSelectedObject;


        // Add rules here for gesture
        if (gestureClass.Substring(0, 1) == "V" && gestureScore > 0.7f && 
            target.GetComponent<MagicInteractable>().canBeAffectedByFire)
        {
            currentMagicType = MagicType.MAGIC_FIRE;
            // MagicTracing mode is set before the tracer spawns, and the spell-casting effects
            // stay on until CastMagicOnObject runs.
            levelController.currentMode = GameMode.MagicTracing;
            TryCastMagic();
            return;
        }
        else if(gestureClass.Substring(0, 1) == "O" && gestureScore > 0.7f &&
            target.GetComponent<MagicInteractable>().canBeAffectedByIce)
        {
            currentMagicType = MagicType.MAGIC_ICE;
            levelController.currentMode = GameMode.MagicTracing;
            TryCastMagic();
            return;
        }
        else
        {
            // Any other gesture, a low score or an unaffected target cancels the cast and undoes
            // what StartDrawingGesture started.
            levelController.currentMode = GameMode.Normal;


            // Play Animation
            SpellCastingAnim.clip = SpellCastingAnim.GetClip("SpellCastOut");
            SpellCastingAnim.Play();

            // Modify audio
            audioManager.SetBGMPitch(1f);
            audioManager.EndLowPassEffect();
        }

        
    }

    public void TryCastMagic()
    {



        // The local positions of player and target become the tracer's initPos and targetPos, and
        // the tracer is spawned under the Magic object.
        Vector2 playerPos = player.transform.localPosition;
        Vector2 targetPos = levelController.currentSelectedObject.transform.localPosition;

        // Play animation
        player.GetComponent<Animator>().SetTrigger("CastMagic");

        // Play audio
        audioManager.PlayOnceAudio("CastMagic");

        // Create a magictracer
        GameObject tracer = Instantiate(MagicTracer, playerPos, Quaternion.identity, magic.transform);
        tracer.GetComponent<MagicTracer>().initPos = playerPos;
        tracer.GetComponent<MagicTracer>().targetPos = targetPos;
        
    }

    public void CastMagicOnObject()
    {
       
        // Reads the selected object again when called, so it acts on whatever is selected at that
        // moment.
        GameObject target = levelController.currentSelectedObject;
        levelController.currentMode = GameMode.Normal;


        // Play Animation
        SpellCastingAnim.clip = SpellCastingAnim.GetClip("SpellCastOut");
        SpellCastingAnim.Play();

        // Modify audio
        audioManager.SetBGMPitch(1f);
        audioManager.EndLowPassEffect();

        // Add different rules in this
        if (this.currentMagicType == MagicType.MAGIC_FIRE)
        {
            // Both branches mark the target as triggered by magic before running its element
            // effect; any other currentMagicType only restores the mode and effects.
            target.GetComponent<MagicInteractable>().isTriggeredByMagic = true;
            target.GetComponent<MagicInteractable>().OnFireEffect();
        }
        if (this.currentMagicType == MagicType.MAGIC_ICE)
        {
            target.GetComponent<MagicInteractable>().isTriggeredByMagic = true;
            target.GetComponent<MagicInteractable>().OnIceEffect();
        }


    }

    public void PlayFireEffect(Vector2 position)
    {
        StartCoroutine(PlayFireEffectCoroutine(position));

    }

    IEnumerator PlayFireEffectCoroutine(Vector2 position)
    {
        GameObject go = Instantiate(psFire, position, Quaternion.identity);
        go.transform.localEulerAngles = new Vector3(-90, 0, 0);
        // Wait for some time
        yield return new WaitForSeconds(1.0f);
        var fireEmission = go.GetComponent<ParticleSystem>().emission;
        // Turning off emission lets the live particles finish during the next 2 s before the
        // object is destroyed, 3 s after spawning.
        fireEmission.enabled = false;

        // Destroy gameobject
        yield return new WaitForSeconds(2.0f);
        Destroy(go);

    }

    public void PlayIceEffect(Vector2 position)
    {
        StartCoroutine(PlayIceEffectCoroutine(position));

    }

    IEnumerator PlayIceEffectCoroutine(Vector2 position)
    {
        GameObject go = Instantiate(psIce, position, Quaternion.identity);
        go.transform.localEulerAngles = new Vector3(-90, 0, 0);
        // Wait for some time
        yield return new WaitForSeconds(1.0f);
        var iceEmission = go.GetComponent<ParticleSystem>().emission;
        // Uses the same timing as the fire effect: 1 s of emission, then 2 s more before
        // destruction.
        iceEmission.enabled = false;

        // Destroy gameobject
        yield return new WaitForSeconds(2.0f);
        Destroy(go);
    }

}
