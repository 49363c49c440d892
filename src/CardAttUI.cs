/*
 * Shows a card attribute panel, opened from CardUI, that closes on a click on its background.
 */
using UnityEngine;

public class CardAttUI : UILogicBase
{
    private static CardAttUI _instance;
    public CardAttUI()
    {
    }
    public static CardAttUI Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new CardAttUI();
            }
            return _instance;
        }
    }
    public void Open()
    {
        PanelManager.Instance.CreatePanel(EUILogicType.CardAttUI);
    }
    public override void Awake(UIMonoBehaviourBase uibase)
    {
        base.Awake(uibase);
        // In the shown code, the background is the only close control.
        mono.AddClick(transform.Find("bg").gameObject, delegate(GameObject o) {
            CloseUI();
        });
    }
}
