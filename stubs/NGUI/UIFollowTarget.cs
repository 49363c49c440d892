// Stands in for NGUI's UIFollowTarget: keeps a UI object over a world object. There is no screen
// projection here, so the object takes the target's position. The project added m_ChildTxtObj: the
// child text, shown only while the target is there and active.
using UnityEngine;

public class UIFollowTarget : MonoBehaviour
{
    public Transform target;
    public Camera gameCamera;
    public GameObject m_ChildTxtObj;

    void LateUpdate()
    {
        bool visible = target != null && target.gameObject.activeInHierarchy;
        if (visible)
        {
            transform.position = target.position;
        }
        if (m_ChildTxtObj != null && m_ChildTxtObj.activeSelf != visible)
        {
            m_ChildTxtObj.SetActive(visible);
        }
    }
}
