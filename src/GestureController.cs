/*
 * Records a drawn stroke and classifies it with the point-cloud recognizer. Start loads training
 * gestures from Resources and from any XML files in the persistent data path. Between
 * StartGestureDrawing and EndGestureDrawing, Update samples the pointer each frame into points and
 * a line renderer. After the end, a short real-time buffer lets a new press continue the same
 * gesture; otherwise Recognize runs, the name and score go to SpellCastingController, and the
 * strokes are cleared.
 */
using System.Collections.Generic;
using System.Collections;
using PDollarGestureRecognizer;
using UnityEngine;
using System.IO;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class GestureController : MonoBehaviour
{

    public Transform gestureOnScreenPrefab;
    RuntimePlatform platform;

    private int vertexCount;

    private List<LineRenderer> gestureLinesRenderer = new List<LineRenderer>();
    private LineRenderer currentGestureLineRenderer;

    List<Gesture> trainingSet = new List<Gesture>();

    List<Point> points = new List<Point>();
    /// <summary>
    /// Every recorded point carries this one stroke id, and ClearStrokes resets it to -1.
    /// </summary>
    int strokeId = -1;

    /// <summary>
    /// This keeps its last value while there is no touch or press, so sampling repeats the last
    /// position.
    /// </summary>
    Vector3 virtualKeyPosition = Vector2.zero;

    SpellCastingController spellCastingController;

    string newGestureName = "";

    public GameObject gestureEffect;
    bool isDrawingGesture;
    bool isGestureButtonDown;
    bool isWaitingForGesture;
    public float gestureBuffer = 0.1f;

    [HideInInspector]
    public string message;
    [HideInInspector]
    public float score;
    bool recognized;

    GameObject currentGestureEffect;
    // Start is called before the first frame update
    void Start()
    {
        spellCastingController = GameObject.Find("GameManagement/Controllers/SpellCastingController")
                                           .GetComponent<SpellCastingController>();

        platform = Application.platform;
        TextAsset[] gesturesXml = Resources.LoadAll<TextAsset>("GestureSet/10-stylus-MEDIUM/");

        foreach (TextAsset gestureXml in gesturesXml)
        {
            trainingSet.Add(GestureIO.ReadGestureFromXML(gestureXml.text));
        }

        string[] gestureFiles = Directory.GetFiles(Application.persistentDataPath, "*.xml");

        foreach (string filePath in gestureFiles)
        {
            trainingSet.Add(GestureIO.ReadGestureFromFile(filePath));
        }

    }

    // Update is called once per frame
    void Update()
    {
        #region TAKING GESTURE INPUTS
        if (platform == RuntimePlatform.IPhonePlayer || platform == RuntimePlatform.Android)
        {
            if (Input.touchCount > 0)
            {
                virtualKeyPosition = new Vector3(Input.GetTouch(0).position.x, Input.GetTouch(0).position.y);
            }
        }
        else
        {
            if (Input.GetMouseButton(0))
            {
                virtualKeyPosition = new Vector3(Input.mousePosition.x, Input.mousePosition.y);
            }
        }
        #endregion

        // The z of 10 places the effect ten units in front of the camera at the pointer.
        if (currentGestureEffect != null)
            currentGestureEffect.transform.position = Camera.main.ScreenToWorldPoint(
                new Vector3(virtualKeyPosition.x, virtualKeyPosition.y, 10));

        // No points are recorded during the release buffer, even if the button is pressed again.
        if (isDrawingGesture && !isWaitingForGesture) {
            //Store pos information

            points.Add(new Point(
                virtualKeyPosition.x,
                -virtualKeyPosition.y,
                strokeId));


            if (currentGestureLineRenderer != null)
            {

                currentGestureLineRenderer.SetVertexCount(++vertexCount);
                currentGestureLineRenderer.SetPosition(
                    vertexCount - 1,
                    Camera.main.ScreenToWorldPoint(
                        new Vector3(virtualKeyPosition.x, virtualKeyPosition.y, 10)));
            }
        }

    }

    public void StartGestureDrawing() {
        isGestureButtonDown = true;
        // A press during the buffer finds isDrawingGesture still true, so the existing line
        // continues instead of a new one starting.
        if (!isDrawingGesture) 
        {
            Transform tmpGesture = Instantiate(gestureOnScreenPrefab, transform.position, transform.rotation);

            currentGestureLineRenderer = tmpGesture.GetComponent<LineRenderer>();

            currentGestureLineRenderer.SetVertexCount(0);
            vertexCount = 0;

            currentGestureEffect = Instantiate(gestureEffect, 
                                               transform.position, 
                                               Quaternion.identity);
        }
        isDrawingGesture = true;
    }

    public void EndGestureDrawing() {
        isGestureButtonDown = false;
        StartCoroutine(LateEndDrawing());
    }

    /// <summary>
    /// The wait uses real time, so it ignores timeScale. If the button went down again meanwhile,
    /// isGestureButtonDown is true and the gesture stays open.
    /// </summary>
    IEnumerator LateEndDrawing() {
        isWaitingForGesture = true;
        yield return new WaitForSecondsRealtime(gestureBuffer);
        isWaitingForGesture = false;
        if (!isGestureButtonDown) {
            if (isDrawingGesture) {
                Recognize();
                spellCastingController.EndDrawingGesture(message, score);
                ClearStrokes();
            }
            isDrawingGesture = false;
            
        }
    }

    public void ClearStrokes()
    {
        strokeId = -1;

        points.Clear();

        // The effect lingers for two scaled seconds before it is destroyed. Both the effect and
        // the line renderer must have been created by StartGestureDrawing first.
        StartCoroutine(LateDestroy(currentGestureEffect.gameObject, 2));
        currentGestureEffect = null;

        currentGestureLineRenderer.SetVertexCount(0);
        Destroy(currentGestureLineRenderer.gameObject);
    }

    IEnumerator LateDestroy(GameObject go, float waitTime) {
        yield return new WaitForSeconds(waitTime);
        Destroy(go);
    }

    /// <summary>
    /// This keeps the first point, then each interior point more than 5 pixels from its predecessor
    /// in the original list, and drops the last point. Example: x at 0, 3, 10, 12 keeps 0, skips 3,
    /// keeps 10 (7 from 3) and drops 12. An empty list throws at points[0].
    /// </summary>
    List<Point> CleanUpNearPoints(List<Point> points)
    {

        var result = new List<Point>();
        result.Add(points[0]);

        for (int i = 1; i < points.Count - 1; i++)
        {
            if (Point.GetDistance(points[i], points[i - 1]) > 5.0f)
            {
                result.Add(points[i]);
            }
        }

        return result;
    }

    void Recognize()
    {
        recognized = true;

        var cleanedUpPoints = CleanUpNearPoints(points);

        Gesture candidate = new Gesture(cleanedUpPoints.ToArray());
        // If only one point survives cleanup, the result is the "NULL" message with score 0, and
        // the classifier is not called.
        if (cleanedUpPoints.Count == 1)
        {
            message = "NULL";
            score = 0;
            return;
        }

        Result gestureResult = PointCloudRecognizer.Classify(candidate, trainingSet.ToArray());
        message = gestureResult.GestureClass;
        score = gestureResult.Score;
    }
}
