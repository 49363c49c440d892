/*
 * Touch and mouse camera control: Update reads input and stores a pending pan delta or pinch
 * amount, and LateUpdate applies it. A one-finger or mouse drag pans this object's transform
 * within fixed x and y bounds, while a two-finger pinch changes the orthographic size of
 * GameCamera's camera within set limits. m_IsSingleFinger and lastTwoTouch carry the previous
 * frame's touch state, so the first frame of a pinch and the first frame after one only reset
 * reference points.
 */
using UnityEngine;

public class CameraMove : MonoBehaviour
{
    /// <summary>
    /// Pinch amount per frame, set by ScaleCamera and read in LateUpdate; a positive value zooms
    /// out and a negative one zooms in.
    /// </summary>
    public float distance = 10.0f;                  // 缩放距离   
    public float scaleFactor = 1.0f;
    public float maxDistance = 30.0f;               // 最大缩放距离   
    public float minDistance = 5;                 // 最小缩放距离  
    public bool useMouse = true;

    public float xMin = -350.0f;                    //x轴移动模板
    public float xMax = 1715.0f;
    public float yMin = 110.0f;
    public float yMax = 600f;

    private Vector2 oldPosition1;                   // 手指1的位置  
    private Vector2 oldPosition2;                   // 手指2的位置  
    private Vector2 lastSingleTouchPosition;
    private Vector3 m_CameraOffset;
    private Camera m_Camera;
    private bool m_IsSingleFinger = false;
    private float mx = 0.0f;
    private float my = 0.0f;
    private Vector3 start;
    private bool lastTwoTouch = false;
    // Update is called once per frame  
    void Update()
    {
        // Input over a UI element is ignored entirely, and pending values stay as they are.
        if (UICamera.isUISelected)
            return;

        if (Input.touchCount > 1)
        {
            // First frame of a pinch: records the reference positions and clears distance so no
            // earlier zoom step is applied.
            if (m_IsSingleFinger)
            {
                oldPosition1 = Input.GetTouch(0).position;
                oldPosition2 = Input.GetTouch(1).position;
                distance = 0;
            }
            else
            {
                if (Input.GetTouch(0).phase == TouchPhase.Moved ||
                    Input.GetTouch(1).phase == TouchPhase.Moved)
                {
                    ScaleCamera();
                }
            }
            m_IsSingleFinger = false;
            lastTwoTouch = true;
        }
        else
        {
            if (Input.GetMouseButtonDown(0))
            {
                start = Input.mousePosition;
            }

            // After a pinch ends, the drag origin is reset to the current pointer so the remaining
            // finger does not pan by the jump.
            if (lastTwoTouch)
            {
                lastTwoTouch = false;
                start = Input.mousePosition;
            }
            else if (Input.GetMouseButton(0))
            {
                // Delta is origin minus current, so dragging left gives a positive mx and moves
                // the camera right.
                mx = start.x - Input.mousePosition.x;
                my = start.y - Input.mousePosition.y;
                start = Input.mousePosition;
            }

            m_IsSingleFinger = true;
        }
    }

    void ScaleCamera()
    {
        Vector2 newPosition1 = Input.GetTouch(0).position;
        Vector2 newPosition2 = Input.GetTouch(1).position;

        float newDistance = Vector3.Distance(newPosition1, newPosition2);
        float oldDistance = Vector3.Distance(oldPosition1, oldPosition2);

        // Fingers moving apart make distance negative: old 200, new 220, scaleFactor 1 and
        // deltaTime 0.04 give -0.8, which LateUpdate turns into a size change of -0.008.
        distance = (-newDistance + oldDistance) * scaleFactor * Time.deltaTime;

        oldPosition1 = newPosition1;
        oldPosition2 = newPosition2;
    }

    void LateUpdate()
    {
        if (mx != 0 || my != 0)
        {
            float scale = 0.1f;

            Vector3 translate = new Vector3(mx, my, 0);
            transform.Translate(translate * Time.deltaTime * scale, Space.Self);
            // Cleared so each drag step is applied once; any frame with a pending pan skips zoom
            // altogether.
            mx = my = 0f;

            float x = transform.localPosition.x;
            float y = transform.localPosition.y;

            if (y < yMin)
            {
                y = yMin;
            }
            if (y > yMax)
            {
                y = yMax;
            }

            x = Mathf.Clamp(x, xMin, xMax);
            // Z is forced to 0 here, whatever it was before.
            transform.localPosition = new Vector3(x, y, 0f);
        }
        else
        {
            // distance is not cleared after use, so the last pinch step repeats each frame while
            // two fingers stay down.
            if (!m_IsSingleFinger)
            {
                if (distance > 0.0f)
                {
                    float f = GameCamera.Instance.GetCamera().orthographicSize;
                    f += distance * 0.01f;
                    if (f > 1.0f)
                    {
                        f = 1.0f;
                    }

                    // Screens whose scale from GlobalScripts is within 0.05 of 0.75 get a lower
                    // upper bound of 0.8.
                    if (Mathf.Abs(GlobalScripts.GetScreenScale() - 0.75f) < 0.05f)
                    {
                        if (f > 0.8f)
                        {
                            f = 0.8f;
                        }
                    }

                    GameCamera.Instance.GetCamera().orthographicSize = f;
                }
                else if (distance < 0.0f)
                {

                    float f = GameCamera.Instance.GetCamera().orthographicSize;
                    f += distance * 0.01f;
                    if (f < 0.5f)
                    {
                        f = 0.5f;
                    }

                    GameCamera.Instance.GetCamera().orthographicSize = f;
                }
            }
        }
    }
}
