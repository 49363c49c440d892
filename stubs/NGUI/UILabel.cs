// Stands in for NGUI's UILabel: holds the text and its print settings. Nothing is drawn.
using System;
using UnityEngine;

/// <summary>
/// Null text is stored as "", and TextUpdateAction runs only on an actual change; the print
/// settings fields are never read here.
/// </summary>
public class UILabel : UIWidget
{
    public enum Overflow
    {
        ShrinkContent,
        ClampContent,
        ResizeFreely,
        ResizeHeight,
    }

    public enum Effect
    {
        None,
        Shadow,
        Outline,
        Outline8,
    }

    // Project addition: called whenever the text changes.
    public Action TextUpdateAction;

    public UnityEngine.Object ambigiousFont;
    public int fontSize = 16;
    public FontStyle fontStyle = FontStyle.Normal;
    public Overflow overflowMethod = Overflow.ShrinkContent;
    public bool useFloatSpacing;
    public float floatSpacingX;
    public float floatSpacingY;
    public int spacingX;
    public int spacingY;
    public int maxLineCount;
    public bool supportEncoding = true;
    public bool applyGradient;
    public Color gradientTop = Color.white;
    public Color gradientBottom = new Color(0.7f, 0.7f, 0.7f);
    public Effect effectStyle = Effect.None;
    public Color effectColor = Color.black;
    public Vector2 effectDistance = Vector2.one;

    string mText = "";

    public string text
    {
        get { return mText; }
        set
        {
            string v = value ?? "";
            if (v == mText)
            {
                return;
            }
            mText = v;
            if (TextUpdateAction != null)
            {
                TextUpdateAction();
            }
        }
    }
}
