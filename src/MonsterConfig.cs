using System.Collections.Generic;

/// <summary>
/// One row of the MonsterConfig table. Att_factor holds HP, attack and defence factors in percent;
/// Role_factor is divided by 500. Skill_list has two entries, 0 for an empty slot.
/// </summary>
public class MonsterConfig
{
    public int Id;
    public string Name;
    public string Model;                //贴图
    public List<int> Att_factor = new List<int>();
    public int Role_factor;
    public List<int> Skill_list = new List<int>();
}
