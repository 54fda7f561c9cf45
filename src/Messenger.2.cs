/*
 * Single-argument event messenger: Callback<T> listeners are added, removed and invoked by event
 * name. They live in the dictionary shared through MessengerInternal. Hooks there run before each
 * add, around each remove and before each broadcast.
 */
using System;
using System.Collections.Generic;

public static class Messenger<T>
{
    private static Dictionary<string, Delegate> eventTable = MessengerInternal.eventTable;

    // Single parameter
    public static  void AddListener(string eventType, Callback<T> handler)
    {
        MessengerInternal.OnListenerAdding(eventType, handler);
        // The indexer read throws if the name has no entry yet; the cast throws if the stored
        // delegate takes other arguments.
        eventTable[eventType] = (Callback<T>)eventTable[eventType] + handler;
    }

    public static  void RemoveListener(string eventType, Callback<T> handler)
    {
        MessengerInternal.OnListenerRemoving(eventType, handler);
        eventTable[eventType] = (Callback<T>)eventTable[eventType] - handler;
        MessengerInternal.OnListenerRemoved(eventType);
    }

    // Single parameter
    public static  void Broadcast(string eventType, T arg1)
    {
        Broadcast(eventType, arg1, MessengerInternal.DEFAULT_MODE);
    }

    public static  void Broadcast(string eventType, T arg1, MessengerMode mode)
    {
        MessengerInternal.OnBroadcasting(eventType, mode);
        Delegate d;
        if (eventTable.TryGetValue(eventType, out d))
        {
            Callback<T> callback = d as Callback<T>;

            // A null entry and a delegate of another signature both end in the thrown exception;
            // an unknown name does nothing.
            if (callback != null)
            {
                callback(arg1);
            }
            else
            {
                throw MessengerInternal.CreateBroadcastSignatureException(eventType);
            }
        }
    }
    
}
