/*
 * Lets the player spend a hero's talent points: a strip of up to four random unlearned talents can
 * be learned, and the learned list can be reset for diamonds. Open caches the hero's runtime data
 * from TeamData before the panel is built, and every later method reads or edits that object's
 * HeroTalentIDList. Learning or resetting raises HeroRefresh_event with the hero id. Destroying
 * the panel asks HeroInfoUI to refresh its talent red point.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class HeroTalentUI : UILogicBase
{
    static HeroTalentUI _instance;
    public static HeroTalentUI Instance
    {
        get
        {
            if (_instance == null) _instance = new HeroTalentUI();
            return _instance;
        }
    }
    /// <summary>
    /// Set by Open before the panel is created; Awake and all the handlers depend on it.
    /// </summary>
    private int heroID;
    private HeroData herodata;
    /// <summary>
    /// 打开界面
    /// </summary>
    /// <param name="id"></param>
    public void Open(int id)
    {
        this.heroID = id;
        // Fetched once per Open; the handlers change this object's talent list directly.
        herodata = Singleton<TeamData>.Instance.GetHeroDataByID(heroID);
        PanelManager.Instance.CreatePanel(EUILogicType.HeroTalentUI);
    }
	
    public override void Awake(UIMonoBehaviourBase uibase)
    {
        base.Awake(uibase);
        this.openEffect();
        mono.AddClick(transform.Find("B/info/Sprite2/Button").gameObject,Close);
        mono.AddClick(transform.Find("info/tip").gameObject, delegate(GameObject o) {
            MessageBoxUI.Instance.OpenMassageTip(Language.GetLanguage(Language.talenttip), null);
        });
        mono.AddClick(transform.Find("info/skillpoint/btn/Button").gameObject, ReSetSkill);
        // Redraws the random candidates, so each click gives a fresh draw.
        mono.AddClick(transform.Find("B/info/Sprite1/Button").gameObject, delegate(GameObject o) {
            this.ShowTalent();
        });
        HeroConfig Hero = Singleton<DataManager>.Instance.GetHeroData(heroID);
        string PlayerIconPath = Hero.Icon;
        // Loads the icon variant whose path puts "a" before the "_iconpkg" suffix.
        PlayerIconPath = Hero.Icon.Replace("_iconpkg", "a_iconpkg");
        UITexture icon = transform.Find("info/Texture").gameObject.GetComponent<UITexture>();
        mono.SetUITexture(icon, PlayerIconPath);

        this.ShowStudyTalent();
        this.ShowTalent();
    }
    /// <summary>
    /// 获取未使用的天赋点数量
    /// </summary>
    /// <returns></returns>
    private int GetPointNum()
    {
        // Gives one point per 5 levels, minus the points already spent. For example, level 23
        // gives 4 points, and with 3 talents learned 1 point remains. A negative result is clamped
        // to 0.
        int points = herodata.Level/5;
        int leftPoints = points - herodata.HeroTalentIDList.Count;
        if (leftPoints < 0) leftPoints = 0;
        return leftPoints;
    }
    /// <summary>
    /// 显示天赋列表（随机显示前4个）
    /// </summary>
    private void ShowTalent()
    {
        List<int> tempList = new List<int>();
        int indexnum = 0;
        // Draws random ids and rejects learned ones and repeats. It stops after 25 draws, so the
        // strip can hold fewer than four talents when few are left.
        while (tempList.Count<4)
        {
            indexnum++;
            int skillid = BattleFuncion.GetRandom(10001,10021);

            bool c1 = herodata.HeroTalentIDList.Contains(skillid);
            bool c2 = tempList.Contains(skillid);
            if (c1==false && c2==false)
            {
                tempList.Add(skillid);
                if (tempList.Count>=4)
                {
                    break;
                }
            }
            if(indexnum>=25) break;
        }

        Transform grid = transform.Find("info/ScrollView/Grid");
        // Old candidates are cleared so a reroll replaces the strip instead of adding to it.
        GlobalFunction.ClearChild(grid);
        GameObject perfab = transform.Find("info/ScrollView/item").gameObject;
        perfab.SetActive(true);
        for (int i = 0; i < tempList.Count; i++)
        {
            GameObject go = GameObject.Instantiate(perfab) as GameObject;
            go.transform.parent = grid;
            go.transform.localScale = Vector3.one;
            setSkillInfo(go,tempList[i]);
            // The button sits at item/btn/Button, and StudySKill relies on that path to reach the
            // item and its id.
            mono.AddClick(go.transform.Find("btn/Button").gameObject,StudySKill);
        }
        perfab.SetActive(false);
        grid.gameObject.GetComponent<UIGrid>().repositionNow = true;
    }
    private void setSkillInfo(GameObject go,int skillid)
    {
        // StudySKill reads the skill id back from this name and also uses it to find the item by
        // path.
        go.name=skillid.ToString();
        SkillConfig skillcfg = Singleton<DataManager>.Instance.GetSkillConfig(skillid);
        // The skill's Color value indexes both the name prefix table and the tint table, so it
        // must be a valid index for both.
        string longname = BattleConfig.SkillColorStr[skillcfg.Color]+ skillcfg.Name;
        go.transform.Find("name").gameObject.GetComponent<UILabel>().text = longname;
        go.transform.Find("desc").gameObject.GetComponent<UILabel>().text = skillcfg.Describe;
        UISprite sprite = go.transform.Find("icon/Sprite").gameObject.GetComponent<UISprite>();
        sprite.color= BattleConfig.SkillColor[skillcfg.Color];
        UITexture texture = go.transform.Find("icon/Texture").gameObject.GetComponent<UITexture>();
        mono.SetUITexture(texture, skillcfg.Icon);
    }
    /// <summary>
    /// 显示已学习天赋
    /// </summary>
    private void ShowStudyTalent()
    {
        Transform grid = transform.Find("info/ScrollView2/Grid");
        GlobalFunction.ClearChild(grid);
        GameObject perfab = transform.Find("info/ScrollView2/item").gameObject;
        perfab.SetActive(true);
        for (int i = 0; i < herodata.HeroTalentIDList.Count; i++)
        {
            GameObject go = GameObject.Instantiate(perfab) as GameObject;
            go.transform.parent = grid;
            go.transform.localScale = Vector3.one;
            setSkillInfo(go, herodata.HeroTalentIDList[i]);
        }
        perfab.SetActive(false);
        grid.gameObject.GetComponent<UIGrid>().repositionNow = true;
        // Placed here so the point count refreshes whenever the learned list is redrawn.
        transform.Find("info/skillpoint/point").gameObject.GetComponent<UILabel>().text = this.GetPointNum() + "";
    }
    /// <summary>
    /// 重置天赋
    /// </summary>
    /// <param name="obj"></param>
    private void ReSetSkill(GameObject obj)
    {
        // With no talents learned there is nothing to reset, so no dialog opens.
        if(herodata.HeroTalentIDList.Count>0)
        {
            string str = Language.GetLanguage(Language.chongzhitianfu);
            // The price is 5 diamonds per learned talent, so 3 talents cost 15; ReSetSkillConfim
            // checks the same figure again.
            str += "\n花费[C700FF]"+herodata.HeroTalentIDList.Count*5+Language.GetLanguage(Language.zuanshi);
            MessageBoxUI.Instance.OpenMassageConfim(str, this.ReSetSkillConfim);
        }
    }
    /// <summary>
    /// 学习天赋
    /// </summary>
    /// <param name="obj"></param>
    private void StudySKill(GameObject obj)
    {
        // Walks up from the clicked Button through btn to the item, whose name is the skill id.
        int skillid = Convert.ToInt32(obj.transform.parent.parent.name);
        if(GetPointNum()==0)
        {
            PopWordUI.Instance.Pop(Language.GetLanguage(Language.tianfudianshubuzu), Color.red);
            return;
        }
        // Clicking a talent that is already learned does nothing and spends no point.
        if (herodata.HeroTalentIDList.Contains(skillid)==false)
        {
            herodata.HeroTalentIDList.Add(skillid);
            this.ShowStudyTalent();
            // Hides the chosen candidate's learn button so it cannot be picked twice from this
            // draw.
            transform.Find("info/ScrollView/Grid/" + skillid + "/btn").gameObject.SetActive(false);
            Singleton<GameEventMgr>.Instance.ExecuteEvent(BattleConfig.HeroRefresh_event, heroID);
        }
    }
    /// <summary>
    /// 重置回调
    /// </summary>
    /// <param name="br"></param>
    private void ReSetSkillConfim(bool br)
    {
        if (br)
        {
            // A cancel from the dialog changes nothing; on confirm the balance is checked before
            // any diamonds are taken.
            if(Singleton<GameData>.Instance.GetDiamond()<herodata.HeroTalentIDList.Count*5)
            {
                PopWordUI.Instance.Pop(Language.GetLanguage(Language.zhanshibuzu), Color.red);
                return;
            }
            Singleton<GameData>.Instance.UseDiamond(herodata.HeroTalentIDList.Count * 5);
            // Clearing the list returns all spent points, because GetPointNum works out the
            // remaining points from the list's count.
            herodata.HeroTalentIDList.Clear();
            Singleton<GameEventMgr>.Instance.ExecuteEvent(BattleConfig.HeroRefresh_event, heroID);
            this.ShowStudyTalent();
        }
    }
    /// <summary>
    /// 打开动画
    /// </summary>
    private void openEffect()
    {
        TweenAlpha ta = gameObject.GetComponent<TweenAlpha>();
        ta.from=0;
        ta.to=1f;
        ta.ResetToBeginning();
        ta.PlayForward();
        TweenPosition tp2 = transform.Find("B/info").gameObject.GetComponent<TweenPosition>();
        tp2.from = new Vector3(0, -200, 0);
        tp2.to = Vector3.zero;
        tp2.delay = 0.15f;
        tp2.ResetToBeginning();
        tp2.PlayForward();
    }
    /// <summary>
    /// 关闭
    /// </summary>
    /// <param name="obj"></param>
    private void Close(GameObject obj)
    {
        TweenAlpha ta = gameObject.GetComponent<TweenAlpha>();
        ta.from = 1f;
        ta.to = 0f;
        ta.ResetToBeginning();
        ta.PlayForward();
        mono.BehaviourInvoke(() => { CloseUI(); }, 0.2f);
    }

    public override void Destroy()
    {
        base.Destroy();
        // Runs after teardown so the hero info screen reflects talents learned or reset here.
        HeroInfoUI.Instance.UpdateTalentRedpoint();
    }
}
