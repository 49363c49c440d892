using System.Collections.Generic;

/// <summary>
/// One row of the SkillConfig table: hero, team, talent and monster skills. Skill_type,
/// Skill_target_list and Skill_value1..3 are parallel lists, one entry per effect. Cd and Ad are
/// in tenths of a second. Cast_target_type and Hit_must are written by BSkill at run time.
/// </summary>
public class SkillConfig
{
    public int Id;
    public string Name;
    public string Describe;
    public string Icon;
    public int Color;                   //ESkill_Color_type
    public int Cast_type;               //ECastType：0一般 1主动 2被动
    public int Cast_target_type;        //ECastTargetType
    public int Hit_must;                //1为必中
    public int Cd;
    public int Ad;
    public int Max_level;
    public int Point_num;               //每级消耗技能点
    public int Unlock_level;
    public List<int> Skill_type = new List<int>();          //ESkillType
    public List<int> Skill_target_list = new List<int>();   //ECastTargetType
    public List<int> Skill_value1 = new List<int>();
    public List<int> Skill_value2 = new List<int>();
    public List<int> Skill_value3 = new List<int>();
}
