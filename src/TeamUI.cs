using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 队伍界面: the team as cards named by hero id, in team order. The first row (four places) goes
/// to battle, the rest wait on the bench; dropping one card on another swaps the two heroes
/// (Changpos). Opened for a new team, it makes the team from the owned heroes and starts the game.
/// </summary>
public class TeamUI : UILogicBase
{
    static TeamUI _instance;
    public static TeamUI Instance
    {
        get
        {
            if (_instance == null) _instance = new TeamUI();
            return _instance;
        }
    }

    /// <summary>
    /// 上阵人数: the battle has a tile for each of four heroes.
    /// </summary>
    const int MaxActive = 4;

    private bool bNew;

    /// <summary>
    /// bNewTeam: a new team in the save slot LoadGameUI.SelectTeamIndex, with a start button;
    /// otherwise the current team.
    /// </summary>
    public void Open(bool bNewTeam)
    {
        bNew = bNewTeam;
        if (bNew)
        {
            Singleton<TeamData>.Instance.TeamIndex = LoadGameUI.Instance.SelectTeamIndex;
            Singleton<TeamData>.Instance.init(Singleton<GameData>.Instance.GetMyHeros());
            SetTeamOrder(GetTeamOrder());
        }
        PanelManager.Instance.CreatePanel(EUILogicType.TeamUI);
    }

    public override void Awake(UIMonoBehaviourBase uibase)
    {
        base.Awake(uibase);
        mono.AddClick(transform.Find("B/info/Sprite2/Button").gameObject, Close);
        transform.Find("B/info/Sprite1").gameObject.SetActive(bNew);
        if (bNew)
        {
            mono.AddClick(transform.Find("B/info/Sprite1/Button").gameObject, StartGame);
        }

        GameObject item = transform.Find("info/item").gameObject;
        Transform heros = transform.Find("info/heros");
        List<HeroData> list = Singleton<TeamData>.Instance.HeroDataList;
        for (int i = 0; i < list.Count; i++)
        {
            GameObject card = UnityEngine.Object.Instantiate(item) as GameObject;
            card.transform.parent = heros;
            card.transform.localScale = Vector3.one;
            // Four places a row; the drag compares places by localPosition.
            card.transform.localPosition = new Vector3(-270 + 180 * (i % MaxActive), 120 - 220 * (i / MaxActive), 0);
            card.name = list[i].ID.ToString();
            card.SetActive(true);
            card.transform.Find("effect").gameObject.SetActive(false);
            mono.SetUITexture(card.transform.Find("Texture").gameObject.GetComponent<UITexture>(), list[i].GetIcon().Replace("_iconpkg", "a_iconpkg"));
            card.transform.Find("Label").gameObject.GetComponent<UILabel>().text = "Lv." + list[i].Level;
            mono.AddClick(card, ShowHero);
        }
        item.SetActive(false);
    }

    /// <summary>
    /// 刷新等级 of a shown card; nothing while closed.
    /// </summary>
    public void UpdateHeroLevel(int heroId)
    {
        if (transform == null)
        {
            return;
        }
        Transform card = transform.Find("info/heros/" + heroId);
        HeroData hd = Singleton<TeamData>.Instance.GetHeroDataByID(heroId);
        if (card == null || hd == null)
        {
            return;
        }
        card.Find("Label").gameObject.GetComponent<UILabel>().text = "Lv." + hd.Level;
    }

    /// <summary>
    /// 换位: the two heroes trade places in the team, as their cards just did.
    /// </summary>
    public void Changpos(int heroA, int heroB)
    {
        List<int> order = GetTeamOrder();
        int a = order.IndexOf(heroA);
        int b = order.IndexOf(heroB);
        if (a < 0 || b < 0)
        {
            return;
        }
        order[a] = heroB;
        order[b] = heroA;
        SetTeamOrder(order);
        // The team button shows the first hero.
        MainUI.Instance.updateHeroTeamIcon();
    }

    static List<int> GetTeamOrder()
    {
        List<int> order = new List<int>();
        List<HeroData> list = Singleton<TeamData>.Instance.HeroDataList;
        for (int i = 0; i < list.Count; i++)
        {
            order.Add(list[i].ID);
        }
        return order;
    }

    /// <summary>
    /// Puts every hero at its place in order; the first MaxActive go to battle, the others to the
    /// bench.
    /// </summary>
    static void SetTeamOrder(List<int> order)
    {
        TeamData team = Singleton<TeamData>.Instance;
        team.ChangeHeroPos(order);
        for (int i = MaxActive; i < team.HeroDataList.Count; i++)
        {
            team.HeroDataList[i].index = -1;
        }
    }

    void ShowHero(GameObject go)
    {
        int id = Convert.ToInt32(go.name);
        // In a running game the hero in battle gives live values; a new team has none yet.
        BHero hero = bNew ? null : Singleton<Battlelogic>.Instance.GetHeroByID(id);
        HeroInfoUI.Instance.Open(hero, id);
    }

    /// <summary>
    /// 开始游戏: the new team is saved in its slot, then the game starts the way LoadGameUI enters a
    /// saved slot, with the tutorial in the first battle.
    /// </summary>
    void StartGame(GameObject go)
    {
        transform.Find("B/info/Sprite1").gameObject.SetActive(false);
        Singleton<TeamData>.Instance.Save();
        Singleton<Battlelogic>.Instance.bShowTeach = true;
        ChangeDayEffectUI.Instance.Open(2f);
        Singleton<TimerManager>.Instance.Schedule(0.5f, timer =>
        {
            Singleton<TimerManager>.Instance.Dispose(timer.onTimerTick);
            MainUI.Instance.Open();
            BattleUI.Instance.Open();
            CloseUI();
            LoadGameUI.Instance.CloseUI();
            LoginUI.Instance.CloseUI();
        }, true);
    }

    void Close(GameObject go)
    {
        CloseUI();
    }
}
