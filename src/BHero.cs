/*
 * Wraps a hero's battle GameObject as a BUnitbase unit. The constructor finds the child nodes it
 * needs, loads the hero's data and config, and outside boss battles registers for the level-up,
 * refresh and skill-refresh events and a click that opens the info panel. Callers then run Init,
 * which builds the skills from the two equip slots, computes baseAtt and fills HP. initAttHero
 * stacks attributes in a fixed order: base stats, passives of every hero in Battlelogic.HeroList,
 * own talents, cards, the first team hero's team skill, then a team-size bonus. The event handlers
 * and the map placement methods call back into these to refresh labels, attributes and skills.
 */
using System;
using System.Linq;
using UnityEngine;


public class BHero : BUnitbase
{
    /// <summary>
    /// Overwritten by the constructor's index argument, so the 1 only stands until construction.
    /// </summary>
    public int HeroIndex = 1;
    public GameObject heroobj;
    public HeroData heroData;
    public int ID;
    public HeroConfig heroConfig;

    public UISlider bossOutPutbar;
    public UILabel bossOutPutLabel;
    /// <summary>
    /// While true, Update returns before base.Update, so the unit does not tick at all.
    /// </summary>
    public bool bPause;

    /// <summary>
    /// Stays null when the HUD text resource cannot be loaded.
    /// </summary>
    GameObject m_HudTextObj;

    /// <summary>
    /// basetrans must be set before CreateHudTextComponent, which parents the HUD under basetrans
    /// "model". In boss battles no events or click handler are registered, so such a unit does not
    /// follow level-ups or skill changes.
    /// </summary>
    public BHero(int id, int index, GameObject go, bool bossbattle = false)
    {
        ID = id;
        HeroIndex = index;
        unitType = EUnitType.Hero;

        heroobj = go;
        heroobj.transform.Find("drag").gameObject.SetActive(false);
        // Level is copied from heroData here; later level-ups update it in HeroLevelUpEvent.
        heroData = Singleton<TeamData>.Instance.GetHeroData(ID);
        this.Level = heroData.Level;

        this.bBossBattle = bossbattle;
        if (!bBossBattle)
        {
            heroobj.GetComponent<HeroDragDropItem>().bHero = this;
            heroobj.transform.Find("level").gameObject.GetComponent<UILabel>().text = heroData.Level.ToString();
            // The skill point effect shows only while the hero has more than zero unspent skill
            // points.
            if (heroData.GetLeftSkillPoint() > 0)
            {
                heroobj.transform.Find("level/skillpointeffect").gameObject.SetActive(true);
            }
            else
            {
                heroobj.transform.Find("level/skillpointeffect").gameObject.SetActive(false);
            }

            Singleton<GameEventMgr>.Instance.RegisterEvent(BattleConfig.HeroLevelUp_event, HeroLevelUpEvent);
            Singleton<GameEventMgr>.Instance.RegisterEvent(BattleConfig.HeroRefresh_event, HeroRefreshEvent);
            Singleton<GameEventMgr>.Instance.RegisterEvent(BattleConfig.HeroRefreshSkill_event, this.HeroRefreshSkillEvent);
        }
        modelObj = heroobj.transform.Find("model/hero").gameObject; 
        basetrans = go.transform;


        CreateHudTextComponent();

        this.skillManager = new BSkillManager(this);
        this.buffManager = new BuffManager(this);

        // The HP bar lives at "bar" outside boss battles and at "model/bar" inside them. The bar
        // repositioning in SetMapItem and SetBossMapItem uses the "bar" path.
        if (!bBossBattle)
        {
            this.HpBar = basetrans.Find("bar").gameObject.GetComponent<UISlider>();
        }
        else
        {
            this.HpBar = basetrans.Find("model/bar").gameObject.GetComponent<UISlider>();
        }
        this.HpBar.value = 1.0f;


        // initAttHero reads heroConfig.Type, so this must be loaded before Init runs.
        heroConfig = Singleton<DataManager>.Instance.GetHeroData(this.ID);

        BattleUI.Instance.mono.SetUITexture(heroobj.transform.Find("model/hero").gameObject.GetComponent<UITexture>(), heroConfig.Icon);

        if (!bossbattle)
        {
            UIEventListener.Get(heroobj).onClick = (o) =>
            {
                this.ShowHeroInfo();
            };

        }

        // The buff item is kept hidden, and the grid is emptied of any leftover children.
        this.buffitem = heroobj.transform.Find("model/buff/item").gameObject;
        buffitem.SetActive(false);
        this.buffGrid = heroobj.transform.Find("model/buff/Grid").gameObject.GetComponent<UIGrid>();
        GlobalFunction.ClearChild(buffGrid.transform);

        // One slot per attribute ID, from 0 up to EAID_max minus one.
        addAtt = new int[(int)EAttID.EAID_max];
    }

    /// <summary>
    /// Skills come first, then attributes, then HP is filled to the max. Construction does not call
    /// this. If this hero is not yet in Battlelogic.HeroList when Init runs, initAttHero skips its
    /// own passive skills.
    /// </summary>
    public void Init()
    {
        ReSetSkill();
        this.initAttHero();
        this.HP = this.MaxHp;
        this.UpdateHpBar();
    }

    /// <summary>
    /// An equip ID of 0 or less means an empty slot. Slot 0 binds to node "skill/1" and slot 1 to
    /// "skill/2". Only "skill/2" is hidden when its slot is empty.
    /// </summary>
    public void ReSetSkill()
    {
        skillManager.CleanSkill();
        if (heroData.EquipSkillID[0] > 0)
        {
            BSkill skill = new BSkill(heroData.EquipSkillID[0], this, heroobj.transform.Find("skill/1"));
            skillManager.AddSkill(skill);
        }
        if (heroData.EquipSkillID[1] > 0)
        {
            BSkill skill = new BSkill(heroData.EquipSkillID[1], this, heroobj.transform.Find("skill/2"));
            skillManager.AddSkill(skill);
        }
        else
        {
            heroobj.transform.Find("skill/2").gameObject.SetActive(false);
        }

        // A dead hero keeps its die state, so reloading skills does not restart its AI.
        if (this.AIState != EAIState.EAIState_die)
        {
            this.ChangeAI(EAIState.EAIState_think);
        }
    }

    /// <summary>
    /// baseAtt is reassigned from heroData on each call before bonuses are added. With force set,
    /// buffs that are not on cooldown are taken off first, so the buffs this method adds are not
    /// stacked twice.
    /// </summary>
    public void initAttHero(bool force = false)
    {
        if (force == true)
        {
            this.buffManager.RemoveNotCDBuff();
        }

        this.baseAtt = heroData.GetBaseAtt();
        // Passive skills of every hero in the battle are checked here, this one included. Some
        // effects apply only when the skill's owner is this hero.
        for (int i = 0; i < Singleton<Battlelogic>.Instance.HeroList.Count; i++)
        {
            BHero tmphero = Singleton<Battlelogic>.Instance.HeroList[i];
            for (int j = 0; j < tmphero.heroData.SkillDataList.Count; j++)
            {
                HeroSkillData skilldata = tmphero.heroData.SkillDataList[j];
                SkillConfig skillconfig = Singleton<DataManager>.Instance.GetSkillConfig(skilldata.skillID);
                if (skillconfig.Cast_type == (int)ECastType.ECast_Passive)
                {
                    // Skill_type, Skill_value1/2/3 and Skill_target_list are parallel lists
                    // indexed by k. value1 is the attribute index, or the buff ID for adbuff.
                    // value2 is the amount.
                    for (int k = 0; k < skillconfig.Skill_type.Count; k++)
                    {
                        ESkillType skilltype = (ESkillType)skillconfig.Skill_type[k];
                        int value1 = skillconfig.Skill_value1[k];
                        int value2 = skillconfig.Skill_value2[k];
                        int value3 = skillconfig.Skill_value3[k];
                        switch (skilltype)
                        {
                            case ESkillType.ESkillType_AddAtt_Self:
                                {
                                    // Scales with skill level. For example, value2 = 20 at level 3
                                    // adds 60 to baseAtt[value1], but only on the owner.
                                    if (tmphero == this)
                                    {
                                        this.baseAtt[value1] += value2 * skilldata.level;
                                    }

                                }
                                break;
                            case ESkillType.ESkillType_AddAtt_ALL:
                                {
                                    // Flat, with no level scaling, and applied from every hero
                                    // that owns the passive. Two heroes with it add value2 twice.
                                    this.baseAtt[value1] += value2;
                                }
                                break;
                            case ESkillType.ESkillType_AddAtt_fashi:
                                {
                                    // This checks this hero's own config Type, not the skill
                                    // owner's. Only heroes of Type 1 get the bonus.
                                    if (heroConfig.Type == 1)
                                    {
                                        this.baseAtt[value1] += value2;
                                    }
                                }
                                break;
                            case ESkillType.ESkillType_adbuff:
                                {
                                    // A Self target buffs only the skill owner. AllFriend buffs
                                    // this hero with the owning hero as source. Any other target
                                    // is only logged.
                                    ECastTargetType targetType = (ECastTargetType)skillconfig.Skill_target_list[k];
                                    if (targetType == ECastTargetType.ECTT_Self)
                                    {
                                        if (tmphero == this)
                                        {
                                            this.buffManager.AddBuff(value1, tmphero);
                                        }
                                    }
                                    else if (targetType == ECastTargetType.ECTT_AllFriend)
                                    {
                                        this.buffManager.AddBuff(value1, tmphero);
                                    }
                                    else
                                    {
                                        Debug.LogError("被动技能 addbuff target error skillid=" + skillconfig.Id);
                                    }
                                }
                                break;
                        }
                    }
                }
            }
        }

        // Talents count only for this hero. Here AddAtt_Self is flat with no level factor, and
        // adbuff applies only when the target is Self. Other targets are ignored without a log.
        for (int j = 0; j < heroData.HeroTalentIDList.Count; j++)
        {
            SkillConfig skillconfig = Singleton<DataManager>.Instance.GetSkillConfig(heroData.HeroTalentIDList[j]);
            if (skillconfig.Cast_type == (int)ECastType.ECast_Passive)
            {
                for (int k = 0; k < skillconfig.Skill_type.Count; k++)
                {
                    ESkillType skilltype = (ESkillType)skillconfig.Skill_type[k];
                    int value1 = skillconfig.Skill_value1[k];
                    int value2 = skillconfig.Skill_value2[k];
                    int value3 = skillconfig.Skill_value3[k];
                    switch (skilltype)
                    {
                        case ESkillType.ESkillType_AddAtt_Self:
                            {
                                this.baseAtt[value1] += value2;
                            }
                            break;
                        case ESkillType.ESkillType_adbuff:
                            {
                                ECastTargetType targetType = (ECastTargetType)skillconfig.Skill_target_list[k];
                                if (targetType == ECastTargetType.ECTT_Self)
                                {
                                    this.buffManager.AddBuff(value1, this);
                                }
                            }
                            break;
                    }
                }
            }
        }



        // Each card adds Att_value times its count. For example, Att_value 5 with num 3 adds 15.
        // Att_type values at or past EAID_max are skipped, which keeps the index inside baseAtt.
        for (int i = 0; i < Singleton<GameData>.Instance.CardList.Count; i++)
        {
            ItemConfig config = Singleton<DataManager>.Instance.GetItemConfig(Singleton<GameData>.Instance.CardList[i].CardID);
            if (config.Att_type < (int)EAttID.EAID_max)
            {
                this.baseAtt[config.Att_type] += config.Att_value*Singleton<GameData>.Instance.CardList[i].num;
            }
        }

        {
            // The team skill belongs to whichever hero sits at index 0 of TeamData.HeroDataList,
            // so that list must not be empty. Its self-only effects go to that hero alone.
            int firstHeroID = Singleton<TeamData>.Instance.HeroDataList[0].ID;
            HeroConfig firstHero = Singleton<DataManager>.Instance.GetHeroData(firstHeroID);
            SkillConfig skillconfig = Singleton<DataManager>.Instance.GetSkillConfig(firstHero.Team_skill);
            for (int k = 0; k < skillconfig.Skill_type.Count; k++)
            {
                ESkillType skilltype = (ESkillType)skillconfig.Skill_type[k];
                int value1 = skillconfig.Skill_value1[k];
                int value2 = skillconfig.Skill_value2[k];
                int value3 = skillconfig.Skill_value3[k];
                switch (skilltype)
                {
                    case ESkillType.ESkillType_AddAtt_Self:
                        {
                            if (firstHeroID == this.ID)
                            {
                                this.baseAtt[value1] += value2;
                            }
                        }
                        break;
                    case ESkillType.ESkillType_AddAtt_ALL:
                        {
                            this.baseAtt[value1] += value2;
                        }
                        break;
                    case ESkillType.ESkillType_AddAtt_fashi:
                        {
                            if (heroConfig.Type == 1)
                            {
                                this.baseAtt[value1] += value2;
                            }
                        }
                        break;
                    case ESkillType.ESkillType_adbuff:
                        {
                            ECastTargetType targetType = (ECastTargetType)skillconfig.Skill_target_list[k];
                            if (targetType == ECastTargetType.ECTT_Self)
                            {
                                if (firstHeroID == this.ID)
                                {
                                    this.buffManager.AddBuff(value1, this);
                                }
                            }
                            else if (targetType == ECastTargetType.ECTT_AllFriend)
                            {
                                this.buffManager.AddBuff(value1, this);
                            }
                            else
                            {
                                Debug.LogError("队长技能 addbuff target error skillid=" + skillconfig.Name);
                            }
                        }
                        break;
                }
            }
        }



        // With a team of 2, the experience, box gold and kill gold percentages each gain 100. With
        // a team of 3 they gain 50. Any other size gets no bonus.
        if (Singleton<TeamData>.Instance.GetTeamNum() == 2)
        {
            this.baseAtt[(int)EAttID.EAID_ExpAdd_pct] += 100;
            this.baseAtt[(int)EAttID.EAID_OpenBoxGold_pct] += 100;
            this.baseAtt[(int)EAttID.EAID_KillMonsterGold_pct] += 100;
        }
        else if (Singleton<TeamData>.Instance.GetTeamNum() == 3)
        {
            this.baseAtt[(int)EAttID.EAID_ExpAdd_pct] += 50;
            this.baseAtt[(int)EAttID.EAID_OpenBoxGold_pct] += 50;
            this.baseAtt[(int)EAttID.EAID_KillMonsterGold_pct] += 50;
        }

        // Refreshes the bar after the attributes change, without touching HP.
        UpdateHpBar();
    }

    /// <summary>
    /// param is the ID of the hero that levelled up. Every subscribed BHero receives it and only
    /// the matching one acts. The heroobj check covers units whose object is gone but whose
    /// subscription remains.
    /// </summary>
    void HeroLevelUpEvent(object param)
    {
        if (this.heroobj == null)
        {
            return;
        }

        int id = Convert.ToInt32(param);
        if (id == this.ID)
        {
            this.heroobj.transform.Find("level").gameObject.GetComponent<UILabel>().text = heroData.Level.ToString();

            if (heroData.GetLeftSkillPoint() > 0)
            {
                heroobj.transform.Find("level/skillpointeffect").gameObject.SetActive(true);
            }
            else
            {
                heroobj.transform.Find("level/skillpointeffect").gameObject.SetActive(false);
            }


            // Attributes are rebuilt before HP is reset, so the new MaxHp is used. The level label
            // reads heroData, which is already updated, before this.Level is set. force takes the
            // lasting buffs off first, so passives and team skills do not add theirs once more.
            this.initAttHero(true);
            this.HP = this.MaxHp;
            this.Level = heroData.Level;
            this.UpdateHpBar();
        }
    }

    /// <summary>
    /// This runs for every hero, with no ID check. A param of 0 strips lasting buffs before
    /// recomputing, while any other value recomputes without stripping. HP is not reset here,
    /// unlike a level-up.
    /// </summary>
    void HeroRefreshEvent(object param)
    {
        if (this.heroobj == null)
        {
            return;
        }

        int value = Convert.ToInt32(param);

        this.heroobj.transform.Find("level").gameObject.GetComponent<UILabel>().text = heroData.Level.ToString();

        if (heroData.GetLeftSkillPoint() > 0)
        {
            heroobj.transform.Find("level/skillpointeffect").gameObject.SetActive(true);
        }
        else
        {
            heroobj.transform.Find("level/skillpointeffect").gameObject.SetActive(false);
        }

        if (value == 0)
        {
            this.initAttHero(true);
        }
        else
        {
            this.initAttHero();
        }

    }

    /// <summary>
    /// param is a hero ID, and only the matching hero rebuilds its skills.
    /// </summary>
    void HeroRefreshSkillEvent(object param)
    {
        if (this.heroobj == null)
        {
            return;
        }

        int id = Convert.ToInt32(param);
        if (id == this.ID)
        {
            this.ReSetSkill();
        }
    }

    void ShowHeroInfo()
    {
        HeroInfoUI.Instance.Open(this, this.ID);
    }

    /// <summary>
    /// The hero is reparented onto the map tile and registered with it. Any skill in progress is
    /// broken, and the skills are rebuilt for the new spot.
    /// </summary>
    public void SetMapItem(MapItemLogic mapitem, bool beffect = false)
    {
        mapItemLogic = mapitem;
        heroobj.transform.parent = mapItemLogic.mapTrans;
        // Without the effect the hero snaps to the tile's origin. With it, the current position is
        // kept so the tween can slide from there.
        if (!beffect)
        {
            heroobj.transform.localPosition = Vector3.zero;
        }
        heroobj.transform.localScale = Vector3.one;
        mapItemLogic.AddBHero(this);

        heroobj.transform.Find("drag").gameObject.SetActive(false);

        this.BreakCurrentSkill();
        if (!this.BDie())
        {
            this.ChangeAI(EAIState.EAIState_think);
        }

        if (beffect)
        {
            // Unity keeps the world position when the parent changes, so localPosition here is the
            // old spot in the tile's space, and the slide starts where the hero was on screen.
            TweenPosition tween = heroobj.GetComponent<TweenPosition>();
            tween.from = heroobj.transform.localPosition;
            tween.to = Vector3.zero;
            tween.ResetToBeginning();
            tween.PlayForward();

        }

        this.ReSetSkill();
        basetrans.Find("bar").localPosition = new Vector3(-131, 90, 0);
    }

    /// <summary>
    /// Unlike SetMapItem, this does not reparent, tween or rebuild skills. It registers the hero
    /// with the tile, stops the search animation and sets the tile's boss as the enemy.
    /// </summary>
    public void SetBossMapItem(MapItemLogic mapitem)
    {
        mapItemLogic = mapitem;
        mapItemLogic.AddBHero(this);
        heroobj.transform.Find("drag").gameObject.SetActive(false);
        this.HideSearchAni();

        this.Enemy = mapitem.boss;
        // The bar is only moved outside boss battles, where it lives at "bar" rather than
        // "model/bar".
        if (!bBossBattle)
        {
            basetrans.Find("bar").localPosition = new Vector3(-131, 80, 0);
        }
    }

    public override void Update()
    {
        if (bPause)
            return;
        base.Update();

    }

    /// <summary>
    /// If the resource is missing it returns early, leaving m_HudTextObj null and not setting
    /// m_HudTextComponent. The HUD sits 10 units above the model, and in boss battles its panel
    /// depth is raised to 550.
    /// </summary>
    protected void CreateHudTextComponent()
    {
        if (Singleton<ResourceManager>.Instance.GetResource(GlobalVariable.HudTextName) == null)
        {
            return;
        }
        m_HudTextObj = GameObject.Instantiate(Singleton<ResourceManager>.Instance.GetResource(GlobalVariable.HudTextName)) as GameObject;

        if (null != m_HudTextObj)
        {
            m_HudTextComponent = m_HudTextObj.GetComponent<HUDText>();
            m_HudTextObj.transform.parent = basetrans.Find("model");
            m_HudTextObj.transform.localPosition = new Vector3(0, 10, 0);
            m_HudTextObj.transform.localScale = Vector3.one;
            if (bBossBattle)
            {
                m_HudTextObj.GetComponent<UIPanel>().depth = 550;
            }
        }
    }

    public void LevelEnable(bool enable)
    {
        heroobj.transform.Find("level").gameObject.SetActive(enable);
    }

    /// <summary>
    /// Restarts the model's scale tween from its start, so repeated calls replay the animation.
    /// </summary>
    public void ShowSearchAni()
    {
        TweenScale tween = modelObj.GetComponent<TweenScale>();
        tween.ResetToBeginning();
        tween.PlayForward();
    }

    /// <summary>
    /// Disabling the tween alone would leave the model at whatever scale it had reached, so the
    /// scale is also reset to one.
    /// </summary>
    public void HideSearchAni()
    {
        TweenScale tween = modelObj.GetComponent<TweenScale>();
        tween.enabled = false;
        modelObj.transform.localScale = Vector3.one;
    }

    /// <summary>
    /// The base death handling runs first, and MainUI is told about the death only outside boss
    /// battles.
    /// </summary>
    protected override void OnDie()
    {
        base.OnDie();
        if (!bBossBattle)
        {
        MainUI.Instance.HeroDie(this);
    }
}
}
