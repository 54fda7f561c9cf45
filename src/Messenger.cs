/*
 * Parameterless event messenger. It registers Callback listeners by event name and invokes them
 * when that name is broadcast, sharing its dictionary and hooks with the generic variants.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Messenger
{
    private static Dictionary<string, Delegate> eventTable = MessengerInternal.eventTable;

    // No parameters
    public static  void AddListener(string eventType, Callback handler)
    {
        MessengerInternal.OnListenerAdding(eventType, handler);
        eventTable[eventType] = (Callback)eventTable[eventType] + handler;
    }

    public static  void RemoveListener(string eventType, Callback handler)
    {
        MessengerInternal.OnListenerRemoving(eventType, handler);
        eventTable[eventType] = (Callback)eventTable[eventType] - handler;
        MessengerInternal.OnListenerRemoved(eventType);
    }

   
    public static  void Broadcast(string eventType)
    {
        // Uses MessengerInternal's default mode.
        Broadcast(eventType, MessengerInternal.DEFAULT_MODE);
    }

	
	public static  void Broadcast(string eventType, MessengerMode mode)
	{
		MessengerInternal.OnBroadcasting(eventType,mode);
		
		// Broadcast to appropriate handlers
		Delegate d;
		if (eventTable.TryGetValue(eventType, out d))
		{
			Callback callback = d as Callback;
			
			if (callback != null)
			{
				// Handlers run synchronously in the order they were added; an exception from one
				// stops the rest and reaches the caller.
				callback();
			}
			else
			{
				throw MessengerInternal.CreateBroadcastSignatureException(eventType);
			}
		}
	}

}
