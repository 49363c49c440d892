// Stands in for NGUI's UIRoot: the top of the UI, laid out for a fixed screen height.
using UnityEngine;

public class UIRoot : MonoBehaviour
{
    // The UI's height in its own units, whatever the screen's pixel height.
    public int manualHeight = 720;

    // UI units per screen pixel for the UI that go belongs to (1 outside any UIRoot).
    public static float GetPixelSizeAdjustment(GameObject go)
    {
        UIRoot root = go != null ? go.GetComponentInParent<UIRoot>() : null;
        if (root == null || Screen.height <= 0)
        {
            return 1f;
        }
        return (float)root.manualHeight / Screen.height;
    }
}
