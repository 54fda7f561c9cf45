/*
 * Two-argument event messenger. It adds, removes and invokes Callback<T,U> listeners by event name
 * in the dictionary shared with the other messengers.
 */
using System;
using System.Collections.Generic;

    public static class Messenger<T,U>
    {
        private static Dictionary<string, Delegate> eventTable = MessengerInternal.eventTable;

        // Two parameters
        public static  void AddListener(string eventType, Callback<T,U> handler)
        {
            MessengerInternal.OnListenerAdding(eventType, handler);
            // Reading the entry throws if the name is absent, so the entry must exist before the
            // combine.
            eventTable[eventType] = (Callback<T,U>)eventTable[eventType] + handler;
        }

        public static  void RemoveListener(string eventType, Callback<T,U> handler)
        {
            MessengerInternal.OnListenerRemoving(eventType, handler);
            // Removing the last handler leaves null in the entry before OnListenerRemoved runs.
            eventTable[eventType] = (Callback<T,U>)eventTable[eventType] - handler;
            MessengerInternal.OnListenerRemoved(eventType);
        }

        // Two parameters
        public static  void Broadcast(string eventType, T arg1,U arg2)
        {
            Broadcast(eventType, arg1,arg2,MessengerInternal.DEFAULT_MODE);
        }

        public static  void Broadcast(string eventType, T arg1,U arg2, MessengerMode mode)
        {
            MessengerInternal.OnBroadcasting(eventType, mode);
            Delegate d;
            if (eventTable.TryGetValue(eventType, out d))
            {
                Callback<T,U> callback = d as Callback<T,U>;

                if (callback != null)
                {
                    // Handlers run synchronously in the order added; an exception from one stops
                    // the rest.
                    callback(arg1,arg2);
                }
                else
                {
                    throw MessengerInternal.CreateBroadcastSignatureException(eventType);
                }
            }
        }

    }
