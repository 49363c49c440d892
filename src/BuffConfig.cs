using System.Collections.Generic;

/// <summary>
/// One row of the BuffConfig table. Time and Tick_time are in tenths of a second (Time below 0
/// never ends, Tick_time 0 never ticks). Value1 is a buff ID or, for immunity, a buff type.
/// Attribute_id and Attribute are parallel lists of EAttID and amount.
/// </summary>
public class BuffConfig
{
    public int Id;
    public int Buff_type;               //EBuffType
    public int Time;
    public int Tick_time;
    public int Value1;
    public int Priority;                //非0时同ID不叠加
    public int Bshow;                   //大于0时显示图标
    public string Icon;
    public List<int> Attribute_id = new List<int>();
    public List<int> Attribute = new List<int>();
}
