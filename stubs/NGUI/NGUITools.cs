// Stands in for NGUI's NGUITools: helpers; only the screen size is used.
using UnityEngine;

public static class NGUITools
{
    public static Vector2 screenSize
    {
        get { return new Vector2(Screen.width, Screen.height); }
    }
}
