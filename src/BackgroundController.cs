using UnityEngine;

public class BackgroundController : MonoBehaviour
{
    // Start is called before the first frame update
    Camera mainCamera;
    void Start()
    {
        mainCamera = GameObject.Find("Main Camera").GetComponent<Camera>();
        var mainCameraPos = mainCamera.transform.localPosition;
        transform.localPosition = new Vector3(mainCameraPos.x, mainCameraPos.y, 0);
        // Scale follows orthographicSize only here, so later zoom changes are not followed.
        var newScale = mainCamera.orthographicSize * 0.28125f;
        transform.localScale = new Vector3(newScale, newScale, newScale);
    }

    // Update is called once per frame
    void Update()
    {
        var mainCameraPos = mainCamera.transform.localPosition;
        // Only x and y track the camera. z stays 0, in front of the camera, which is held at z
        // -10.
        transform.localPosition = new Vector3(mainCameraPos.x, mainCameraPos.y, 0);
    }
}
