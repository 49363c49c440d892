/*
 * Shows the outcome of a boss fight and writes it back into the saved boss state. Open stores the
 * scene ID, kill flag and damage, then asks PanelManager to create the panel. Awake reads those
 * fields, so Open must set them first. On a loss, Awake copies the live HP values out of
 * BattleBossUI.Instance.bossLogic, which must still exist at that point, into the BossData. On a
 * kill, it grants diamonds and random cards and unlocks the next scene ID. Both paths spend one
 * boss attempt and save GameData and TeamData, and the close button shuts this panel and the
 * battle panel before returning to the boss list.
 */
using UnityEngine;
using LitJson;
using System;

//Boss战结算界面
public class BattleBossResultUI : UILogicBase
{
    /// <summary>
    /// Lazily created shared instance; the three fields below carry Open's arguments over to Awake.
    /// </summary>
    private static BattleBossResultUI _instance;
    int sceneID = 0;
    bool bKill = false;
    int damage = 0;
    public BattleBossResultUI()
    {
    }
    public static BattleBossResultUI Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new BattleBossResultUI();
            }
            return _instance;
        }
    }
    public void Open(int _sceneID,bool bkill,int _damage)
    {
        sceneID = _sceneID;
        bKill = bkill;
        damage = _damage;
        PanelManager.Instance.CreatePanel(EUILogicType.BattleBossResultUI);
    }
    public override void Awake(UIMonoBehaviourBase uibase)
    {
        base.Awake(uibase);
        // The "B" group with the close button stays hidden until a timer shows it, in either
        // branch.
        transform.Find("B").gameObject.SetActive(false);
        transform.Find("info/damage").gameObject.GetComponent<UILabel>().text = Function.GetNumShowStr(damage);
        mono.AddClick(transform.Find("B/info/Sprite2/Button").gameObject, Close);
        transform.Find("info/fail").gameObject.SetActive(false);
        var bossdata = TeamData.Instance.GetBossData(sceneID);
        if (!bKill)
        {
            // Slot 0 holds the boss itself and slots 1 and 2 hold the two other enemies; with two
            // enemies in the list, both slots are written in list order.
            bossdata.SetHP(0, BattleBossUI.Instance.bossLogic.boss.HP);
            if (BattleBossUI.Instance.bossLogic.EnemyList.Count == 2)
            {
                bossdata.SetHP(1, BattleBossUI.Instance.bossLogic.EnemyList[0].HP);
                bossdata.SetHP(2, BattleBossUI.Instance.bossLogic.EnemyList[1].HP);
            }
            else if (BattleBossUI.Instance.bossLogic.EnemyList.Count == 1)
            {
                // With one enemy in the list, its HP goes to slot 2 when slot 1 already records 0
                // HP, and to slot 1 otherwise; with no enemies, only slot 0 is written.
                if (bossdata.getBossCurrentHP(1) == 0)
                {
                    bossdata.SetHP(2, BattleBossUI.Instance.bossLogic.EnemyList[0].HP);
                }
                else
                {
                    bossdata.SetHP(1, BattleBossUI.Instance.bossLogic.EnemyList[0].HP);
                }
            }
            transform.Find("info/get").gameObject.SetActive(false);
            transform.Find("info/damage").localPosition = new Vector3(5, 30, 0);
            transform.Find("info/fail").gameObject.SetActive(false);  
            // Staggered reveal: the fail label appears at 0.9 s and the "B" group at 1.2 s. Each
            // callback first passes its own tick to Dispose, as every timer in these files does.
            Singleton<TimerManager>.Instance.Schedule(0.9f, delegate (Timer timer) {
                Singleton<TimerManager>.Instance.Dispose(timer.onTimerTick);
                transform.Find("info/fail").gameObject.SetActive(true);
                });  
            Singleton<TimerManager>.Instance.Schedule(1.2f, delegate (Timer timer) {
                Singleton<TimerManager>.Instance.Dispose(timer.onTimerTick);
                transform.Find("B").gameObject.SetActive(true);
                });
            SceneConfig sceneconfig = Singleton<DataManager>.Instance.GetSceneConfig(sceneID);
            MonsterConfig monsterconfig = Singleton<DataManager>.Instance.GetMonsterConfig(sceneconfig.Bossid);
            // The fail text is the Language.weijisha string plus the boss name, found through the
            // scene config's Bossid.
            transform.Find("info/fail").gameObject.GetComponent<UILabel>().text = Language.GetLanguage(Language.weijisha) + " " + monsterconfig.Name;
        }
        else
        {
            transform.Find("info/damage").localPosition = new Vector3(5, 188, 0);
            transform.Find("info/fail").gameObject.SetActive(false);
            // Gold shown is 500 times the boss level, so level 4 shows GetNumShowStr(2000).
            // Diamonds and cards are indexed by sceneID % 100, so scene 1003 reads BossDiamond[3]
            // and BossCard[3].
            transform.Find("info/get/gold").gameObject.GetComponent<UILabel>().text = "x" + Function.GetNumShowStr(500 * bossdata.GetLevel());
            transform.Find("info/get/diamond").gameObject.GetComponent<UILabel>().text = "x" + TeamData.Instance.BossDiamond[sceneID % 100].ToString();
            transform.Find("info/get/card/Label").gameObject.GetComponent<UILabel>().text = "x" + TeamData.Instance.BossCard[sceneID % 100].ToString();
            GameData.Instance.AddDiamond(TeamData.Instance.BossDiamond[sceneID % 100]);
            Singleton<TimerManager>.Instance.Schedule(2.5f, delegate (Timer timer) {
                Singleton<TimerManager>.Instance.Dispose(timer.onTimerTick);
                transform.Find("B").gameObject.SetActive(true);
                });
            // Unlocks the scene whose ID is one higher, adding it only if it is absent so the list
            // gets no duplicates.
            if (!TeamData.Instance.OpenBossIDList.Contains(sceneID + 1))
            {
                TeamData.Instance.OpenBossIDList.Add(sceneID + 1);
            }
            //杀死boss获得卡片
            int cardnum = TeamData.Instance.BossCard[sceneID % 100];
            GameObject cardTemplate = transform.Find("info/get/carditem").gameObject;
            Transform parent = transform.Find("info/get/Grid");
            // The template is activated so its clones start active, then hidden again after the
            // loop.
            cardTemplate.SetActive(true);
            for (int i=0; i<cardnum; i++)
            {
                GameObject cardItem = GameObject.Instantiate(cardTemplate);
                cardItem.transform.parent = parent;
                // Each card starts at zero X scale, and its TweenScale delay is 2.3 s plus 0.5 s
                // per index, so card 0 starts at 2.3 s and card 2 at 3.3 s.
                cardItem.transform.localScale = new Vector3(0,1,1);//设置大小
                TweenScale tween = cardItem.GetComponent<TweenScale>();
                tween.delay = 0.5f * i + 2.3f;
                tween.ResetToBeginning();
                tween.PlayForward();//附加动画
                int cardID = GetRandomCardID();
                ItemConfig itemconfig = Singleton<DataManager>.Instance.GetItemConfig(cardID);
                string name = itemconfig.Name;
                // Att_type 3 or below shows the plain value and higher types add a percent sign,
                // the same split CardUI uses.
                if (itemconfig.Att_type <= 3)
                {
                    name = name + " " + itemconfig.Att_value;
                }
                else
                {
                    name = name + " " + itemconfig.Att_value + "%";
                }
                
                cardItem.transform.Find("Label").gameObject.GetComponent<UILabel>().text = name;
                // Sprite names add 1 to Quality, so quality 0 picks "q1" and "qq1".
                cardItem.GetComponent<UISprite>().spriteName = "q" + (itemconfig.Quality + 1).ToString();
                cardItem.transform.Find("Sprite").gameObject.GetComponent<UISprite>().spriteName = "qq" + (itemconfig.Quality + 1).ToString();
                UITexture icon = cardItem.transform.Find("Texture").gameObject.GetComponent<UITexture>();
                mono.SetUITexture(icon, itemconfig.Icon);
                GameData.Instance.AddCard(cardID);
            }
            cardTemplate.SetActive(false);
            parent.gameObject.GetComponent<UIGrid>().repositionNow = true;
            
            // Runs after the loop, once every new card has been passed to AddCard, and before the
            // boss is marked killed.
            Battlelogic.Instance.ReSetHeroAtt();
            bossdata.KillBoss();
        }
        // Both outcomes spend one attempt and then save both data stores.
        TeamData.Instance.DelBossTimes();
        GameData.Instance.Save();
        TeamData.Instance.Save();
    }
    private int GetRandomCardID()
    {
        ItemConfigTable itemTable = DataManager.Instance.GetItemTable();
        // Passes 0 and Count - 1 to BattleFuncion.GetRandom and returns the Id of the row at that
        // index.
        int index = BattleFuncion.GetRandom(0, itemTable.Data.Count - 1);
        return itemTable.Data[index].Id;
    } 
    private void Close(GameObject go)
    {
        // Starts the transition effect and waits 0.4 s before closing this panel and the battle
        // panel, then reopens the boss list and shows MainUI.
        ChangeDayEffectUI.Instance.Open(1f);
        Singleton<TimerManager>.Instance.Schedule(0.4f, delegate (Timer timer) {
            Singleton<TimerManager>.Instance.Dispose(timer.onTimerTick);
            CloseUI();
            BattleBossUI.Instance.CloseUI();
            BossListUI.Instance.Open();
            MainUI.Instance.Show();
        }); 
    }
}
