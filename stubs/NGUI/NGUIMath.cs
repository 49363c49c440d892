// Stands in for NGUI's NGUIMath: bounds of a widget hierarchy.
using UnityEngine;

public static class NGUIMath
{
    // The bounds of content's widgets (and its children's, when considerChildren) in relativeTo's
    // space; widgets on inactive objects count when considerInactive. Empty bounds at the origin
    // when there are none.
    public static Bounds CalculateRelativeWidgetBounds(Transform relativeTo, Transform content,
        bool considerInactive, bool considerChildren = true)
    {
        bool found = false;
        Bounds bounds = new Bounds(Vector3.zero, Vector3.zero);
        UIWidget[] widgets = considerChildren
            ? content.GetComponentsInChildren<UIWidget>(considerInactive)
            : content.GetComponents<UIWidget>();
        foreach (UIWidget w in widgets)
        {
            Bounds b = w.CalculateBounds(relativeTo);
            if (found)
            {
                bounds.Encapsulate(b);
            }
            else
            {
                bounds = b;
                found = true;
            }
        }
        return bounds;
    }
}
