using UnityEngine;

/// <summary>
/// 多英雄元素直接的拖拽关系
/// </summary>
public class TeamHeroDragContener:MonoBehaviour
{



}
