using UnityEngine;

/// <summary>
/// 界面逻辑基类: one object per screen (X.Instance) that outlives its panel. mono, transform and
/// gameObject point at the open panel and are null while the panel is not open.
/// </summary>
public class UILogicBase
{
    public UIMonoBehaviourBase mono;
    public Transform transform;
    public GameObject gameObject;

    /// <summary>
    /// Runs when PanelManager has built the panel; overrides call this first.
    /// </summary>
    public virtual void Awake(UIMonoBehaviourBase uibase)
    {
        mono = uibase;
        transform = uibase.transform;
        gameObject = uibase.gameObject;
        mono.uiLogic = this;
    }

    /// <summary>
    /// Runs once when the panel goes away (CloseUI, or the panel object destroyed); overrides call
    /// this first.
    /// </summary>
    public virtual void Destroy()
    {
        mono = null;
        transform = null;
        gameObject = null;
    }

    /// <summary>
    /// 关闭界面: the screen lets go of its panel at once (Destroy runs now, delays and UpdateAction
    /// stop), the panel object is destroyed at the end of the frame. Does nothing when closed.
    /// </summary>
    public void CloseUI()
    {
        if (mono == null)
        {
            return;
        }
        GameObject go = gameObject;
        mono.uiLogic = null;
        UnityEngine.Object.Destroy(go);
        Destroy();
    }
}
