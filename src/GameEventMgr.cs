/*
 * Handlers are kept in one list per event id. ExecuteEvent calls them in registration order and
 * passes the caller's param unchanged.
 */
using System.Collections.Generic;

/// <summary>
/// 游戏事件: 按事件 id 注册处理函数, ExecuteEvent 依次调用.
/// </summary>
public class GameEventMgr : Singleton<GameEventMgr>
{
    private Dictionary<int, List<HandlerEvent>> m_Handlers = new Dictionary<int, List<HandlerEvent>>();

    /// <summary>
    /// 同一个处理函数重复注册只算一次.
    /// </summary>
    public void RegisterEvent(int eventId, HandlerEvent handler)
    {
        List<HandlerEvent> list;
        if (!m_Handlers.TryGetValue(eventId, out list))
        {
            list = new List<HandlerEvent>();
            m_Handlers.Add(eventId, list);
        }
        // Contains uses delegate equality, so the same method on the same target counts as one
        // handler.
        if (!list.Contains(handler))
        {
            list.Add(handler);
        }
    }

    public void UnRegisterEvent(int eventId, HandlerEvent handler)
    {
        List<HandlerEvent> list;
        if (m_Handlers.TryGetValue(eventId, out list))
        {
            // An emptied list stays in the dictionary, and ExecuteEvent then calls nothing.
            list.Remove(handler);
        }
    }

    /// <summary>
    /// 处理函数里注册或注销事件不影响这一次的调用.
    /// </summary>
    public void ExecuteEvent(int eventId, object param)
    {
        List<HandlerEvent> list;
        if (!m_Handlers.TryGetValue(eventId, out list))
        {
            return;
        }
        // The copy is what keeps this call fixed. If handler A unregisters B, B still runs this
        // time. A handler that throws stops the ones after it.
        HandlerEvent[] handlers = list.ToArray();
        for (int i = 0; i < handlers.Length; i++)
        {
            handlers[i](param);
        }
    }
}
