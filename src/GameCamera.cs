using UnityEngine;

/// <summary>
/// The battle scene camera. In the scene it carries a Camera; here the first Instance read creates
/// a GameObject with both.
/// </summary>
public class GameCamera : MonoBehaviour
{
    static GameCamera mInstance;
    Camera mCamera;
    bool mBloom = true;

    public static GameCamera Instance
    {
        get
        {
            if (mInstance == null)
            {
                GameObject go = new GameObject("GameCamera");
                // CameraMove zooms the orthographic size between 0.5 and 1.0.
                go.AddComponent<Camera>().orthographicSize = 1f;
                mInstance = go.AddComponent<GameCamera>();
            }
            return mInstance;
        }
    }

    void Awake()
    {
        mInstance = this;
    }

    public Camera GetCamera()
    {
        if (mCamera == null)
        {
            mCamera = GetComponent<Camera>();
        }
        return mCamera;
    }

    /// <summary>
    /// The bloom setting (GlobalVariable.BBloom). There is no bloom effect to switch here, so the
    /// state is only kept.
    /// </summary>
    public void SetBloomState(bool bOpen)
    {
        mBloom = bOpen;
    }
}
