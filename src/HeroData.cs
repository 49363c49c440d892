/*
 * HeroSkillData pairs a skill id and level with its looked-up config and cast type. HeroData holds
 * one hero's level, experience, learned skills, talents and two equipped skill slots, with its
 * config fetched by id. Experience, skill points, level-up gold and base attributes are all
 * derived from Level. Save and Load move a hero through a shared binary stream; experience and
 * talents are written by the caller in separate blocks.
 */
using System;
using System.IO;
using UnityEngine;
using System.Collections.Generic;



public class HeroSkillData
{
    //技能原型数据
    public SkillConfig sconfig;
    public int skillID = 0;//引擎技能id
    public int level = 0;//当前等级
	public ECastType castType = ECastType.ECast_Passive;//施法类型
	
    /// <summary>
    /// Fetches the skill config at construction, so every instance carries its config and cast type
    /// from the start.
    /// </summary>
    public HeroSkillData(int id, int lv)
    {
        skillID = id;
        level = lv;
        sconfig = Singleton<DataManager>.Instance.GetSkillConfig(skillID);
        castType = (ECastType)sconfig.Cast_type;
    }
}
public class HeroData
{
    public int ID = 0;		//编号
	public int Exp = 0;		//当前经验

    public int Level = 1;//等级

    public List<HeroSkillData> SkillDataList = new List<HeroSkillData>();//拥有的技能
    public List<int> HeroTalentIDList = new List<int>();//英雄的天赋ID列表
    public int[] EquipSkillID = new int[2];//当前装备的技能
	/// <summary>
	/// ChangeHeroPos sets this to -1 for benched heroes; GetTeamNum counts only non-negative
	/// values.
	/// </summary>
	public int index = (int)EPointIndex.EPoint_Active;
    
    private HeroConfig heroConfig;//英雄配置
	
    public HeroData(int id)
    {
        ID = id;
        init();
    }

    public HeroData()
    {
    }
	
	/// <summary>
	/// Level 1 needs 10 experience, level 3 needs 36, and level 5 needs 70.
	/// </summary>
	public int MaxExp//获取当前最大经验值
    {
        get { return (Level) * (Level + 9); }
    }

    public int GetLevelUpGold()
    {
        // Ten times the experience cap, with a floor of 100. Level 1 gives 100 and level 3 gives
        // 360.
        int basenum = this.MaxExp * 10;
        if (basenum < 100)
        {
            basenum = 100;
        }

        return basenum;
    }

    private void init()
    {
        heroConfig = Singleton<DataManager>.Instance.GetHeroData(ID);
        // If the config is missing, the error is logged and the hero keeps a null config and its
        // current skill list, so GetIcon, GetName and GetBaseAtt would dereference null.
        if (heroConfig == null)
        {
            Debug.LogError("herodata not fin heroconfig id=" + ID);
            return;
        }

        HeroTalentIDList.Clear();

        ResetAllSkill();
    }

    public string GetIcon()
    {
        return this.heroConfig.Icon;
    }

    public string GetName()
    {
        return this.heroConfig.Name;
    }

    public void ResetAllSkill()
    {
        // Leaves only the first configured skill, learned at level 1 and equipped in slot 0, with
        // slot 1 emptied.
        SkillDataList.Clear();
        //初始技能，自带技能，满足条件自动学习
        SkillLevelUp(this.heroConfig.Skill_list[0], 1);
        EquipSkillID[0] = this.heroConfig.Skill_list[0];
        EquipSkillID[1] = 0;
    }

    public void SkillLevelUp(int skillid, int level)
    {
        bool exist = false;
        for (int i = 0; i < SkillDataList.Count; i++)
        {
            // Sets the level outright rather than incrementing it; an unknown skill is created at
            // that level instead.
            if (SkillDataList[i].skillID == skillid)
            {
                SkillDataList[i].level = level;
                exist = true;
                return;
            }
        }

        if (!exist)
        {
            HeroSkillData hsd = new HeroSkillData(skillid, level);
            this.SkillDataList.Add(hsd);
        }
    }

    public int GetLeftSkillPoint()
    {
        int leftpoint = 0;
        for (int i = 0; i < SkillDataList.Count; i++)
        {
            // Each learned skill costs its config Point_num per level. With Level 5 and one skill
            // costing 1 point at level 1, 5 - 1 + 1 = 5 points remain.
            leftpoint += SkillDataList[i].sconfig.Point_num * SkillDataList[i].level;
        }
        return this.Level - leftpoint + 1;
    }

    /// <summary>
    /// 根据技能id，获取一个英雄相应技能等级
    /// </summary>
    /// <param name="skillid">技能ID</param>
    public int GetSkillLevel(int skillid)
    {
        for (int i = 0; i < this.SkillDataList.Count; i++)
        {
            if (this.SkillDataList[i].skillID == skillid)
            {
                return this.SkillDataList[i].level;
            }
        }
        return 0;
    }

    /// <summary>
    /// Zero or negative amounts are ignored. The hero argument is only used to read the experience
    /// bonus percentage.
    /// </summary>
    public void AddExp(int num, BHero hero)
    {
        if (num <= 0)
            return;
        int bonusExp = 0;
        int expAddPct = hero.GetAtt(EAttID.EAID_ExpAdd_pct);
        if (expAddPct > 0)
        {
            // The bonus adds its percentage of num on top, so 10% on 100 gives 100 + 10 = 110.
            bonusExp += (int)(num * expAddPct * 0.01f);
        }

        Exp = Exp + num + bonusExp;
        //判断升级
        int levelupexp = MaxExp;
        // Surplus carries over, so one gain can produce several level-ups. For example, at level 1
        // with 0 exp, gaining 35 goes 35 → 25 (level 2) → 3 (level 3), and each step fires its own
        // event.
        while (Exp >= levelupexp)
        {
            Exp -= levelupexp;
            Level++;
            levelupexp = MaxExp;
            //提示升级信息
            Singleton<GameEventMgr>.Instance.ExecuteEvent(BattleConfig.HeroLevelUp_event, this.ID);
        }
    }

    public void GoldLevelUp()
    {
        // Raises exactly one level and discards any accumulated experience.
        Level++;
        this.Exp = 0;
        Singleton<GameEventMgr>.Instance.ExecuteEvent(BattleConfig.HeroLevelUp_event, this.ID);
    }

    public int[] baseAtt;
    public int[] GetBaseAtt()
    {
        // Allocates a fresh array on each call and keeps the latest one in baseAtt.
        this.baseAtt = new int[(int)EAttID.EAID_max];

        this.baseAtt[(int)EAttID.EAID_MaxHP] = this.heroConfig.Att_value[0] + this.Level * this.heroConfig.Level_att[0];
        // The product is divided after multiplying, as integers: level 3 with a per-level value of
        // 7 adds 21 / 10 = 2.
        this.baseAtt[(int)EAttID.EAID_Attack] = this.heroConfig.Att_value[1] + this.Level * this.heroConfig.Level_att[1] / 10;
        this.baseAtt[(int)EAttID.EAID_Defence] = this.heroConfig.Att_value[2] + this.Level * this.heroConfig.Level_att[2];
        this.baseAtt[(int)EAttID.EAID_AttSpeed] = 5;
        this.baseAtt[(int)EAttID.EAID_CritRate] = 5;
        this.baseAtt[(int)EAttID.EAID_Hit] = 150;//100%是几率命中
        return this.baseAtt;
    }
	
	
	#region 存档
	
    public void Save(BinaryWriter w)
    {
        // Experience is not written here; TeamData saves it in its own block after everything
        // else.
        w.Write(ID);
		w.Write(index);
        w.Write(Level);
		w.Write(EquipSkillID[0]);
        w.Write(EquipSkillID[1]);
        //已学技能
        w.Write(SkillDataList.Count);
        for (int j = 0; j < SkillDataList.Count; j++)
        {
            w.Write(SkillDataList[j].skillID);
            w.Write(SkillDataList[j].level);
        }
    }
    public void Load(BinaryReader r)
    {
        ID = r.ReadInt32();
		index = r.ReadInt32();
        Level = r.ReadInt32();

        // init also runs ResetAllSkill, so it must come before the slot and skill reads below;
        // those reads then overwrite the reset defaults.
        init();//重新加载配置的属性，属性本身有变化、英雄可能有新属性。

		EquipSkillID[0] = r.ReadInt32();
        EquipSkillID[1] = r.ReadInt32();
        //已学技能
        int skillCount = r.ReadInt32();
        SkillDataList.Clear();
        for (int j = 0; j < skillCount; j++)
        {
            // C# evaluates arguments left to right, so the id is read before the level, matching
            // the Save order.
            HeroSkillData hsd = new HeroSkillData(r.ReadInt32(), r.ReadInt32());
            SkillDataList.Add(hsd);
        }
    }
	#endregion

}
