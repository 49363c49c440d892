using UnityEngine;

/// <summary>
/// 加载界面: shown from the start (GameStartLogic) until the title screen opens.
/// </summary>
public class LoadingUI : UILogicBase
{
    static LoadingUI _instance;
    public static LoadingUI Instance
    {
        get
        {
            if (_instance == null) _instance = new LoadingUI();
            return _instance;
        }
    }

    public override void Awake(UIMonoBehaviourBase uibase)
    {
        base.Awake(uibase);
        // The tables are not loaded yet, so the text is not looked up in Language.
        transform.Find("Label").gameObject.GetComponent<UILabel>().text = "加载中...";
    }
}
