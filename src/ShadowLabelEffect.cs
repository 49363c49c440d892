/*
 * Gives a UILabel on the same object a drop shadow by building a child GameObject with a second
 * UILabel under it. The copy takes the parent's font, spacing, effect, size and pivot settings,
 * sits offsetY lower, draws one depth below the parent, and is tinted shadowColor. After that,
 * only the text stays in sync, through the parent's TextUpdateAction; formatting changed after
 * Start is not copied.
 */
using UnityEngine;

/** 
 * 阴影文字
 */
public class ShadowLabelEffect : MonoBehaviour 
{
    UILabel ShadowLabel;
    UILabel parentLabel;
    /// <summary>
    /// The shadow's local Y offset from the parent; the default -3 places it 3 units below the
    /// text.
    /// </summary>
    public float offsetY = -3;
    public Color shadowColor = Color.gray;

    // Use this for initialization
    void Start()
    {
        //创建子节点，复制父文字格式并添加
        parentLabel = gameObject.GetComponent<UILabel>();
        // With no UILabel on this object, no child is made and the component does nothing.
        if (parentLabel != null)
        {
            GameObject go = new GameObject();
            go.transform.parent = transform;
            go.transform.localPosition = new Vector3(0, offsetY, 0);
            go.transform.localScale = Vector3.one;
            go.transform.localRotation = Quaternion.Euler(Vector3.zero);
            ShadowLabel = go.AddComponent<UILabel>();


            CopyLabel(ShadowLabel, parentLabel);

            //颜色灰色显示
            ShadowLabel.color = shadowColor;
            // Plain assignment, so any handler already set on TextUpdateAction is overwritten by
            // this one.
            parentLabel.TextUpdateAction = delegate()
            {
                ShadowLabel.text = parentLabel.text;
            };

            go.transform.localPosition = new Vector3(0, offsetY, 0);
        }
    }

    void CopyLabel(UILabel newl, UILabel parent)
    {
        newl.ambigiousFont = parent.ambigiousFont;
        newl.fontSize = parent.fontSize;
        newl.fontStyle = parent.fontStyle;
        newl.overflowMethod = parent.overflowMethod;
        newl.useFloatSpacing = parent.useFloatSpacing;
        newl.floatSpacingX = parent.floatSpacingX;
        newl.floatSpacingY = parent.floatSpacingY;
        newl.spacingX = parent.spacingX;
        newl.spacingY = parent.spacingY;
        newl.maxLineCount = parent.maxLineCount;
        newl.supportEncoding = parent.supportEncoding;
        newl.applyGradient = parent.applyGradient;
        newl.gradientBottom = parent.gradientBottom;
        newl.gradientTop = parent.gradientTop;
        newl.effectStyle = parent.effectStyle;
        newl.effectColor = parent.effectColor;
        newl.effectDistance = parent.effectDistance;
        // Drawn one step below the parent so it renders behind the text, e.g. parent depth 5 gives
        // shadow depth 4.
        ShadowLabel.depth = parent.depth - 1;
        newl.text = parent.text;
        newl.width = parent.width;
        newl.height = parent.height;
        newl.pivot = parent.pivot;
    }
}
