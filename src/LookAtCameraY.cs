/*
 * Each LateUpdate, takes only the game camera's yaw and keeps this object's own pitch and roll,
 * while a camera exists.
 */
using UnityEngine;

public class LookAtCameraY : MonoBehaviour
{
    void LateUpdate()
    {
        if (null != GlobalScripts.Instance.mGameCamera)
            transform.rotation = Quaternion.Euler(transform.rotation.eulerAngles.x, GlobalScripts.Instance.mGameCamera.transform.rotation.eulerAngles.y, transform.rotation.eulerAngles.z);
    }
}
