/*
 * Shows a chest dropped by a boss that pays out diamonds once it is opened. The player opens it by
 * clicking the background, or a 4 s timer opens it automatically. The bopen flag, reset in both
 * Open and Awake, lets only the first call pay out. A second timer then removes the map item,
 * closes the panel and extends two boost timers.
 */
using UnityEngine;
//boss掉落的宝箱
public class BossBoxOpenUI : UILogicBase
{
    private static BossBoxOpenUI _instance;
    BossMapItemLogic bosslogic = null;
    bool bopen = false;
    public BossBoxOpenUI()
    {
    }
    public static BossBoxOpenUI Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new BossBoxOpenUI();
            }
            return _instance;
        }
    }
    public void Open(BossMapItemLogic logic)
    {
        bopen = false;
        bosslogic = logic;
        PanelManager.Instance.CreatePanel(EUILogicType.BossBoxOpenUI);
    }
    public override void Awake(UIMonoBehaviourBase uibase)
    {
        base.Awake(uibase);
        bopen = false;
        mono.AddClick(transform.Find("bg").gameObject, OpenBox);
        transform.Find("info/box").gameObject.SetActive(true);
        transform.Find("info/box2").gameObject.SetActive(false);
        transform.Find("info/light").gameObject.SetActive(false);
        transform.Find("info/Label").gameObject.SetActive(true);
        transform.Find("info/Panel").gameObject.SetActive(false);
        Singleton<TimerManager>.Instance.Schedule(4f, delegate(Timer timer)
        {
            Singleton<TimerManager>.Instance.Dispose(timer.onTimerTick);
            // Skips the automatic open if the player already opened the chest or the panel's
            // object is gone.
            if (!bopen && gameObject != null)
            {
                OpenBox(null);
            }
        });
    }
    //打开宝箱
    private void OpenBox(GameObject go)
    {
        if (!bopen)
        {
            bopen = true;
            transform.Find("info/box").gameObject.SetActive(false);
            transform.Find("info/box2").gameObject.SetActive(true);
            transform.Find("info/light").gameObject.SetActive(true);
            transform.Find("info/Label").gameObject.SetActive(false);
            transform.Find("info/Panel").gameObject.SetActive(true);
            // Diamonds are 3 plus stageID / 5 in integer division, plus the GetRandom(0, 1) bonus,
            // capped at 10. Stage 12 gives 5 before the bonus, and stage 35 gives 10 before the
            // bonus, so the cap keeps it at 10.
            int diamonds = 3 + Battlelogic.Instance.stageID / 5;
            diamonds += BattleFuncion.GetRandom(0, 1);//额外奖励
            if (diamonds > 10)
            {
                diamonds = 10;
            }
            transform.Find("info/Panel/item/Label").gameObject.GetComponent<UILabel>().text = "+"+diamonds;
            GameData.Instance.AddDiamond(diamonds);
            Singleton<TimerManager>.Instance.Schedule(1f, delegate(Timer timer)
            {
                Singleton<TimerManager>.Instance.Dispose(timer.onTimerTick);
                //消失
                Battlelogic.Instance.MapItemLogicClear(bosslogic);
                CloseUI();
                // Both boost times gain 20 on top of their current values when the chest closes.
                GameData.Instance.DoubleSpeedTime += 20;
                GameData.Instance.DoubleGoldTime += 20;
            });
            AudioTools.PlaySound("kaibaoxiang_soundpkg", 1f, 1f);
        }
    }
}
