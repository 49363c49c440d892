using System.Collections.Generic;

/// <summary>
/// One row of the SceneConfig table: stage scenes 1..38 and boss scenes 100..104. Type is the base
/// boss level of a boss scene (0 for stages).
/// </summary>
public class SceneConfig
{
    public int Id;
    public int Type;
    public int Bossid;
    public List<int> Monster_id = new List<int>();
}
