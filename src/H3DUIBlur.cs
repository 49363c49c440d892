/*
 * Renders a set of cameras once into a new small render texture and blurs it in place with a
 * shader material, for use as a blurred UI backdrop. CaptureScreenshot filters the cameras, saves
 * each one's culling mask and aspect, points them all at the texture, renders them in list order,
 * and restores their settings before blurring. The blur material is shared static state, created
 * on first use by CreateRenderTexture. The caller owns the returned texture and frees it with
 * ReleaseRenderTexture.
 */
using UnityEngine;
using System.Collections.Generic;

public class H3DUIBlur : MonoBehaviour
{
    private static Material mat;

    private class CameraParam
    {
        public int cullingMask;
        /// <summary>
        /// The value -1 marks a camera whose aspect equalled the screen aspect, so the restore step
        /// calls ResetAspect instead of setting a fixed value.
        /// </summary>
        public float aspect = -1;
    }
    /// <summary>
    /// 截图像
    /// </summary>
    public static RenderTexture CaptureScreenshot(Camera[] cameras, int width = 64, int height = 64, int blurTimes = 3)
    {
        float screenAspect = NGUITools.screenSize.x / NGUITools.screenSize.y;
        List<Camera> cameraList = new List<Camera>();
        Dictionary<Camera, CameraParam> camParam = new Dictionary<Camera, CameraParam>();
        for (int i = 0; i < cameras.Length; i++)
        {
            Camera tmpCam = cameras[i];
            // Missing or destroyed cameras, disabled cameras and cameras that already draw into a
            // texture are left out, so this method never replaces another target.
            if (tmpCam == null || !tmpCam.enabled || tmpCam.targetTexture != null)
            {
                continue;
            }
            // A camera listed twice in the input is rendered and restored only once.
            if (!cameraList.Contains(tmpCam))
            {
                cameraList.Add(tmpCam);
                CameraParam tmpParam = new CameraParam();

                tmpParam.cullingMask = tmpCam.cullingMask;                   
                tmpParam.aspect = -1;
                if (tmpCam.aspect != screenAspect)
                {
                    tmpParam.aspect = tmpCam.aspect;
                }
                camParam[tmpCam] = tmpParam;
            }
        }
        // A null texture means the blur shader was not found, and returning here leaves every
        // camera untouched.
        RenderTexture retRT = CreateRenderTexture(width, height);
        if (retRT == null)
        {
            return null;
        }
        for (int i = 0; i < cameraList.Count; i++)
        {
            Camera tmpSourceCam = cameraList[i];
            float aspect = tmpSourceCam.aspect;
            tmpSourceCam.targetTexture = retRT;
            tmpSourceCam.aspect = aspect;
            int _layer = LayerMask.NameToLayer("HeadBar");
            // NameToLayer returns -1 for an unknown name. Pow(2, layer) is that layer's bit, so
            // layer 9 gives 512, and clearing it keeps that layer out of the capture.
            if (_layer > 0)
            {
                tmpSourceCam.cullingMask &= ~(int)Mathf.Pow(2, _layer);
            }
        }
        for (int i = 0; i < cameraList.Count; i++)
        {
            Camera tmpSourceCam = cameraList[i];
            tmpSourceCam.Render();
        }

        // Puts back each camera's saved mask and aspect and detaches the texture, so the cameras
        // draw to the screen again.
        for (int i = 0; i < cameraList.Count; i++)
        {
            Camera tmpSourceCam = cameraList[i];
            CameraParam tmpCamParam = camParam[tmpSourceCam];
            tmpSourceCam.cullingMask = tmpCamParam.cullingMask;
            tmpSourceCam.targetTexture = null;
            if (tmpCamParam.aspect != -1)
            {
                tmpSourceCam.aspect = tmpCamParam.aspect;
            }
            else
            {
                tmpSourceCam.ResetAspect();
            }
        }
        camParam.Clear();
        RenderTexture tmpRT = RenderTexture.GetTemporary(width, height);
        tmpRT.wrapMode = retRT.wrapMode;
        tmpRT.filterMode = retRT.filterMode;
        Graphics.Blit(retRT, tmpRT, mat);
        // The passes alternate from retRT to tmpRT and back, so the result ends in retRT. A
        // blurTimes of 3 gives six blits, and 0 leaves the render unblurred.
        for (int i = 0; i < blurTimes * 2; i++)
        {
            if (i % 2 == 0)
            {
                Graphics.Blit(retRT, tmpRT, mat);
            }
            else
            {
                Graphics.Blit(tmpRT, retRT, mat);
            }
        }
        RenderTexture.ReleaseTemporary(tmpRT);
        return retRT;
    }
    private static RenderTexture CreateRenderTexture(int width, int height)
    {
        if (mat == null)
        {
            Shader tmpShader = Shader.Find("H3D/H3DUIBlur");
            if (tmpShader == null)
            {
                Debug.LogError("H3DUIBlur CreateRenderTexture  Shader.Find(H3D/H3DUIBlur) =null ");
                return null;
            }
            mat = new Material(tmpShader);
        }
        // The texture gets a 24-bit depth buffer. Its clamp and bilinear settings are copied to
        // the temporary texture used while blurring.
        RenderTexture texture = new RenderTexture(width, height, 24);
        texture.wrapMode = TextureWrapMode.Clamp;
        texture.filterMode = FilterMode.Bilinear;
        return texture;
    }
    /// <summary>
    /// 释放RenderTexture
    /// </summary>
    public static void ReleaseRenderTexture(RenderTexture rt)
    {
        if (rt != null)
        {
            Destroy(rt);
        }
    }
}
