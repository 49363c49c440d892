using UnityEngine;

/// <summary>
/// 切换黑屏: a full-screen fade to black that covers a change of screens, then fades out and
/// closes itself.
/// </summary>
public class ChangeDayEffectUI : UILogicBase
{
    static ChangeDayEffectUI _instance;
    public static ChangeDayEffectUI Instance
    {
        get
        {
            if (_instance == null) _instance = new ChangeDayEffectUI();
            return _instance;
        }
    }

    private float showTime;

    /// <summary>
    /// Black after at most 0.25 s (the callers swap screens 0.3 s or more after this), clear again
    /// and closed after sec.
    /// </summary>
    public void Open(float sec)
    {
        showTime = sec;
        PanelManager.Instance.CreatePanel(EUILogicType.ChangeDayEffectUI);
    }

    public override void Awake(UIMonoBehaviourBase uibase)
    {
        base.Awake(uibase);
        TweenAlpha ta = transform.Find("bg").gameObject.GetComponent<TweenAlpha>();
        float fade = Mathf.Min(0.25f, showTime / 3f);
        Fade(ta, 0f, 1f, fade);
        mono.BehaviourInvoke(delegate { Fade(ta, 1f, 0f, fade); }, showTime - fade);
        mono.BehaviourInvoke(CloseUI, showTime);
    }

    void Fade(TweenAlpha ta, float from, float to, float duration)
    {
        ta.from = from;
        ta.to = to;
        ta.delay = 0f;
        ta.duration = duration;
        ta.ResetToBeginning();
        ta.PlayForward();
    }
}
