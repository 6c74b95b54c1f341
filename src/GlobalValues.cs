/*
 * Holds the level lists, hints and progress on an object that survives scene loads; Awake reads
 * progress from PlayerPrefs, defaulting to level 0 and both flags false, and SaveData writes it
 * back.
 */
using UnityEngine;

/// <summary>
/// Level lists, hints and the player's progress, kept across scenes and saved in PlayerPrefs.
/// </summary>
public class GlobalValues : MonoBehaviour
{
    public string[] levelNames;
    public string[] levelNamesForDisplay;
    public HintContent[] hintContents;

    [HideInInspector]
    public int maxLevel;
    [HideInInspector]
    public bool isClearAllLevels;
    [HideInInspector]
    public bool isClearExtraLevels;

    private void Awake()
    {
        DontDestroyOnLoad(gameObject);

        maxLevel = PlayerPrefs.GetInt("maxLevel", 0);
        // Flags are stored as 1 or 0, so any other stored value reads as false.
        isClearAllLevels = PlayerPrefs.GetInt("isClearAllLevels", 0) == 1;
        isClearExtraLevels = PlayerPrefs.GetInt("isClearExtraLevels", 0) == 1;
    }

    public void SaveData()
    {
        PlayerPrefs.SetInt("maxLevel", maxLevel);
        PlayerPrefs.SetInt("isClearAllLevels", isClearAllLevels ? 1 : 0);
        PlayerPrefs.SetInt("isClearExtraLevels", isClearExtraLevels ? 1 : 0);
        PlayerPrefs.Save();
    }

    public void CleanSaveData()
    {
        // Clears memory and then saves, so the stored progress is reset too.
        maxLevel = 0;
        isClearAllLevels = false;
        isClearExtraLevels = false;
        SaveData();
    }
}
