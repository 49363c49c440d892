// Stands in for NGUI's UIPanel: a group of widgets with a depth, an alpha and an optional clip area.
using UnityEngine;

public class UIPanel : UIRect
{
    public int depth;
    public UIDrawCall.Clipping clipping = UIDrawCall.Clipping.None;
    // Centre (x, y) and size (z, w) of the clip area.
    public Vector4 clipRange;

    float mAlpha = 1f;

    public override float alpha
    {
        get { return mAlpha; }
        set { mAlpha = Mathf.Clamp01(value); }
    }
}
