// Stand-in for the EVVANOR SDK's event center: a plain in-process list of listeners per event name.
using System;
using System.Collections.Generic;

namespace EVVANOR
{
    public class EventCenterName
    {
        public const string RewardClose = "RewardClose";
        public const string PlayVideoName = "PlayVideoName";
    }

    public class EventCenter
    {
        static readonly Dictionary<string, List<KeyValuePair<object, Action<object>>>> listeners =
            new Dictionary<string, List<KeyValuePair<object, Action<object>>>>();

        // Replaces the owner's listeners for the name.
        public static void SetEvent(object owner, string name, Action<object> action)
        {
            if (listeners.TryGetValue(name, out var list))
                list.RemoveAll(l => l.Key == owner);
            AddEvent(owner, name, action);
        }

        public static void AddEvent(object owner, string name, Action<object> action)
        {
            if (!listeners.TryGetValue(name, out var list))
                listeners[name] = list = new List<KeyValuePair<object, Action<object>>>();
            list.Add(new KeyValuePair<object, Action<object>>(owner, action));
        }

        public static void SendEvent(string name, object arg)
        {
            if (!listeners.TryGetValue(name, out var list))
                return;
            foreach (var l in list.ToArray())
                l.Value?.Invoke(arg);
        }
    }
}
