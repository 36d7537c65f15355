// Stand-in for the maker's framework event system (GameSystem.EventMgr, IEvent, GameEvent,
// GameEventHandle, SysEventData): plain replacement so the project's code runs here.
// Listeners are keyed by int (an enum id converts with Convert.ToInt32), called in the order added;
// a handler returning true stops the event. Event 50 (the framework's message line) is printed.
using System;
using System.Collections.Generic;
using UnityEngine;

public interface IEvent
{
    int EventID { get; }
    object GetParam1();
    object GetParam2();
}

public delegate bool GameEventHandle(IEvent evt);

public class GameEvent : IEvent
{
    readonly object m_p1, m_p2;
    public int EventID { get; }
    public GameEvent(int id) : this(id, null, null) { }
    public GameEvent(int id, object p1) : this(id, p1, null) { }
    public GameEvent(int id, object p1, object p2) { EventID = id; m_p1 = p1; m_p2 = p2; }
    public GameEvent(Enum id) : this(Convert.ToInt32(id), null, null) { }
    public GameEvent(Enum id, object p1) : this(Convert.ToInt32(id), p1, null) { }
    public GameEvent(Enum id, object p1, object p2) : this(Convert.ToInt32(id), p1, p2) { }
    public object GetParam1() => m_p1;
    public object GetParam2() => m_p2;
}

/// <summary>One row of a screen's event map: the event id and the handler UIBase registers for it.</summary>
public class SysEventData
{
    public int EventID;
    public GameEventHandle Handler;
    public SysEventData(int id, GameEventHandle handler) { EventID = id; Handler = handler; }
    public SysEventData(Enum id, GameEventHandle handler) : this(Convert.ToInt32(id), handler) { }
}

namespace GameSystem
{
    public static class EventMgr
    {
        /// <summary>The framework's message line listens to this id and shows param 1.</summary>
        public const int PushMessage = 50;
        static readonly Dictionary<int, List<GameEventHandle>> s_listeners = new Dictionary<int, List<GameEventHandle>>();

        public static void AddListener(int id, GameEventHandle handler)
        {
            if (!s_listeners.TryGetValue(id, out var list)) s_listeners[id] = list = new List<GameEventHandle>();
            list.Add(handler);
        }
        public static void AddListener(Enum id, GameEventHandle handler) => AddListener(Convert.ToInt32(id), handler);

        public static void DetachListener(int id, GameEventHandle handler)
        {
            if (s_listeners.TryGetValue(id, out var list)) list.Remove(handler);
        }
        public static void DetachListener(Enum id, GameEventHandle handler) => DetachListener(Convert.ToInt32(id), handler);

        /// <summary>Calls the listeners present when the event is raised, skipping any detached meanwhile.</summary>
        public static void TriggerEvent(IEvent evt)
        {
            if (evt.EventID == PushMessage) Debug.Log("[message] " + evt.GetParam1());
            if (!s_listeners.TryGetValue(evt.EventID, out var list)) return;
            foreach (var h in list.ToArray())
                if (list.Contains(h) && h(evt)) return;
        }

        /// <summary>Drops every listener (tests and hosts call it between runs).</summary>
        public static void Clear() => s_listeners.Clear();
    }
}
