// Stands in for NGUI's UIDragDropItem: an object that follows a drag and is dropped on the surface
// under the touch (UICamera.hoveredObject). The project changed OnDragDropMove to report the
// surface it is over.
using UnityEngine;

public class UIDragDropItem : MonoBehaviour
{
    bool mDragging;

    void OnDragStart()
    {
        if (!enabled || mDragging)
        {
            return;
        }
        mDragging = true;
        OnDragDropStart();
    }

    // delta is the touch movement, in the item's parent units.
    void OnDrag(Vector2 delta)
    {
        if (!mDragging)
        {
            return;
        }
        transform.localPosition += new Vector3(delta.x, delta.y, 0f);
        OnDragDropMove(UICamera.hoveredObject);
    }

    void OnDragEnd()
    {
        if (!mDragging)
        {
            return;
        }
        mDragging = false;
        OnDragDropRelease(UICamera.hoveredObject);
    }

    protected virtual void OnDragDropStart()
    {
    }

    protected virtual void OnDragDropMove(GameObject surface)
    {
    }

    protected virtual void OnDragDropRelease(GameObject surface)
    {
    }
}
