/*
 * A type-keyed publish and subscribe hub shared through instance. AddListener wraps each typed
 * listener in a casting delegate, records the wrapper in lookup under the original, and chains it
 * onto one multicast delegate per event type. RemoveListener uses lookup to subtract that exact
 * wrapper. Raise invokes the chain stored for the event's runtime type.
 */
using System;
using System.Collections.Generic;
using Floaties.Events;

public class EventManager
{
    public static readonly EventManager instance = new EventManager();

    public delegate void EventDelegate<T>(T e) where T : GameEvent;
    delegate void EventDelegate(GameEvent e);

    readonly Dictionary<Type, EventDelegate> delegates = new Dictionary<Type, EventDelegate>();
    readonly Dictionary<Delegate, EventDelegate> lookup = new Dictionary<Delegate, EventDelegate>();

    public void AddListener<T>(EventDelegate<T> del) where T : GameEvent
    {
        // Adding the same delegate again is ignored, so it runs once per Raise.
        if (lookup.ContainsKey(del))
            return;
        EventDelegate internalDelegate = e => del((T)e);
        lookup[del] = internalDelegate;
        EventDelegate current;
        delegates.TryGetValue(typeof(T), out current);
        delegates[typeof(T)] = current + internalDelegate;
    }

    public void RemoveListener<T>(EventDelegate<T> del) where T : GameEvent
    {
        EventDelegate internalDelegate;
        if (!lookup.TryGetValue(del, out internalDelegate))
            return;
        lookup.Remove(del);
        EventDelegate rest = delegates[typeof(T)] - internalDelegate;
        if (rest == null)
            delegates.Remove(typeof(T));
        else
            delegates[typeof(T)] = rest;
    }

    // Delegates are immutable: listeners removed during Raise do not disturb it.
    public void Raise(GameEvent e)
    {
        EventDelegate del;
        if (delegates.TryGetValue(e.GetType(), out del))
            del(e);
    }
}
