/*
 * Builds the level select screen by wiring twelve level buttons to load their scene by index. It
 * then disables every button above the highest unlocked level stored in GlobalValues.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;


public class LevelSelectController : MonoBehaviour
{
    Button[] levels = new Button[100];
    Button returnBtn;
    GameObject resetBtn;
    GlobalValues globalValues;
    LoadSceneController loadSceneController;
 
    void Awake()
    {
        globalValues = GameObject.Find("GlobalValues").GetComponent<GlobalValues>();
        returnBtn = GameObject.Find("Canvas/Return").GetComponent<Button>();
        returnBtn.onClick.AddListener(OnReturn);
        resetBtn = GameObject.Find("Canvas/Reset");
        if (resetBtn != null)
        {
            resetBtn.GetComponent<Button>().onClick.AddListener(OnReset);
        }
        loadSceneController = GameObject.Find("LoadSceneController").GetComponent<LoadSceneController>();


        for (int i = 1; i <= 12; i++)
        {
            // Copying the loop counter gives each delegate its own value; capturing i directly
            // would make every button see 13 once the loop ends.
            int levelId = i;

            levels[i] = GameObject.Find("Canvas/Levels/Level" + i + "/Level").GetComponent<Button>();
            levels[i].onClick.AddListener(delegate {
                OnSelectingLevel(levelId);
                });
        }


        // With maxLevel 3, levels 4 to 12 lose their listeners, stop being interactable and get
        // their text dimmed to 20% alpha; maxLevel 0 locks all twelve.
        for (int i = globalValues.maxLevel + 1; i <=12; i++)
        {
            levels[i].onClick.RemoveAllListeners();
            levels[i].interactable = false;
            levels[i].gameObject.GetComponentInChildren<Text>().color = new Color(1, 1, 1, 0.2f);

        }
    }

    public  void OnSelectingLevel(int i)
    {
        // Level ids are 1-based, and a button past the end of levelNames does nothing.
        if (i - 1 >= globalValues.levelNames.Length)
        {
            return;
        }
        loadSceneController.LoadScene(globalValues.levelNames[i - 1]);
    }


    public void OnReturn()
    {
        loadSceneController.LoadScene("MainMenu");
    }


    public void OnReset()
    {
        globalValues.CleanSaveData();
    }
}
