/*
 * Fills the on-screen hint text during Awake from GlobalValues.hintContents, using the entry whose
 * sceneName matches the active scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class HintController : MonoBehaviour
{
    private GlobalValues globalValues;
    private LevelController levelController;
    private Text hintText;
    private void Awake()
    {
        globalValues = GameObject.Find("GlobalValues").GetComponent<GlobalValues>();
        levelController = GameObject.Find("GameManagement/Controllers/LevelController").GetComponent<LevelController>();
        hintText = GameObject.Find("GameManagement/Canvas/HintMessage").transform.GetComponent<Text>();

        // Cleared first so a scene with no matching entry shows no hint; if several entries match,
        // the last one wins.
        hintText.text = "";
        for (int i = 0; i < globalValues.hintContents.Length; i++)
        {
            if (SceneManager.GetActiveScene().name == globalValues.hintContents[i].sceneName)
            {
                hintText.text = globalValues.hintContents[i].hint;
            }
        }
    }
}
