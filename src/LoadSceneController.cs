/*
 * Persistent scene loader: the first instance tags itself and survives scene loads, and later
 * copies destroy themselves. LoadScene animates the transition material's _Progress to 1 and loads
 * the scene asynchronously, holding activation back until that tween finishes. Once loading is
 * done it animates _Progress to -1.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class LoadSceneController : MonoBehaviour
{
    private bool allowLoadScene;

    private GameObject transitionGo;

    private void Awake()
    {
        if (GameObject.FindWithTag("LoadSceneController") != null)
        {
            Destroy(gameObject);
        }
        else
        {
            gameObject.tag = "LoadSceneController";
            transitionGo = GameObject.Find("SceneTransition");
            DontDestroyOnLoad(gameObject);
        }
    }

    public void LoadScene(string sceneName)
    {
        allowLoadScene = false;
        // Forced to 1 so the tween, which runs on scaled time by default, can finish even when
        // called from a paused state.
        Time.timeScale = 1.0f;

        transitionGo.GetComponentInChildren<Image>().material.DOFloat(1, "_Progress", 0.8f).SetEase(Ease.OutCubic)
            .OnComplete(() =>
            {
                allowLoadScene = true;
            });

        StartCoroutine(LoadSceneCoroutine(sceneName));
    }

    private IEnumerator LoadSceneCoroutine(string sceneName)
    {
        yield return new WaitForEndOfFrame();

        AsyncOperation operation = SceneManager.LoadSceneAsync(sceneName);
        operation.allowSceneActivation = false;

        // While activation is held back the operation cannot finish, so this loop waits until the
        // tween sets allowLoadScene.
        while (!operation.isDone)
        {
            if (allowLoadScene)
            {
                operation.allowSceneActivation = true;
            }
            yield return null;
        }

        transitionGo.GetComponentInChildren<Image>().material.DOFloat(-1, "_Progress", 0.8f).SetEase(Ease.OutCubic);
    }
}
