using System.Collections.Generic;

/// <summary>
/// The whole ItemConfig table, in file order.
/// </summary>
public class ItemConfigTable
{
    public List<ItemConfig> Data = new List<ItemConfig>();
}
