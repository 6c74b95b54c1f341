/*
 * Wires the Canvas Return button to load the main menu through the scene's LoadSceneController.
 * When isGameOverController is set, it also plays a one-way chain of fades on three canvas groups
 * at Start. Each fade starts from the previous tween's completion callback, so the order is fixed:
 * congratulations, then team logo, then credits, which stay visible.
 */
using UnityEngine;

using UnityEngine.SceneManagement;
using UnityEngine.UI;
using DG.Tweening;

public class CreditsController : MonoBehaviour
{
    Button returnBtn;
    LoadSceneController loadSceneController;
    public bool isGameOverController;


    // Specific for GameOverScene
    GameObject CongratzGo;
    GameObject CreditsGo;
    GameObject TeamLogoGo;

    // Start is called before the first frame update
    void Start()
    {
        returnBtn = GameObject.Find("Canvas/Return").GetComponent<Button>();
        returnBtn.onClick.AddListener(OnReturn);
        loadSceneController = GameObject.Find("LoadSceneController").GetComponent<LoadSceneController>();


        if (isGameOverController)
        {
            CongratzGo = GameObject.Find("Canvas/Congratz");
            CreditsGo = GameObject.Find("Canvas/Credits");
            TeamLogoGo = GameObject.Find("Canvas/TeamLogo");


            // All three groups start fully transparent, so nothing shows before its turn in the
            // chain.
            CongratzGo.transform.GetComponent<CanvasGroup>().alpha = 0;
            CreditsGo.transform.GetComponent<CanvasGroup>().alpha = 0;
            TeamLogoGo.transform.GetComponent<CanvasGroup>().alpha = 0;


            // Timeline from Start: congratulations fades in at 0.5–1.5 s and out at 3.0–4.0 s, the
            // logo fades in at 4.5–5.5 s and out at 7.0–8.0 s, and the credits fade in at 8.5–9.5
            // s.
            CongratzGo.transform.GetComponent<CanvasGroup>().DOFade(1, 1).SetDelay(0.5f).OnComplete(() =>
            {
                CongratzGo.transform.GetComponent<CanvasGroup>().DOFade(0, 1).SetDelay(1.5f).OnComplete(() =>
                {
                    TeamLogoGo.transform.GetComponent<CanvasGroup>().DOFade(1, 1).SetDelay(0.5f).OnComplete(() =>
                    {
                        TeamLogoGo.transform.GetComponent<CanvasGroup>().DOFade(0, 1).SetDelay(1.5f).OnComplete(() =>
                        {
                            CreditsGo.transform.GetComponent<CanvasGroup>().DOFade(1, 1).SetDelay(0.5f);
                        });
                    });

                });
            });
        }
    }

    public void OnReturn()
    {
        loadSceneController.LoadScene("MainMenu");
    }
}
