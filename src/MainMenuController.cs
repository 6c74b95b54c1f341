/*
 * Sets up the main menu at Start by looking up buttons and background objects by scene path and
 * choosing the background character and spark effects from the clear flags in GlobalValues. It
 * wires the menu buttons to scene loads through LoadSceneController and plays the opening
 * transition. The Continue button's listener and interactable state depend on maxLevel, so
 * UpdateContinueListeners is rerun after actions that change save data. The clean-save, unlock-all
 * and gesture-test buttons are optional and wired only when present.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;

public class MainMenuController : MonoBehaviour
{
    Button startBtn;
    Button continueBtn;
    Button creditsBtn;
    Button exitBtn;
    GameObject cleanSaveDataBtn;
    GameObject gestureTestBtn;
    GameObject unlockAllLevelsBtn;

    GlobalValues globalValues;
    private LoadSceneController loadSceneController;

    private GameObject transitionGo;
    private GameObject sparkParticles;
    private GameObject sparkParticles2;
    private GameObject characterBase;
    private GameObject characterComplete;


    // Start is called before the first frame update
    void Start()
    {
        // Time.timeScale is global and survives scene loads, so it is reset here in case a
        // previous scene left the game slowed or paused.
        Time.timeScale = 1;

        globalValues = GameObject.Find("GlobalValues").GetComponent<GlobalValues>();
        startBtn = GameObject.Find("Canvas/Buttons/Start").GetComponent<Button>();
        continueBtn = GameObject.Find("Canvas/Buttons/Continue").GetComponent<Button>();
        creditsBtn = GameObject.Find("Canvas/Buttons/Credits").GetComponent<Button>();
        exitBtn = GameObject.Find("Canvas/Buttons/Exit").GetComponent<Button>();
        cleanSaveDataBtn = GameObject.Find("Canvas/CleanSaveData");
        gestureTestBtn = GameObject.Find("Canvas/GestureTest");
        unlockAllLevelsBtn = GameObject.Find("Canvas/UnlockAllLevels");
        loadSceneController = GameObject.Find("LoadSceneController").GetComponent<LoadSceneController>();

        // Deal with background character
        sparkParticles = GameObject.Find("Spark Particle System");
        sparkParticles2 = GameObject.Find("Spark Particle System2");
        characterBase = GameObject.Find("BackgroundCharacter");
        characterComplete = GameObject.Find("BackgroundCharacterFinal");
        // Before all levels are cleared, the plain character shows and the first sparks are
        // hidden; after clearing, only the characters are swapped and the sparks keep their scene
        // state.
        if (!globalValues.isClearAllLevels)
        {
            sparkParticles.SetActive(false);
            characterBase.SetActive(true);
            characterComplete.SetActive(false);
        }
        else
        {
            characterBase.SetActive(false);
            characterComplete.SetActive(true);
        }
        if(!globalValues.isClearExtraLevels)
        {
            sparkParticles2.SetActive(false);
        }


        startBtn.onClick.AddListener(OnStartGame);
        UpdateContinueListeners();
        creditsBtn.onClick.AddListener(OnCredits);
        exitBtn.onClick.AddListener(OnExit);


        transitionGo = GameObject.Find("SceneTransition");
        transitionGo.GetComponentInChildren<Image>().material.SetFloat("_Progress", 1);
        // The transition material's _Progress runs from 1 down to -1 over 0.8 s with an OutCubic
        // ease, starting from the value set just before.
        transitionGo.GetComponentInChildren<Image>().material.DOFloat(-1, "_Progress", 0.8f).SetEase(Ease.OutCubic);


        // Add cleansavedata listener
        if (cleanSaveDataBtn != null)
        {
            cleanSaveDataBtn.GetComponent<Button>().onClick.AddListener(globalValues.CleanSaveData);
            // Registered after CleanSaveData, so the Continue button is refreshed from whatever
            // maxLevel the clean leaves.
            cleanSaveDataBtn.GetComponent<Button>().onClick.AddListener(UpdateContinueListeners);
        }
        if (unlockAllLevelsBtn != null)
        {
            unlockAllLevelsBtn.GetComponent<Button>().onClick.AddListener(OnUnlockAllLevels);
        }

        // Add gesture listener
        if (gestureTestBtn != null)
        {
            gestureTestBtn.GetComponent<Button>().onClick.AddListener(OnGestureTest);

        }




    }


    private void UpdateContinueListeners()
    {
        

        // Clearing first keeps repeated calls from stacking duplicate OnContinue listeners;
        // maxLevel 0 means no saved progress and leaves the button disabled.
        continueBtn.onClick.RemoveAllListeners();
        if (globalValues.maxLevel != 0)
        {

            continueBtn.interactable = true;
            continueBtn.onClick.AddListener(OnContinue);
        }
        else
        {
            continueBtn.interactable = false;
        }
    }
    public void OnStartGame()
    {
        // A fresh save goes straight into the first level name, while any progress goes to the
        // level select instead.
        if (globalValues.maxLevel == 0)
        {
            loadSceneController.LoadScene(globalValues.levelNames[0]);
        }
        else
        {
            loadSceneController.LoadScene("LevelSelect");
        }
    }

    public void OnContinue()
    {
        loadSceneController.LoadScene("LevelSelect");
    }

    public void OnCredits()
    {
        loadSceneController.LoadScene("Credits");
    }

    public void OnExit()
    {

        Application.Quit();

    }

    private void OnGestureTest()
    {
        
        loadSceneController.LoadScene("GestureTestPlayground");
    }
    private void OnUnlockAllLevels()
    {
        // With twelve level names this sets maxLevel to 12, so the level select's lock loop, which
        // starts at 13, disables nothing.
        globalValues.maxLevel = globalValues.levelNames.Length;
        globalValues.SaveData();
        UpdateContinueListeners();
    }
   
}
