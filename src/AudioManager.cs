using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Plays each scene's music and the named sounds, kept across scenes. Spell casting lowers the
/// music's pitch and turns on the low-pass filter.
/// </summary>
public class AudioManager : MonoBehaviour
{
    public BackgroundMusic[] backgroundMusics;
    public AudioAsset[] audioAssets;

    private AudioSource bgmSource;
    private AudioSource soundSource;
    private AudioLowPassFilter lowPassFilter;
    private string currentSceneName;

    private void Awake()
    {
        DontDestroyOnLoad(gameObject);
        bgmSource = gameObject.AddComponent<AudioSource>();
        soundSource = gameObject.AddComponent<AudioSource>();
        lowPassFilter = gameObject.AddComponent<AudioLowPassFilter>();
        lowPassFilter.enabled = false;
    }

    // Starts the new scene's music when the scene changes; the same clip keeps playing.
    private void Update()
    {
        string sceneName = SceneManager.GetActiveScene().name;
        if (sceneName == currentSceneName)
        {
            return;
        }
        currentSceneName = sceneName;

        foreach (BackgroundMusic music in backgroundMusics)
        {
            if (music.sceneName == sceneName && music.audioClip != bgmSource.clip)
            {
                bgmSource.clip = music.audioClip;
                bgmSource.Play();
            }
        }
    }

    public void PlayOnceAudio(string audioName)
    {
        foreach (AudioAsset asset in audioAssets)
        {
            if (asset.audioName == audioName)
            {
                soundSource.PlayOneShot(asset.audioClip);
            }
        }
    }

    public void SetBGMPitch(float pitch)
    {
        bgmSource.pitch = pitch;
    }

    public void StartLowPassEffect()
    {
        lowPassFilter.enabled = true;
    }

    public void EndLowPassEffect()
    {
        lowPassFilter.enabled = false;
    }
}
