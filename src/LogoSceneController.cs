/*
 * Waits one second, then loads the main menu in the background but holds its activation until
 * AnimationEnd has been called. While activation is held, isDone stays false, so the loop keeps
 * checking the flag each frame.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
public class LogoSceneController : MonoBehaviour
{

    private bool allowLoadMainMenu = false;

    // Start is called before the first frame update
    void Start()
    {
        StartCoroutine(LoadMainmenuScene());
    }

    IEnumerator LoadMainmenuScene()
    {
        yield return new WaitForSeconds(1f);

        AsyncOperation async = SceneManager.LoadSceneAsync("MainMenu");

        async.allowSceneActivation = false;

        while (!async.isDone)
        {
            if (allowLoadMainMenu)
            {
                async.allowSceneActivation = true;
            }
            yield return null;
        }
    }

    public void AnimationEnd()
    {
        allowLoadMainMenu = true;
    }


}
