/*
 * Declares game-wide enums and three serializable structs that each pair a name string with an
 * audio clip or hint text, letting Unity serialize them as fields.
 */
using UnityEngine;


public enum GameMode {
    Normal,
    SpellCasting,
    MagicTracing,
    Pause,
    Tutorial,
    GameOver,
}

public enum MagicType
{
    /// <summary>
    /// As the first member, this is the default value of any unset MagicType.
    /// </summary>
    MAGIC_UNKNOWN,
    MAGIC_FIRE,
    MAGIC_ICE,
}

/// <summary>
/// Background Music
/// </summary>
[System.Serializable]
public struct BackgroundMusic
{
    public string sceneName;
    public AudioClip audioClip;
}
/// <summary>
///  Sound Asset
/// </summary>
[System.Serializable]
public struct AudioAsset
{
    public string audioName;
    public AudioClip audioClip;
}
/// <summary>
/// Hint
/// </summary>
[System.Serializable]
public struct HintContent
{
    public string sceneName;
    public string hint;
}
public enum TutorialType
{
    Movement,
    Jump,
    Fire,
    Ice,
    MeltIce
}
