// Stands in for NGUI's UIWidget: a rectangle with a colour, size and depth. Nothing is drawn.
using UnityEngine;

public class UIWidget : UIRect
{
    public enum Pivot
    {
        TopLeft,
        Top,
        TopRight,
        Left,
        Center,
        Right,
        BottomLeft,
        Bottom,
        BottomRight,
    }

    public Color color = Color.white;
    public int width = 100;
    public int height = 100;
    public int depth;
    public Pivot pivot = Pivot.Center;

    public override float alpha
    {
        get { return color.a; }
        set { color.a = value; }
    }

    // Where the pivot sits inside the rectangle: (0,0) bottom-left, (1,1) top-right.
    public Vector2 pivotOffset
    {
        get
        {
            int i = (int)pivot;
            return new Vector2((i % 3) * 0.5f, 1f - (i / 3) * 0.5f);
        }
    }

    // The rectangle in relativeParent's space (in the widget's own space when it is null).
    public Bounds CalculateBounds(Transform relativeParent)
    {
        Vector2 po = pivotOffset;
        float x0 = -po.x * width;
        float y0 = -po.y * height;
        Vector3 min = new Vector3(x0, y0, 0f);
        Vector3 max = new Vector3(x0 + width, y0 + height, 0f);
        if (relativeParent == null)
        {
            Bounds local = new Bounds(min, Vector3.zero);
            local.Encapsulate(max);
            return local;
        }
        Vector3 a = relativeParent.InverseTransformPoint(transform.TransformPoint(min));
        Vector3 b = relativeParent.InverseTransformPoint(transform.TransformPoint(max));
        Bounds bounds = new Bounds(a, Vector3.zero);
        bounds.Encapsulate(b);
        return bounds;
    }
}
