/*
 * Opens a panel that loads no data; its only wiring is a background tap that closes it again.
 */
using UnityEngine;

public class HeroUpUI : UILogicBase
{
    static HeroUpUI _instance;
    public static HeroUpUI Instance
    {
        get
        {
            if (_instance == null) _instance = new HeroUpUI();
            return _instance;
        }
    }
    /// <summary>
    /// 打开
    /// </summary>
    public void Open()
    {
        PanelManager.Instance.CreatePanel(EUILogicType.HeroUpUI);
    }
	
    public override void Awake(UIMonoBehaviourBase uibase)
    {
        base.Awake(uibase);
        mono.AddClick(transform.Find("bg").gameObject, delegate(GameObject o)
        {
            CloseUI();
        });
    }
}
