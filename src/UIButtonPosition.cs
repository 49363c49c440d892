using UnityEngine;

/// <summary>
/// Moves the button by an offset while it is pressed. Disabling it (a bought shop row) stops the
/// movement.
/// </summary>
public class UIButtonPosition : MonoBehaviour
{
    public Vector3 pressed = new Vector3(0f, -2f, 0f);
    Vector3 mPos;
    bool mStarted;

    void Start()
    {
        mPos = transform.localPosition;
        mStarted = true;
    }

    void OnPress(bool isPressed)
    {
        if (!enabled || !mStarted)
        {
            return;
        }
        transform.localPosition = isPressed ? mPos + pressed : mPos;
    }

    void OnDisable()
    {
        if (mStarted)
        {
            transform.localPosition = mPos;
        }
    }
}
