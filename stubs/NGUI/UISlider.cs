// Stands in for NGUI's UISlider: a 0..1 value shown between a background and a foreground widget.
// The project added AimValue/AimSpeed: the value glides towards the aim each frame.
using UnityEngine;

public class UISlider : MonoBehaviour
{
    // Project addition: the value moves towards this each frame; a negative aim means none.
    public float AimValue = -1f;
    // Project addition: how far the value moves towards the aim per second.
    public float AimSpeed = 1f;

    float mValue = 1f;
    UIWidget mForeground;
    UIWidget mBackground;

    public float value
    {
        get { return mValue; }
        set { mValue = Mathf.Clamp01(value); }
    }

    // The child named "Foreground", unless set.
    public UIWidget foregroundWidget
    {
        get
        {
            if (mForeground == null)
            {
                mForeground = ChildWidget("Foreground");
            }
            return mForeground;
        }
        set { mForeground = value; }
    }

    // The child named "Background", else the slider's own widget, unless set.
    public UIWidget backgroundWidget
    {
        get
        {
            if (mBackground == null)
            {
                mBackground = ChildWidget("Background") ?? GetComponent<UIWidget>();
            }
            return mBackground;
        }
        set { mBackground = value; }
    }

    UIWidget ChildWidget(string childName)
    {
        Transform t = transform.Find(childName);
        return t != null ? t.GetComponent<UIWidget>() : null;
    }

    protected virtual void Update()
    {
        if (AimValue < 0f || mValue == AimValue)
        {
            return;
        }
        value = Mathf.MoveTowards(mValue, AimValue, AimSpeed * Time.deltaTime);
    }
}
