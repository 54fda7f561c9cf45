/*
 * Three-argument event messenger. It stores Callback<T,U,V> listeners by event name in the same
 * dictionary as the other messengers, so one name should keep one signature across all of them.
 */
using System;
using System.Collections.Generic;

    public static class Messenger<T,U,V>
    {
        private static Dictionary<string, Delegate> eventTable = MessengerInternal.eventTable;

        // Three parameters
        public static  void AddListener(string eventType, Callback<T,U,V> handler)
        {
            MessengerInternal.OnListenerAdding(eventType, handler);
            // Combining with a null entry yields just the handler; a stored delegate of another
            // signature makes the cast throw.
            eventTable[eventType] = (Callback<T,U,V>)eventTable[eventType] + handler;
        }

        public static  void RemoveListener(string eventType, Callback<T,U,V> handler)
        {
            MessengerInternal.OnListenerRemoving(eventType, handler);
            eventTable[eventType] = (Callback<T,U,V>)eventTable[eventType] - handler;
            MessengerInternal.OnListenerRemoved(eventType);
        }

        // Three parameters
        public static  void Broadcast(string eventType, T arg1,U arg2,V arg3)
        {
            Broadcast(eventType, arg1,arg2,arg3,MessengerInternal.DEFAULT_MODE);
        }

        public static  void Broadcast(string eventType, T arg1,U arg2,V arg3, MessengerMode mode)
        {
            MessengerInternal.OnBroadcasting(eventType, mode);
            Delegate d;
            // The mode only reaches OnBroadcasting; if the name has no entry, nothing is invoked.
            if (eventTable.TryGetValue(eventType, out d))
            {
                Callback<T,U,V> callback = d as Callback<T,U,V>;

                // An entry that is null or of another signature fails the as-cast and leads to the
                // thrown exception.
                if (callback != null)
                {
                    callback(arg1,arg2,arg3);
                }
                else
                {
                    throw MessengerInternal.CreateBroadcastSignatureException(eventType);
                }
            }
        }

    }
