/*
 * Builds and runs a monster for battle. The constructor wires the HP bar, map slot, skill and buff
 * managers and loads the monster config. InitData or BossBattleInit then reload skills, buff UI
 * and portrait for a regular fight or a boss fight. InitData ends with InitAtt, which derives HP,
 * attack, defence and miss from Level, the config factors and team bonuses, so Level and mConfig
 * must be current first. ChangeBianYang and BianYangBack swap the portrait to a fixed texture and
 * back, and OnDie pays experience to the slot's heroes and gold to the team.
 */
using System;

using UnityEngine;



public class Enemy : BUnitbase
{
    /// <summary>
    /// Monster config key. InitData replaces it with the boss ID for bosses, and BossBattleInit
    /// reads it as it stands.
    /// </summary>
    int		ID			= 0;

    /// <summary>
    /// Loaded in the constructor and reloaded on boss setup; its Skill_list, Att_factor,
    /// Role_factor and Model drive skills, stats and portrait.
    /// </summary>
    public MonsterConfig  mConfig;
    /// <summary>
    /// Only wires references and loads config; it adds no skills and sets no stats, which come from
    /// InitData or BossBattleInit.
    /// </summary>
    public Enemy(int id, UISlider bar, MapItemLogic logic)
    {
        ID = id;

        HpBar = bar;
        mapItemLogic = logic;
        unitType = EUnitType.Monster;

        skillManager = new BSkillManager(this);
        buffManager = new BuffManager(this);

        mConfig = Singleton<DataManager>.Instance.GetMonsterConfig(id);

        bar.value = 1.0f;   //血量为满
        
        Level = Singleton<Battlelogic>.Instance.GetLevel();
    }

    public void InitData()
    {
        // Level is read again here, so gold, exp and stats below use the current battle level
        // rather than the one at construction.
        Level = Singleton<Battlelogic>.Instance.GetLevel();
        buffManager.EnemyRemoveAllBuff();
        if (bBoss)
        {
            // A boss takes its ID from Battlelogic, so the config loaded here can differ from the
            // one the constructor loaded.
            ID = Singleton<Battlelogic>.Instance.GetBossID();
            mConfig = Singleton<DataManager>.Instance.GetMonsterConfig(ID);

            skillManager.CleanSkill();

            //技能
            if (mConfig.Skill_list[0] > 0)
            {
                // Bosses use only the first two Skill_list slots, each bound to its own skill UI
                // node; Skill_list needs at least two entries or the indexing throws.
                BSkill skill = new BSkill(mConfig.Skill_list[0], this, mapItemLogic.mapTrans.Find("map/skill/1"));
                skillManager.AddSkill(skill);
            }
            if (mConfig.Skill_list[1] > 0)
            {
                BSkill skill = new BSkill(mConfig.Skill_list[1], this, mapItemLogic.mapTrans.Find("map/skill/2"));
                skillManager.AddSkill(skill);
            }

            // The buff item is hidden and the buff grid's children are cleared, so no icons remain
            // from the previous fight.
            buffitem = mapItemLogic.mapTrans.Find("map/enemy/buff/item").gameObject;

            buffitem.SetActive(false);
            buffGrid = mapItemLogic.mapTrans.Find("map/enemy/buff/Grid").gameObject.GetComponent<UIGrid>();
            GlobalFunction.ClearChild(buffGrid.transform);

            // The boss portrait node is named "texture" in lowercase and the regular branch uses
            // "Texture"; ChangeBianYang and BianYangBack choose between the same two names.
            BattleUI.Instance.mono.SetUITexture(mapItemLogic.mapTrans.Find("map/enemy/texture").gameObject.GetComponent<UITexture>(), mConfig.Model);

            // Level / 3 is clamped to 1 so that the random ranges below never start at zero width;
            // for example, at Level 7, bonusMax = 2.
            int bonusMax = Level / 3;
            if (bonusMax < 1)
            {
                bonusMax = 1;
            }
            // At Level 7 (bonusMax 2), with GetRandom returning 1, a boss gets Gold (14 + 1) * 4 =
            // 60 and Exp (7 + 1) * 8 = 64.
            Gold = (Level * 2 + BattleFuncion.GetRandom(0, bonusMax)) * 4;
            Exp = (Level + BattleFuncion.GetRandom(1, bonusMax) )* 8;
        }
        else
        {
            skillManager.CleanSkill();

            // Regular enemies take every positive entry of Skill_list, with no UI node for the
            // skill.
            for (int i = 0; i < mConfig.Skill_list.Count; i++)
            {
                if (mConfig.Skill_list[i] > 0)
                {
                    BSkill skill = new BSkill(mConfig.Skill_list[i], this, null);
                    skillManager.AddSkill(skill);
                }
            }

            buffitem = mapItemLogic.mapTrans.Find("map/enemy/buff/item").gameObject;
            
            buffitem.SetActive(false);
            buffGrid = mapItemLogic.mapTrans.Find("map/enemy/buff/Grid").gameObject.GetComponent<UIGrid>();
            GlobalFunction.ClearChild(buffGrid.transform);

            BattleUI.Instance.mono.SetUITexture(mapItemLogic.mapTrans.Find("map/enemy/Texture").gameObject.GetComponent<UITexture>(), mConfig.Model);

            int bonusMax = Level / 3;
            if (bonusMax < 1)
            {
                bonusMax = 1;
            }
            // Unlike the boss formula, only the random part is doubled. At Level 7 with GetRandom
            // returning 1, Gold = 14 + 2 = 16 and Exp = 7 + 1 = 8.
            Gold = Level * 2 + BattleFuncion.GetRandom(0, bonusMax) * 2;
            Exp = Level + BattleFuncion.GetRandom(1, bonusMax);

            // Monster 61 pays five times the experience and monster 62 five times the gold; for
            // example, Exp 8 becomes 40.
            if (ID == 61)
            {
                Exp = Exp * 5;
            }
            else if (ID == 62)
            {
                Gold = Gold * 5;
            }
            
        }
        // Runs last because it reads Level, bBoss and the mConfig just loaded.
        InitAtt();
    }

    /// <summary>
    /// boss战初始化
    /// </summary>
    public void BossBattleInit()
    {
        // This boss setup keeps the current ID instead of asking Battlelogic, and it uses the
        // map/boss nodes and BattleBossUI rather than the map/enemy ones.
        if (bBoss)
        {
            mConfig = Singleton<DataManager>.Instance.GetMonsterConfig(ID);

            skillManager.CleanSkill();

            //技能
            if (mConfig.Skill_list[0] > 0)
            {
                BSkill skill = new BSkill(mConfig.Skill_list[0], this, mapItemLogic.mapTrans.Find("map/skill/1"));
                skillManager.AddSkill(skill);
            }
            if (mConfig.Skill_list[1] > 0)
            {
                BSkill skill = new BSkill(mConfig.Skill_list[1], this, mapItemLogic.mapTrans.Find("map/skill/2"));
                skillManager.AddSkill(skill);
            }

            buffitem = mapItemLogic.mapTrans.Find("map/boss/buff/item").gameObject;

            buffitem.SetActive(false);
            buffGrid = mapItemLogic.mapTrans.Find("map/boss/buff/Grid").gameObject.GetComponent<UIGrid>();
            GlobalFunction.ClearChild(buffGrid.transform);

            BattleBossUI.Instance.mono.SetUITexture(mapItemLogic.mapTrans.Find("map/boss/texture").gameObject.GetComponent<UITexture>(), mConfig.Model);
        }
        else
        {
            for (int i = 0; i < mConfig.Skill_list.Count; i++)
            {
                if (mConfig.Skill_list[i] > 0)
                {
                    BSkill skill = new BSkill(mConfig.Skill_list[i], this, null);
                    skillManager.AddSkill(skill);
                }
            }
            
            // Regular enemies keep their buff and portrait nodes under map/enemy, but the portrait
            // is set through BattleBossUI.
            buffitem = mapItemLogic.mapTrans.Find("map/enemy/buff/item").gameObject;

            buffitem.SetActive(false);
            buffGrid = mapItemLogic.mapTrans.Find("map/enemy/buff/Grid").gameObject.GetComponent<UIGrid>();
            GlobalFunction.ClearChild(buffGrid.transform);

            BattleBossUI.Instance.mono.SetUITexture(mapItemLogic.mapTrans.Find("map/enemy/Texture").gameObject.GetComponent<UITexture>(), mConfig.Model);
        }
    }

    /// <summary>
    /// Stops any skill in progress, then swaps the portrait to the fixed "m_qingwa_iconpkg"
    /// texture. In a boss battle the node is a child of BossBattleEnemyObj; otherwise it sits under
    /// the map slot.
    /// </summary>
    public override void ChangeBianYang()
    {
        if (currentskill != null)
        {
            currentskill.BreakSkill();
            currentskill  = null;
        }

        if (bBossBattle)
        {
            if (bBoss)
            {
                BattleUI.Instance.mono.SetUITexture(BossBattleEnemyObj.transform.Find("texture").gameObject.GetComponent<UITexture>(), "m_qingwa_iconpkg");
            }
            else
            {
                BattleUI.Instance.mono.SetUITexture(BossBattleEnemyObj.transform.Find("Texture").gameObject.GetComponent<UITexture>(), "m_qingwa_iconpkg");
            }
        }
        else if (bBoss)
        {
            BattleUI.Instance.mono.SetUITexture(mapItemLogic.mapTrans.Find("map/enemy/texture").gameObject.GetComponent<UITexture>(), "m_qingwa_iconpkg");
        }
        else
        {
            BattleUI.Instance.mono.SetUITexture(mapItemLogic.mapTrans.Find("map/enemy/Texture").gameObject.GetComponent<UITexture>(), "m_qingwa_iconpkg");
        }
    }

    /// <summary>
    /// Restores mConfig.Model on the same node ChangeBianYang chose; the interrupted skill is not
    /// restarted.
    /// </summary>
    public override void BianYangBack()
    {
        if (bBossBattle)
        {
            if (bBoss)
            {
                BattleUI.Instance.mono.SetUITexture(BossBattleEnemyObj.transform.Find("texture").gameObject.GetComponent<UITexture>(), mConfig.Model);
            }
            else
            {
                BattleUI.Instance.mono.SetUITexture(BossBattleEnemyObj.transform.Find("Texture").gameObject.GetComponent<UITexture>(), mConfig.Model);
            }
        }
        else if (bBoss)
        {
            BattleUI.Instance.mono.SetUITexture(mapItemLogic.mapTrans.Find("map/enemy/texture").gameObject.GetComponent<UITexture>(), mConfig.Model);
        }
        else
        {
            BattleUI.Instance.mono.SetUITexture(mapItemLogic.mapTrans.Find("map/enemy/Texture").gameObject.GetComponent<UITexture>(), mConfig.Model);
        }
     }

    public void InitAtt()
    {
        // Base attack grows roughly with Level squared. At Level 10 the bracket is 6 + 5 + 2 + 2 +
        // 0.67 + 0.67 + 0.5 = 16.83, giving 4 + 168.3 = 172.3, and the Level > 4 term adds 6 * (12
        // + 3) = 90 for 262.3.
        float attack = 4f + (6f + Level / 2.0f + Level / 5.0f + Level / 5.0f + Level / 15.0f + Level / 15.0f + Level / 20.0f) * Level;
        if (Level > 4)
        {
            attack += (Level - 4) * (12f + (Level - 4) / 2f);
        }

        // Factors are percentages scaled by Role_factor / 500. With Att_factor[0] = 100 and
        // Role_factor = 500, HP equals the value above, truncated to 262 at Level 10.
        int tmpHp = (int)(attack * mConfig.Att_factor[0] * 0.01f * mConfig.Role_factor / 500.0f);
        // The + 0.5f rounds to the nearest integer. At Level 1 with factors of 100 and 500 this
        // gives 2.5, truncated to 2.
        int tmpAtt = (int)(2 * Level * mConfig.Att_factor[1] * 0.01f * mConfig.Role_factor / 500.0f + 0.5f);
        // A result below 2 is raised to 2 half the time, when GetRandomPCT returns under 50.
        if (tmpAtt < 2 && BattleFuncion.GetRandomPCT() < 50)
        {
            tmpAtt = 2;
        }
        // Level / 5 is integer division, so below Level 5 the regular defence is 0.
        int tmpDef = (int)(Level / 5 * mConfig.Att_factor[2] * 0.01f * mConfig.Role_factor / 500.0f);

        int reduce = 0;
        // The first hero in HeroDataList counts as leader; a team skill of 180 cuts enemy HP by 20
        // percent.
        HeroConfig leader = Singleton<DataManager>.Instance.GetHeroData(Singleton<TeamData>.Instance.HeroDataList[0].ID);
        if (leader.Team_skill == 180)
        {
            reduce = 20;
        }
        if (bBoss)
        {

            // Boss HP multiplier: at Level 10, 262 * 13.5 + 80 = 3617.
            tmpHp = (int)(tmpHp * (13f + Level / 20f) + 80f);

            for (int i = 0; i < Singleton<GameData>.Instance.CardList.Count; i++)
            {
                ItemConfig card = Singleton<DataManager>.Instance.GetItemConfig(Singleton<GameData>.Instance.CardList[i].CardID);
                // For bosses only, cards of Att_type 53 add their Att_value percent to the HP cut,
                // stacking with the leader bonus.
                if (card.Att_type == 53)
                {
                    reduce = reduce + card.Att_value;
                }
            }

            // reduce is a percentage: with reduce 20, the 3617 above becomes (int)(3617 * 0.8) =
            // 2893.
            tmpHp = (int)(tmpHp * (1-reduce*0.01f));

            // Bosses get at least 2 attack, then one more per level above 4, so Level 10 adds 6.
            if (tmpAtt < 2)
            {
                tmpAtt = 2;
            }
            if (Level > 4)
            {
                tmpAtt += Level - 4;
            }

            // Miss is Level / 2 capped at 8, so it stops growing at Level 16.
            int miss = Level / 2;
            if (miss > 8)
            {
                miss = 8;
            }
            SetBaseAtt(EAttID.EAID_Miss, miss);

            if (Level > 4)
            {
                // Above Level 4, boss defence replaces the factor-based value: Level 10 gives (10
                // - 3) / 3 = 2.
                tmpDef = ( Level - 3) / 3;
            }
        }
        else
        {
            // Regular enemies gain a miss of 4 only above Level 5; otherwise this method leaves
            // miss as it was.
            if (Level > 5)
            {
                SetBaseAtt(EAttID.EAID_Miss, 4);
            }
            tmpHp = (int)(tmpHp * (1 - reduce * 0.01f));
        }
        SetBaseAtt(EAttID.EAID_MaxHP, tmpHp);
        SetBaseAtt(EAttID.EAID_Attack, tmpAtt);
        SetBaseAtt(EAttID.EAID_Defence, tmpDef);
            
        // HP is filled only after the base attributes are written.
        HP = MaxHp;
    }



    protected override void OnDie()
    {
        // On a regular slot, the one hero there, if any, receives the full Exp.
        if (!mapItemLogic.Bboss)
        {
            if (mapItemLogic.bHero != null)
            {
                mapItemLogic.bHero.heroData.AddExp(Exp, mapItemLogic.bHero);
            }
            Singleton<GameData>.Instance.AddKillMonster();
        }
        else
        {
            // The boss slot is expected to be a BossMapItemLogic.
            BossMapItemLogic mapitem = mapItemLogic as BossMapItemLogic;
            // Exp is shared by integer division: 64 Exp over 3 heroes gives 21 each and drops 1.
            // An empty list skips the loop, so it never divides by zero.
            for (int len = mapitem.heroList.Count,i=0; i < len; i++)
            {
                mapitem.heroList[i].heroData.AddExp(Exp / len, mapitem.heroList[i]);
            }
            Singleton<GameData>.Instance.AddKillBoss();
        }

        // Double-gold time adds a second full share; the hero's percentage bonus adds its share
        // on top.
        int baseGold = Gold;
        int bonusGold =0;
        if (Singleton<GameData>.Instance.DoubleGoldTime > 0)
        {
            bonusGold += baseGold;
        
        }
        if (mapItemLogic.bHero!=null &&mapItemLogic.bHero.GetAtt(EAttID.EAID_KillMonsterGold_pct) > 0)
        {//额外掉落
            // The percentage bonus is truncated and is read from the slot's single bHero even on
            // boss slots. A base of 16 with 25 percent adds 4, so with double gold also on, the
            // team gets 16 + 16 + 4 = 36.
            bonusGold += (int)(baseGold * mapItemLogic.bHero.GetAtt(EAttID.EAID_KillMonsterGold_pct) * 0.01f);
        }
        // The shown total is the same amount passed to AddGold.
        m_HudTextComponent.Add("G+" + (baseGold + bonusGold), m_HudTextComponent.stayDuration + 0.1f, HeadTextColorType.Gold, false);
        Singleton<TeamData>.Instance.AddGold(baseGold + bonusGold);

    }
}
