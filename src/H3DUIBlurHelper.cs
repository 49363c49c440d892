/*
 * Fills this object's UITexture with a blurred capture each time the object is enabled, and frees
 * that capture on re-enable, disable and destroy. On enable it checks for the UITexture and a
 * UIRoot, picks the cameras to capture, and passes them with the configured size and blur count to
 * H3DUIBlur.CaptureScreenshot.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class H3DUIBlurHelper : MonoBehaviour
{
    /// <summary>
    /// 组件自身UITexture操作对象
    /// </summary>
    private UITexture mTexure;

    /// <summary>
    /// 组件实例化时定义外部显示摄像机对象
    /// </summary>
    [Header("指定对哪些相机拍照")]
    public Camera OwnerCamera;

    /// <summary>
    /// 组件实例化时定义图片截取后的宽度
    /// </summary>
    [Header("截图宽度")]
    public int width = 128;

    /// <summary>
    /// 组件实例化时定义图片截取后的高度
    /// </summary>
    [Header("截图高度")]
    public int height = 128;

    /// <summary>
    /// 组件实例化时定义图片模糊次数
    /// </summary>
    [Header("模糊次数")]
    public int blurTimes = 3;

    /// <summary>
    /// 组件实例化时定义是否使用所有摄像机进行截取
    /// </summary>
    [Header("使用所有摄像机拍照")]
    public bool UseAllCamerasCapture = true;

    private bool isFirst = true;

    void Awake()
    {
        // The UITexture is looked up only once, and if it is missing, OnEnable logs an error and
        // captures nothing.
        mTexure = GetComponent<UITexture>();
        if (mTexure == null)
        {
            Debug.LogError("Can't find UITexture.");
        }
    }

    void OnEnable()
    {
        if (mTexure == null)
        {
            Debug.LogError("Can't find UITexture.");
            return;
        }
        UIRoot uiroot = GameObject.FindObjectOfType<UIRoot>();
        if (uiroot == null)
        {
            Debug.LogError("Can't find UIRoot.");
            return;
        }
        float pixelSizeAdjustment = UIRoot.GetPixelSizeAdjustment(gameObject);
        List<Camera> cameraList = new List<Camera>();
        // Keeps cameras with lower depth than OwnerCamera, which draw before it. With no
        // OwnerCamera every camera is kept. This list is used only when UseAllCamerasCapture is
        // false.
        for (int i = 0; i < Camera.allCameras.Length; i++)
        {
            if (OwnerCamera == null || OwnerCamera.depth > Camera.allCameras[i].depth)
            {
                cameraList.Add(Camera.allCameras[i]);
            }
        }
        // Frees the texture from the previous enable before the new capture replaces it.
        if (mTexure.mainTexture != null && mTexure.mainTexture is RenderTexture)
        {
            H3DUIBlur.ReleaseRenderTexture(mTexure.mainTexture as RenderTexture);
        }
        mTexure.mainTexture = H3DUIBlur.CaptureScreenshot(UseAllCamerasCapture ? Camera.allCameras : cameraList.ToArray(), width, height, blurTimes);
        mTexure.enabled = true;
    }

    void OnDisable()
    {
        // Frees the capture when the object is hidden, and the next OnEnable makes a fresh one.
        if (mTexure != null && mTexure.mainTexture != null && mTexure.mainTexture is RenderTexture)
        {
            H3DUIBlur.ReleaseRenderTexture(mTexure.mainTexture as RenderTexture);
        }
    }

    void OnDestroy()
    {
        if (mTexure != null && mTexure.mainTexture != null && mTexure.mainTexture is RenderTexture)
        {
            H3DUIBlur.ReleaseRenderTexture(mTexure.mainTexture as RenderTexture);
        }
    }

    IEnumerator OnApplicationPause(bool isPause)
    {
        yield return 1;
    }
}
