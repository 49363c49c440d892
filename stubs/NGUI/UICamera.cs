// Stands in for NGUI's UICamera: the input side of the UI. There is no touch screen here, so a
// caller delivers a touch by sending its message to the touched object with Notify.
using UnityEngine;

public class UICamera : MonoBehaviour
{
    // The object under the touch; a drag reports it as the surface it is over.
    public static GameObject hoveredObject;
    // Project addition: true while a touch is on the UI, so the map does not pan under it. The
    // input driver sets it.
    public static bool isUISelected;

    // Sends a touch message (OnClick, OnDragStart, OnDrag, ...) to an active object. A disabled
    // UIButton does not take touches.
    public static void Notify(GameObject go, string funcName, object obj)
    {
        if (go == null || !go.activeInHierarchy)
        {
            return;
        }
        UIButton button = go.GetComponent<UIButton>();
        if (button != null && !button.isEnabled)
        {
            return;
        }
        go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
    }
}
