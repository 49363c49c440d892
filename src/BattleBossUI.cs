/*
 * Hosts a boss battle: Open stores the BossData and creates the panel, and Awake builds a
 * BattleBossLogic from it, calls Init and forwards every frame to it through mono.UpdateAction.
 */
using UnityEngine;
using LitJson;
//Boss战
public class BattleBossUI : UILogicBase
{
    private static BattleBossUI _instance;
    private BossData bossdata = null;
    public BattleBossLogic bossLogic;
    public BattleBossUI()
    {
        
    }
    public static BattleBossUI Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new BattleBossUI();
            }
            return _instance;
        }
    }
    public void Open(BossData _data)
    {
        bossdata = _data;
        PanelManager.Instance.CreatePanel(EUILogicType.BattleBossUI);
    }
    public override void Awake(UIMonoBehaviourBase uibase)
    {
        base.Awake(uibase);
        mono.AddClick(transform.Find("B/info/Sprite2/Button").gameObject, Close);

        //生成boss战逻辑类
        bossLogic = new BattleBossLogic(bossdata);
        bossLogic.Init();
        mono.UpdateAction = Update;
    }
    private void Update()
    {
        bossLogic.Update();
    }
    private void Close(GameObject go)
    {
        // This close path goes straight back to MainUI without reopening the boss list.
        CloseUI();
        MainUI.Instance.Show();
    }
}
