/// <summary>
/// One row of the ItemConfig table (cards). Att_type is an EAttID index (up to 3 a flat value,
/// above a percentage) or 51..53 for the special cards; Quality is 1..3.
/// </summary>
public class ItemConfig
{
    public int Id;
    public string Name;
    public string Icon;
    public int Quality;
    public int Att_type;
    public int Att_value;
}
