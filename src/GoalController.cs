/*
 * Ends a level when the player enters this trigger. The first Player-layer entry shows a
 * completion message and plays a sound; in ExLevel1 it also saves that the extra levels are
 * cleared. Two seconds later it loads nextSceneName. When that is empty, it loads levelNames at
 * index currentLevelNo instead, or the credits scene once that index is past the end.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.SceneManagement;

public class GoalController : MonoBehaviour
{
    GlobalValues globalValues;
    LevelController levelController;
    LoadSceneController loadSceneController;
    AudioManager audioManager;
    public string nextSceneName = "";

    /// <summary>
    /// This stops repeated entries from re-running the message, sound and scene load.
    /// </summary>
    bool isTriggered = false;

    // Start is called before the first frame update
    void Start()
    {
        globalValues = GameObject.Find("GlobalValues").GetComponent<GlobalValues>();
        levelController = GameObject.Find("GameManagement/Controllers/LevelController").GetComponent<LevelController>();
        loadSceneController = GameObject.Find("LoadSceneController").GetComponent<LoadSceneController>();
        audioManager = GameObject.Find("AudioManager").GetComponent<AudioManager>();
    }


   void OnTriggerEnter2D(Collider2D other) 
    {
        if (!isTriggered && MathUtils.isLayerInLayerMask(other.gameObject.layer, LayerMask.GetMask(new string[]{"Player"})))
        {
            GameObject.Find("GameManagement/Canvas/Display").GetComponent<Text>().text = "Trial Complete!";
            isTriggered = true;
            audioManager.PlayOnceAudio("GoalEffect");
            if (SceneManager.GetActiveScene().name == "ExLevel1")
            {
                globalValues.isClearExtraLevels = true;
                globalValues.SaveData();
            }
            StartCoroutine(startNextScene());
        }
    }

    IEnumerator startNextScene() {
        yield return new WaitForSeconds(2);
        if (nextSceneName == "")
        {
            int curLevelNo = levelController.currentLevelNo;
            // Example: with three level names and currentLevelNo 3, the index is out of range, so
            // all levels are marked cleared and the credits scene is loaded.
            if (curLevelNo < globalValues.levelNames.Length)
            {
                nextSceneName = globalValues.levelNames[curLevelNo];
            }
            else
            {
                globalValues.isClearAllLevels = true;
                globalValues.SaveData();
                nextSceneName = "GameOverCredits";
            }
        }
        loadSceneController.LoadScene(nextSceneName);
    }
}
