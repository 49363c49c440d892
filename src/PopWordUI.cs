using UnityEngine;

/// <summary>
/// 飘字层: short messages that rise, fade and go away by themselves.
/// </summary>
public class PopWordUI : UILogicBase
{
    static PopWordUI _instance;
    public static PopWordUI Instance
    {
        get
        {
            if (_instance == null) _instance = new PopWordUI();
            return _instance;
        }
    }

    public void Open()
    {
        PanelManager.Instance.CreatePanel(EUILogicType.PopWordUI);
    }

    public override void Awake(UIMonoBehaviourBase uibase)
    {
        base.Awake(uibase);
        transform.Find("item").gameObject.SetActive(false);
    }

    /// <summary>
    /// 飘字: shows text in color (white when no color is given) for 1.5 s. Opens the layer if it is
    /// not open.
    /// </summary>
    public void Pop(string text, Color color = default(Color))
    {
        if (transform == null)
        {
            Open();
        }
        if (color.a <= 0f)
        {
            color = Color.white;
        }

        GameObject item = UnityEngine.Object.Instantiate(transform.Find("item").gameObject) as GameObject;
        item.transform.parent = transform;
        item.transform.localScale = Vector3.one;
        item.name = "word";
        item.SetActive(true);

        UILabel label = item.GetComponent<UILabel>();
        label.text = text;
        label.color = color;

        // Rises 120 over the whole time and fades out in the last 0.5 s.
        TweenPosition tp = item.GetComponent<TweenPosition>();
        tp.from = Vector3.zero;
        tp.to = new Vector3(0, 120, 0);
        tp.delay = 0f;
        tp.duration = 1.5f;
        tp.ResetToBeginning();
        tp.PlayForward();

        TweenAlpha ta = item.GetComponent<TweenAlpha>();
        ta.from = 1f;
        ta.to = 0f;
        ta.delay = 1f;
        ta.duration = 0.5f;
        ta.ResetToBeginning();
        ta.PlayForward();

        mono.BehaviourInvoke(delegate { UnityEngine.Object.Destroy(item); }, 1.5f);
    }
}
