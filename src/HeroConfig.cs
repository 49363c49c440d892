using System.Collections.Generic;

/// <summary>
/// One row of the HeroConfig table. Att_value and Level_att hold HP, attack and defence in that
/// order; the attack growth in Level_att is in tenths per level.
/// </summary>
public class HeroConfig
{
    public int Id;
    public string Name;                 //名字，同时是Language表的键
    public string Icon;                 //头像，"xxx_iconpkg"
    public string Desc;
    public int Type;                    //1为法系
    public List<int> Att_value = new List<int>();
    public List<int> Level_att = new List<int>();
    public List<int> Skill_list = new List<int>();  //[0]为自带技能
    public int Team_skill;              //队长技能ID
}
