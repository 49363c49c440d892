/*
 * Copies the game camera's full rotation onto this object every LateUpdate while a camera exists.
 */
using UnityEngine;

public class LookAtCamera : MonoBehaviour {
    void LateUpdate()
    {
        if (null != GlobalScripts.Instance.mGameCamera)
            transform.rotation = GlobalScripts.Instance.mGameCamera.transform.rotation;
    }
}
