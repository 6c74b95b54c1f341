/*
 * Level state holder: currentMode, set here and by other controllers, drives Time.timeScale every
 * frame, and the public methods move between play, pause and the confirmation screens or reload
 * scenes through LoadSceneController. Start works out the 1-based level number from the active
 * scene name, shows its display name, raises the saved highest level and saves.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class LevelController : MonoBehaviour
{
    private GameObject mainCamera;

    [HideInInspector]
    public GameObject currentSelectedObject;

    public GameMode currentMode;

    [HideInInspector]
    public int currentLevelNo;

    private GameObject player;
    private GameObject magic;
    private GameObject pauseScreen;
    private GameObject returnConfirmScreen;
    private GameObject restartConfirmScreen;
    private GameObject levelDisplay;

    /// <summary>
    /// Multiplier on the normal and spell-casting time scales; the paused scale ignores it.
    /// </summary>
    public float playSpeed = 1.0f;

    private GlobalValues globalValues;
    private LoadSceneController loadSceneController;

    private void Start()
    {
        mainCamera = GameObject.Find("Main Camera");
        player = GameObject.Find("GameAssets/Wizard");
        magic = GameObject.Find("GameManagement/Magic");

        pauseScreen = GameObject.Find("GameManagement/Canvas/PauseScreen");
        returnConfirmScreen = GameObject.Find("GameManagement/Canvas/ReturnConfirmScreen");
        restartConfirmScreen = GameObject.Find("GameManagement/Canvas/RestartConfirmScreen");

        loadSceneController = GameObject.Find("LoadSceneController").GetComponent<LoadSceneController>();
        globalValues = GameObject.Find("GlobalValues").GetComponent<GlobalValues>();

        levelDisplay = GameObject.Find("GameManagement/Canvas/LevelDisplay/Text");

        bool found = false;
        // The level number is the index in levelNames plus one, so the scene at index 0 is level
        // 1; if names repeat, the last match wins.
        for (int i = 0; i < globalValues.levelNames.Length; i++)
        {
            if (SceneManager.GetActiveScene().name == globalValues.levelNames[i])
            {
                currentLevelNo = i + 1;
                found = true;
            }
        }

        // An unknown scene leaves currentLevelNo at 0 and skips the display and the save.
        if (found)
        {
            if (currentLevelNo > globalValues.maxLevel)
            {
                globalValues.maxLevel = currentLevelNo;
            }

            levelDisplay.GetComponent<Text>().text = globalValues.levelNamesForDisplay[currentLevelNo - 1];
            globalValues.SaveData();
        }
    }

    private void Update()
    {
        // Runs every frame, so a change to currentMode takes effect on the next Update. Modes not
        // listed keep the last scale. For example, playSpeed 2 gives 2.0 normally and 0.6 while
        // spell casting.
        if (currentMode == GameMode.Normal || 
            currentMode == GameMode.MagicTracing ||
            currentMode == GameMode.Tutorial ||
            currentMode == GameMode.GameOver)
        {
            Time.timeScale = 1.0f * playSpeed;
        }
        else if (currentMode == GameMode.SpellCasting)
        {
            Time.timeScale = 0.3f * playSpeed;
        }
        else if (currentMode == GameMode.Pause)
        {
            Time.timeScale = 0.0f;
        }
    }

    public void Restart()
    {
        currentMode = GameMode.Normal;
        // The scale is reset at once because the restart delay uses scaled time and would never
        // end if called while paused at scale 0.
        Time.timeScale = 1.0f;
        StartCoroutine(LateRestart());
    }

    public void ReturnMainMenu()
    {
        currentMode = GameMode.Normal;
        Time.timeScale = 1.0f;
        loadSceneController.LoadScene("MainMenu");
    }

    private IEnumerator LateRestart()
    {
        yield return new WaitForSeconds(0.2f);
        loadSceneController.LoadScene(SceneManager.GetActiveScene().name);
    }

    public void Pause()
    {
        currentMode = GameMode.Pause;
        pauseScreen.SetActive(true);
    }

    public void Resume()
    {
        currentMode = GameMode.Normal;
        pauseScreen.SetActive(false);
        returnConfirmScreen.SetActive(false);
        restartConfirmScreen.SetActive(false);
    }

    public void ReturnConfirm()
    {
        // The confirmation screens keep the game paused, and Resume closes all three screens
        // together.
        currentMode = GameMode.Pause;
        returnConfirmScreen.SetActive(true);
    }

    public void RestartConfirm()
    {
        currentMode = GameMode.Pause;
        restartConfirmScreen.SetActive(true);
    }
}
