using System.Collections.Generic;

/// <summary>
/// One row of the ChengjiuConfig table. Id is the GameData.ChengjiuData counter slot. Neednum and
/// Diamondnum are indexed by the star count 0..3; a Neednum of 0 ends the list. Desc holds "%s"
/// for the current need.
/// </summary>
public class ChengjiuConfig
{
    public int Id;
    public string Name;
    public string Desc;
    public List<int> Neednum = new List<int>();
    public List<int> Diamondnum = new List<int>();
}
