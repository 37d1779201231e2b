/*
 * Routes each event by its type string to the handlers added for that type, calling them in the
 * order they were added.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// Listeners by event type; a listener may remove itself while it is called.
/// </summary>
public static class GameEventDispatcher
{
    private static Dictionary<string, List<Action<object, GameEvent>>> m_Listeners = new Dictionary<string, List<Action<object, GameEvent>>>();

    public static void addListener(string type, Action<object, GameEvent> handler)
    {
        if (!m_Listeners.ContainsKey(type))
        {
            // A type's list is made on its first add and kept even after its last handler is
            // removed.
            m_Listeners[type] = new List<Action<object, GameEvent>>();
        }
        // A handler added twice is called twice per dispatch, and each Remove drops one copy.
        m_Listeners[type].Add(handler);
    }

    public static void removeListener(string type, Action<object, GameEvent> handler)
    {
        if (m_Listeners.ContainsKey(type))
        {
            m_Listeners[type].Remove(handler);
        }
    }

    public static void dispatcherEvent(object sender, GameEvent evt)
    {
        if (m_Listeners.ContainsKey(evt.type))
        {
            // Looping over a copy lets a handler add or remove listeners during dispatch; a
            // handler removed mid-loop still runs this time, and one added mid-loop waits for the
            // next dispatch.
            foreach (Action<object, GameEvent> handler in m_Listeners[evt.type].ToArray())
            {
                handler(sender, evt);
            }
        }
    }
}
