using UnityEngine;

/// <summary>
/// Scene-wide scripts: holds the game camera and the screen size. The first Instance read creates
/// it when no scene object did.
/// </summary>
public class GlobalScripts : MonoBehaviour
{
    static GlobalScripts mInstance;
    public GameCamera mGameCamera;

    public static GlobalScripts Instance
    {
        get
        {
            if (mInstance == null)
            {
                mInstance = new GameObject("GlobalScripts").AddComponent<GlobalScripts>();
            }
            return mInstance;
        }
    }

    public static int ScreenWidth
    {
        get { return Screen.width; }
    }

    public static int ScreenHeight
    {
        get { return Screen.height; }
    }

    /// <summary>
    /// Height over width, e.g. 0.75 on a 4:3 screen.
    /// </summary>
    public static float GetScreenScale()
    {
        return ScreenHeight * 1.0f / ScreenWidth;
    }

    void Awake()
    {
        mInstance = this;
        if (mGameCamera == null)
        {
            mGameCamera = GameCamera.Instance;
        }
    }
}
