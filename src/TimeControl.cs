using UnityEngine;

/// <summary>
/// 游戏时间: 从 InitializeTimecontrol 起经过的游戏时间(秒), 只增不减.
/// </summary>
public class TimeControl : Singleton<TimeControl>
{
    private float m_StartTime;

    public void InitializeTimecontrol()
    {
        m_StartTime = Time.time;
    }

    public float GetTime()
    {
        return Time.time - m_StartTime;
    }
}
