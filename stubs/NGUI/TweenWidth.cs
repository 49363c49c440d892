// Stands in for NGUI's TweenWidth: tweens the width of the object's widget.
using UnityEngine;

public class TweenWidth : UITweener
{
    public int from = 100;
    public int to = 100;

    protected override void OnUpdate(float factor)
    {
        UIWidget widget = GetComponent<UIWidget>();
        if (widget != null)
        {
            widget.width = Mathf.RoundToInt(Mathf.LerpUnclamped(from, to, factor));
        }
    }
}
