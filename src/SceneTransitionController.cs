using DG.Tweening;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SceneTransitionController : MonoBehaviour
{
    // Ensure there's only one transition game object across the whole game
    private void Awake()
    {
        if (GameObject.FindWithTag("SceneTransition") != null)
        {
            Destroy(gameObject);
        }
        else
        {
            gameObject.tag = "SceneTransition";
        }
    }
}
