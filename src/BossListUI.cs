/*
 * Lists every boss in TeamData.BossList with its name, level and rewards. Each row shows either an
 * HP bar with a fight button or a cooldown countdown, and a lock covers scenes not in
 * OpenBossIDList. Each row is named after its boss ID so battle can recover the ID from the
 * clicked button. updateTimes refills the shared attempt count, one attempt per 600 s up to 6,
 * from a stored refill timestamp. Starting a fight hides MainUI and hands the BossData to
 * BattleBossUI after a transition.
 */
using System;
using UnityEngine;

//Boss战列表
public class BossListUI : UILogicBase
{
    private static BossListUI _instance;
    public BossListUI()
    {
    }
    public static BossListUI Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new BossListUI();
            }
            return _instance;
        }
    }
    public void Open()
    {
        PanelManager.Instance.CreatePanel(EUILogicType.BossListUI);
    }
    public override void Awake(UIMonoBehaviourBase uibase)
    {
        base.Awake(uibase);
        mono.AddClick(transform.Find("B/info/Sprite2/Button").gameObject, Close);
        //加载所有boss
        GameObject o_item = transform.Find("info/item").gameObject;
        Transform parent = transform.Find("info/ScrollView/Grid");
        
        o_item.SetActive(true);
        for (int i = 0; i < TeamData.Instance.BossList.Count; i++)
        {
            BossData bossdata = TeamData.Instance.BossList[i];
            GameObject b_item = GameObject.Instantiate(o_item) as GameObject;
            b_item.transform.parent = parent;
            b_item.transform.localScale = Vector3.one;//设置大小
            // battle parses this name back with Convert.ToInt32, so it must stay the plain ID.
            b_item.name = bossdata.ID.ToString();
            mono.AddClick(b_item.transform.Find("Sprite1/Button").gameObject, battle);
            SceneConfig sceneconfig = Singleton<DataManager>.Instance.GetSceneConfig(bossdata.ID);
            MonsterConfig monsterconfig = Singleton<DataManager>.Instance.GetMonsterConfig(sceneconfig.Bossid);
            b_item.transform.Find("name").gameObject.GetComponent<UILabel>().text = monsterconfig.Name;
            mono.SetUITexture(b_item.transform.Find("Texture").gameObject.GetComponent<UITexture>(), monsterconfig.Model);
            b_item.transform.Find("level").gameObject.GetComponent<UILabel>().text = "Lv." + bossdata.GetLevel();
            // Reward arrays are indexed by ID % 100, the same lookup BattleBossResultUI uses when
            // paying out.
            b_item.transform.Find("reward/dnum").gameObject.GetComponent<UILabel>().text = "x" + TeamData.Instance.BossDiamond[bossdata.ID % 100];
            b_item.transform.Find("reward/knum").gameObject.GetComponent<UILabel>().text = "x" + TeamData.Instance.BossCard[bossdata.ID % 100];
            //是否变成进度条
            float cdtime = bossdata.GetBossLeftCDTime();
            // A boss with no cooldown left gets its HP bar and fight button; otherwise only the
            // countdown shows, with the time truncated to whole seconds.
            if (cdtime <= 0)
            {
                UISlider hpbar = b_item.transform.Find("funcbar").gameObject.GetComponent<UISlider>();
                hpbar.value = bossdata.GetBossHpBarValue();
                b_item.transform.Find("funcbar").gameObject.SetActive(true);
                b_item.transform.Find("Sprite1").gameObject.SetActive(true);
                b_item.transform.Find("times").gameObject.SetActive(false);
            }
            else
            {
                b_item.transform.Find("funcbar").gameObject.SetActive(false);
                b_item.transform.Find("Sprite1").gameObject.SetActive(false);
                b_item.transform.Find("times").gameObject.SetActive(true);
                UILabelTimeUpDownCount countdown = b_item.transform.Find("times").gameObject.GetComponent<UILabelTimeUpDownCount>();
                countdown.SetTimeDown((int)cdtime);
            }
            
            //解锁
            if (TeamData.Instance.OpenBossIDList.Contains(bossdata.ID))
            {
                b_item.transform.Find("lock").gameObject.SetActive(false);
            }
            else
            {
                b_item.transform.Find("lock").gameObject.SetActive(true);
                b_item.transform.Find("funcbar").gameObject.SetActive(false);
                b_item.transform.Find("Sprite1").gameObject.SetActive(false);
                b_item.transform.Find("times").gameObject.SetActive(false);
            }
            
            
        }
        // The template is deactivated after cloning so that only the clones show.
        o_item.SetActive(false);
        parent.gameObject.GetComponent<UIGrid>().repositionNow = true;
        updateTimes();
    }
    void updateTimes()
    {
        // Seconds since a fixed UTC epoch, compared with BossTimesAddTime, the stored time of the
        // last refill in the same units.
        System.TimeSpan diffval = (DateTime.UtcNow - new DateTime(2010, 1, 1, 0, 0, 0, 0));
        int diffsec = (int)diffval.TotalSeconds - TeamData.Instance.BossTimesAddTime;
        // A stored time in the future, such as after a clock change, is reset to now and counts as
        // no elapsed time.
        if (diffsec < 0)
        {
            TeamData.Instance.BossTimesAddTime = (int)diffval.TotalSeconds;
            diffsec = 0;
        }
        // Each full 600 s adds one attempt and moves the stored time forward by that many periods,
        // keeping the remainder. For example, 1500 s elapsed adds 2, moves the time by 1200 s and
        // leaves 300 s, so the countdown shows 300.
        if (diffsec >= 600)
        {
            TeamData.Instance.BossTimes += diffsec / 600;
            TeamData.Instance.BossTimesAddTime += 600 * (diffsec / 600);
            // At 6 or more, the count is clamped to 6 and the stored time is set to 0.
            if (TeamData.Instance.BossTimes >= 6)
            {
                TeamData.Instance.BossTimes = 6;
                TeamData.Instance.BossTimesAddTime = 0;
            }
            diffsec = diffsec % 600;
        }
        //战斗次数,增加
        transform.Find("info/time/num").gameObject.GetComponent<UILabel>().text = TeamData.Instance.BossTimes + "/6";
        if (TeamData.Instance.BossTimes < 6)
        {
            UILabelTimeUpDownCount countdown = transform.Find("info/time/times").gameObject.GetComponent<UILabelTimeUpDownCount>();
            countdown.SetTimeDown(600 - diffsec);
            // This same method is registered with the countdown through RegiserTimeFunc.
            countdown.RegiserTimeFunc(updateTimes);
        }
        else
        {
            transform.Find("info/time/times").gameObject.SetActive(false);
        }
    }
    public void battle(GameObject go)
    {
        // The clicked button sits at Sprite1/Button under the row, so its parent's parent is the
        // row, whose name is the boss ID.
        int scenid = Convert.ToInt32(go.transform.parent.parent.name);
        BossData bossdata = TeamData.Instance.GetBossData(scenid);
        //delay 1.3s
        ChangeDayEffectUI.Instance.Open(1.3f);
        Singleton<TimerManager>.Instance.Schedule(0.5f, delegate (Timer timer) {
            Singleton<TimerManager>.Instance.Dispose(timer.onTimerTick);
            MainUI.Instance.Hide();
            CloseUI();
            BattleBossUI.Instance.Open(bossdata);
        });
    }
    private void Close(GameObject go)
    {
        CloseUI();
    }
}
