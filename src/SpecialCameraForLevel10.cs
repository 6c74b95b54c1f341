/*
 * Tweens the camera up by a view-height offset when the player rises above local y 10, and back
 * down when it drops below. A flag ensures each crossing starts only one tween.
 */
using DG.Tweening;
using UnityEngine;

public class SpecialCameraForLevel10 : MonoBehaviour
{
    
    
    private bool isInSpecialArea;
    private GameObject player;
    private Vector3 initPos;
    private Vector3 specialAreaPos;

    // Start is called before the first frame update
    void Start()
    {
        isInSpecialArea = false;
        player = GameObject.Find("GameAssets/Wizard");
        initPos = transform.localPosition;

        float mapHeight = this.GetComponent<Camera>().orthographicSize;
        // On a 1024×768 screen the ratio 0.75 exceeds 0.625, so the offset shrinks by 0.625/0.75,
        // about 0.83; wider screens keep the full 2 × orthographicSize.
        if (1.0f * Screen.height / Screen.width > 0.625f)
        {
            mapHeight *= 0.625f / (1.0f * Screen.height / Screen.width);
        }

        specialAreaPos = initPos + new Vector3(0, mapHeight * 2, 0);
    }
    // Update is called once per frame
    void Update()
    {
        if (player.transform.localPosition.y > 10f && !isInSpecialArea)
        {
            transform.DOMoveY(specialAreaPos.y, 1f).SetEase(Ease.InOutCubic);
            isInSpecialArea = true;

        }
        // At exactly y 10 neither branch fires, and the camera stays where it is.
        if(player.transform.localPosition.y < 10f && isInSpecialArea)
        {
            transform.DOMoveY(initPos.y,1f).SetEase(Ease.InOutCubic);
            isInSpecialArea = false;
        }
    }
}
