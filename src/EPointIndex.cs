/// <summary>
/// 英雄在队伍中的位置: HeroData.index 大于等于 0 为上阵, -1 为未上阵.
/// </summary>
public enum EPointIndex
{
    EPoint_Active = 0,
}
