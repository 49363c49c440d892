/*
 * Runs the main battle screen and binds its buttons to the team, hero, card, shop, boss,
 * achievement and settings panels. It keeps the gold and diamond labels in step with the
 * gold-change event. Each frame it counts down three timed buffs held in GameData. The speed timer
 * also sets battle speed: 2 while it lasts and 1 otherwise. Each hero reported through HeroDie
 * gets a revive icon in a grid, and Update recomputes its price every frame. Clicking the icon
 * spends gold, and Update removes the icon once the hero is no longer dead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class MainUI : UILogicBase
{
    private static MainUI _instance;
    public static MainUI Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new MainUI();
            }
            return MainUI._instance;
        }
    }
    public void Open()
    {
        PanelManager.Instance.CreatePanel(EUILogicType.MainUI);
    }

    UILabel goldLabel;
    UILabel diamondLabel;

    /// <summary>
    /// Holds heroes reported dead. Entries stay in the list after revival, so a later death reuses
    /// the entry and only rebuilds its icon.
    /// </summary>
    List<BHero> dieHeroList = new List<BHero>();

    public override void Awake(UIMonoBehaviourBase uibase)
    {
        base.Awake(uibase);

        mono.AddClick(transform.Find("B/Sprite1/Button").gameObject, openTeam);
        mono.AddClick(transform.Find("B/Sprite2/Button").gameObject, openHeroList);
        mono.AddClick(transform.Find("B/Sprite3/Button").gameObject, OpenCard);
        mono.AddClick(transform.Find("B/Sprite4/Button").gameObject, OpenShop);
        mono.AddClick(transform.Find("BR/Buttonauto").gameObject, AutoTask);

        goldLabel = transform.Find("TR/Panel/Button1/Label").gameObject.GetComponent<UILabel>();
        diamondLabel = transform.Find("TR/Panel/Button/Label").gameObject.GetComponent<UILabel>();
        goldLabel.text = Function.GetNumShowStr(Singleton<TeamData>.Instance.GetGold());
        diamondLabel.text = Function.GetNumShowStr(Singleton<GameData>.Instance.GetDiamond());

        // Refreshes both currency labels on the gold-change event; diamonds are updated through
        // the same event.
        Singleton<GameEventMgr>.Instance.RegisterEvent(BattleConfig.GoldChange_event, ChangeGlod);

        mono.AddClick(transform.Find("TR/btn/Button").gameObject, delegate (GameObject obj)
        {
            GameSetUI.Instance.Open();
        });

        mono.AddClick(transform.Find("B/Buttonattack").gameObject, ButtonattackClick);
        mono.AddClick(transform.Find("B/Buttonspeed").gameObject, ButtonspeedClick);
        mono.AddClick(transform.Find("B/Buttongold").gameObject, ButtongoldClick);

        SpeedTimeLabel = transform.Find("B/Buttonspeed/time").gameObject.GetComponent<UILabel>();
        GoldTimeLabel = transform.Find("B/Buttongold/time").gameObject.GetComponent<UILabel>();
        SpeedTimeLabel.gameObject.SetActive(false);
        GoldTimeLabel.gameObject.SetActive(false);
        AttackTimeLabel = transform.Find("B/Buttonattack/time").gameObject.GetComponent<UILabel>();
        AttackTimeLabel.gameObject.SetActive(false);
        // Hands Update to the panel behaviour as its per-frame action.
        mono.UpdateAction = Update;

        mono.AddClick(transform.Find("TR/btn/Button1").gameObject, chengjiuClick);
        transform.Find("BR/item").gameObject.SetActive(false);
        // The singleton keeps this list across openings, so heroes from an earlier opening are
        // cleared here.
        dieHeroList.Clear();
        ChengjiuRedCheck();

        mono.AddClick(transform.Find("B/Sprite/Button").gameObject,delegate(GameObject o) {
            // The boss list stays locked below stage 8 and shows an unlock message instead.
            if (Singleton<Battlelogic>.Instance.stageID < 8)
            {
                PopWordUI.Instance.Pop("通关副本8开启", new Color(1.0f,0.7647059f,0.0f));
                return;
            }
            BossListUI.Instance.Open();
        });

        updateHeroTeamIcon();

        // Refreshes the auto-task hint after a 0.5 s delay rather than right away.
        mono.BehaviourInvoke(delegate { UpdateAutoTaskEffect(); }, 0.5f);
    }

    /// <summary>
    /// Shows the first team hero's portrait. Replacing "_iconpkg" with "a_iconpkg" selects a
    /// different texture name, e.g. "hero1_iconpkg" becomes "hero1a_iconpkg". Returns early when no
    /// panel is bound.
    /// </summary>
    public void updateHeroTeamIcon()
    {
        if (mono == null)
        {
            return;
        }
        string icon = Singleton<TeamData>.Instance.HeroDataList[0].GetIcon();
        icon = icon.Replace("_iconpkg", "a_iconpkg");
        UITexture texture = transform.Find("B/Sprite1/Button/Texture").gameObject.GetComponent<UITexture>();
        mono.SetUITexture(texture, icon);
    }
    /// <summary>
    /// Toggles the red dot on the achievement button from ChengJiuUI.bRedPoint. Skipped when the
    /// panel object is gone.
    /// </summary>
    public void ChengjiuRedCheck()
    {
        if (gameObject == null)
        {
            return;
        }
        if (ChengJiuUI.Instance.bRedPoint())
        {
            transform.Find("TR/btn/Button1/red").gameObject.SetActive(true);
        }
        else
        {
            transform.Find("TR/btn/Button1/red").gameObject.SetActive(false);
        }
    }

    private UILabel SpeedTimeLabel;
    private UILabel GoldTimeLabel;
    private UILabel AttackTimeLabel;

    /// <summary>
    /// Each buff block clamps its remaining time to 3600 s, subtracts the frame time and shows the
    /// result as "00:MM:SS". For example, 125.4 s left truncates to 125 and shows "00:02:05". A
    /// timer at or below 0 hides its label. Because the clamp comes before the subtraction, minutes
    /// stay below 60 while time is passing.
    /// </summary>
    void Update()
    {
        if (Singleton<GameData>.Instance.DoubleSpeedTime > 0)
        {
            SpeedTimeLabel.gameObject.SetActive(true);
            if (Singleton<GameData>.Instance.DoubleSpeedTime > 3600f)
            {
                Singleton<GameData>.Instance.DoubleSpeedTime = 3600f;
            }

            Singleton<GameData>.Instance.DoubleSpeedTime -= Time.deltaTime;
            int time = (int)Singleton<GameData>.Instance.DoubleSpeedTime;
            if (time < 0)
                time = 0;
            string tmep = "00:";
            if (time / 60 < 10)
            {
                tmep = tmep + "0" + time / 60 + ":";
            }
            else
            {
                tmep = tmep + time / 60 + ":";
            }
            if (time % 60 < 10)
            {
                tmep = tmep + "0" + time % 60;
            }
            else
            {
                tmep = tmep + time % 60;
            }
            SpeedTimeLabel.text = tmep;

            // Speed is reassigned every frame, so when the buff runs out, speed drops back to 1 on
            // the next frame.
            Singleton<Battlelogic>.Instance.Speed = 2f;
        }
        else
        {
            Singleton<Battlelogic>.Instance.Speed = 1f;
            SpeedTimeLabel.gameObject.SetActive(false);
        }

        // Same countdown as the speed buff, but this block only counts down and shows the timer.
        if (Singleton<GameData>.Instance.DoubleGoldTime > 0)
        {
            GoldTimeLabel.gameObject.SetActive(true);
            if (Singleton<GameData>.Instance.DoubleGoldTime > 3600f)
            {
                Singleton<GameData>.Instance.DoubleGoldTime = 3600f;
            }

            Singleton<GameData>.Instance.DoubleGoldTime -= Time.deltaTime;
            int time = (int)Singleton<GameData>.Instance.DoubleGoldTime;
            if (time < 0)
                time = 0;
            string tmep = "00:";
            if (time / 60 < 10)
            {
                tmep = tmep + "0" + time / 60 + ":";
            }
            else
            {
                tmep = tmep + time / 60 + ":";
            }
            if (time % 60 < 10)
            {
                tmep = tmep + "0" + time % 60;
            }
            else
            {
                tmep = tmep + time % 60;
            }
            GoldTimeLabel.text = tmep;
        }
        else
        {
            GoldTimeLabel.gameObject.SetActive(false);
        }

        if (Singleton<GameData>.Instance.DoubleAttackTime > 0)
        {
            AttackTimeLabel.gameObject.SetActive(true);
            if (Singleton<GameData>.Instance.DoubleAttackTime > 3600f)
            {
                Singleton<GameData>.Instance.DoubleAttackTime = 3600f;
            }

            Singleton<GameData>.Instance.DoubleAttackTime -= Time.deltaTime;
            int time = (int)Singleton<GameData>.Instance.DoubleAttackTime;
            if (time < 0)
                time = 0;
            string tmep = "00:";
            if (time / 60 < 10)
            {
                tmep = tmep + "0" + time / 60 + ":";
            }
            else
            {
                tmep = tmep + time / 60 + ":";
            }
            if (time % 60 < 10)
            {
                tmep = tmep + "0" + time % 60;
            }
            else
            {
                tmep = tmep + time % 60;
            }
            AttackTimeLabel.text = tmep;
        }
        else
        {
            AttackTimeLabel.gameObject.SetActive(false);
        }

        // Icons are found by using the hero ID as the child name. A hero no longer in the die
        // state loses its icon, and the grid is laid out again. For a dead hero, the price is
        // Hero_die_Level_money × Level × dieTime ÷ Hero_die_time, truncated and at least 1. For
        // example, a factor of 10, level 3, dieTime 5 and a divisor of 20 give 7.
        for (int i = 0; i < dieHeroList.Count; i++)
        {
            if(dieHeroList[i].AIState != EAIState.EAIState_die)
            {
                if(transform.Find("BR/Grid/" + dieHeroList[i].ID) != null)
                {
                    UnityEngine.Object.Destroy(transform.Find("BR/Grid/" + dieHeroList[i].ID).gameObject);
                    transform.Find("BR/Grid").gameObject.GetComponent<UIGrid>().repositionNow = true;
                }
                continue;
            }
            if (transform.Find("BR/Grid/" + dieHeroList[i].ID) != null)
            {
                int cost = (int)(BattleConfig.Hero_die_Level_money * dieHeroList[i].Level * dieHeroList[i].dieTime / BattleConfig.Hero_die_time);
                if (cost < 1)
                    cost = 1;
                transform.Find("BR/Grid/" + dieHeroList[i].ID + "/num").gameObject.GetComponent<UILabel>().text = cost + "";
                continue;
            }
        }
    }

    /// <summary>
    /// Adds a revive icon for a dead hero unless one already exists. A hero already in the list
    /// whose icon was removed after an earlier revival gets a new icon, and a new hero is added to
    /// the list first. The BR/item template is cloned and named with the hero ID, so Update and
    /// HeroDieClick can find it.
    /// </summary>
    public void HeroDie(BHero hero)
    {
        if (dieHeroList.Contains(hero))
        {
            if (transform.Find("BR/Grid/" + hero.ID) != null)
            {
               //已显示
                return;
            }
        }
        else
        {
            dieHeroList.Add(hero);
            if (transform.Find("BR/Grid/" + hero.ID) != null)
            {
                //已显示
                return;
            }
        }
        
        GameObject item = UnityEngine.Object.Instantiate(transform.Find("BR/item").gameObject);
        item.transform.parent = transform.Find("BR/Grid");
        item.transform.localScale = Vector3.one;
        item.name = hero.ID + "";
        item.SetActive(true);
        string icon = hero.heroConfig.Icon;
        icon = icon.Replace("_iconpkg", "a_iconpkg");
        UITexture textture = item.transform.Find("icon").gameObject.GetComponent<UITexture>();
        mono.SetUITexture(textture, icon);
        // Update replaces this price with the value clamped to at least 1 on the next frame.
        item.transform.Find("num").gameObject.GetComponent<UILabel>().text = (int)(BattleConfig.Hero_die_Level_money * hero.Level * hero.dieTime / BattleConfig.Hero_die_time) + "";

        mono.AddClick(item, HeroDieClick);
        transform.Find("BR/Grid").gameObject.GetComponent<UIGrid>().repositionNow = true;
    }
    /// <summary>
    /// Parses the clicked icon's name back into a hero ID. If that hero is still dead and gold
    /// covers the price, the gold is spent and dieTime is set to -1. With too little gold, a
    /// warning pops up instead. An icon whose ID matches no listed hero is destroyed.
    /// </summary>
    void HeroDieClick(GameObject go)
    {
        int id = Convert.ToInt32(go.name);
        //看是否是死亡的英雄
        bool bdie = false;
        for (int i = 0; i < dieHeroList.Count; i++)
        {
            if (dieHeroList[i].ID == id)
            {
                if (dieHeroList[i].AIState == EAIState.EAIState_die)
                {
                    int cost = (int)(BattleConfig.Hero_die_Level_money * dieHeroList[i].Level * dieHeroList[i].dieTime / BattleConfig.Hero_die_time);
                    if (cost < 1)
                        cost = 1;
                    if(Singleton<TeamData>.Instance.GetGold() >= cost)
                    {
                        Singleton<TeamData>.Instance.UseGold(cost);
                        dieHeroList[i].dieTime = -1;
                    }
                    else
                    {
                        PopWordUI.Instance.Pop(Language.GetLanguage(Language.jinbibuzu), Color.red);
                    }
                }
                bdie = true;
                break;
            }
        }
        if (!bdie)
        {
            UnityEngine.Object.Destroy(go);
        }
    }
    /// <summary>
    /// The finger is hidden first, so it shows only when the effect is on and stageID is 3 or less.
    /// A null transform means the panel is gone.
    /// </summary>
    public void UpdateAutoTaskEffect()
    {
        if (transform == null)
        {
            return;
        }

        transform.Find("BR/Buttonauto/finger").gameObject.SetActive(false);
        if (Singleton<Battlelogic>.Instance.bShowAutoTaskEffect())
        {
            transform.Find("BR/Buttonauto/effect").gameObject.SetActive(true);
            if (Singleton<Battlelogic>.Instance.stageID <= 3)
            {
                transform.Find("BR/Buttonauto/finger").gameObject.SetActive(true);
            }
        }
        else
        {
            transform.Find("BR/Buttonauto/effect").gameObject.SetActive(false);
        }
    }
    void chengjiuClick(GameObject go)
    {
        ChengJiuUI.Instance.Open();
    }
    /// <summary>
    /// Opens one ad buff dialog per button: speed passes 1, gold 2 and attack 3.
    /// </summary>
    void ButtonspeedClick(GameObject obj)
    {
        GetAdBuffUI.Instance.Open(1);
    }
    void ButtongoldClick(GameObject obj)
    {
       GetAdBuffUI.Instance.Open(2);
    }
    void ButtonattackClick(GameObject go)
    {
        GetAdBuffUI.Instance.Open(3);
    }

    void ChangeGlod(object param)
    {
        goldLabel.text = Function.GetNumShowStr(Singleton<TeamData>.Instance.GetGold());
        diamondLabel.text = Function.GetNumShowStr(Singleton<GameData>.Instance.GetDiamond());
    }

    /// <summary>
    /// Starts auto-task in battle logic, then re-reads the hint state.
    /// </summary>
    void AutoTask(GameObject go)
    {
        Singleton<Battlelogic>.Instance.AutoTask();
        UpdateAutoTaskEffect();
    }

    void openHeroList(GameObject obj)
    {
        HeroListUI.Instance.Open();
    }

    void openTeam(GameObject obj)
    {
        TeamUI.Instance.Open(false);
    }

    void OpenShop(GameObject go)
    {
        ShopUI.Instance.Open();
    }

    void OpenCard(GameObject go)
    {
        CardUI.Instance.Open();
    }

    /// <summary>
    /// Hides or shows the panel object without destroying it, so its click bindings and event
    /// handler stay in place.
    /// </summary>
    public void Hide()
    {
        if (gameObject != null)
        {
            gameObject.SetActive(false);
        }
    }
    public void Show()
    {
        if (gameObject != null)
        {
            gameObject.SetActive(true);
        }
    }
}
