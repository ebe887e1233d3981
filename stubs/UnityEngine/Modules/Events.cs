// Stand-in for UnityEngine.Events: the UnityAction delegates and UnityEvent. Only runtime listeners exist
// (no persistent calls); they live in a non-serialized field, so Instantiate and JsonUtility do not copy them.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public abstract class UnityEventBase
    {
        [NonSerialized] private List<Delegate> m_Calls;

        private List<Delegate> calls => m_Calls ??= new List<Delegate>();

        protected void AddCall(Delegate call)
        {
            if (call != null)
                calls.Add(call);
        }

        protected void RemoveCall(Delegate call)
        {
            calls.RemoveAll(d => d.Equals(call));
        }

        // A copy, so a listener may add or remove listeners while the event is being invoked.
        protected Delegate[] GetCalls()
        {
            return calls.ToArray();
        }

        public void RemoveAllListeners()
        {
            calls.Clear();
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public UnityEvent()
        {
        }

        public void AddListener(UnityAction call) => AddCall(call);

        public void RemoveListener(UnityAction call) => RemoveCall(call);

        public void Invoke()
        {
            foreach (Delegate call in GetCalls())
                ((UnityAction)call)();
        }
    }

    [Serializable]
    public abstract class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => AddCall(call);

        public void Invoke(T0 arg0)
        {
            foreach (Delegate call in GetCalls())
                ((UnityAction<T0>)call)(arg0);
        }
    }
}
