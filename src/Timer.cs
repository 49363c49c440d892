/// <summary>
/// 定时器: TimerManager.Schedule 创建, 每隔 delay 秒游戏时间调用一次 onTimerTick, 直到被 Dispose.
/// </summary>
public class Timer
{
    public TimerTickCallback onTimerTick;

    // 触发间隔(秒)
    internal float delay;
    // false 时第一次触发后自动释放
    internal bool loop;
    // 距上次触发累计的时间
    internal float elapsed;
    internal bool disposed;
}
