// Stand-in for UnityEngine.Events (Unity engine): UnityAction delegates and UnityEvent listener lists invoked in the order they were added.
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>Holds the runtime listeners; they are not serialized, so Instantiate gives a copy none.</summary>
    [Serializable]
    public abstract class UnityEventBase
    {
        [NonSerialized]
        readonly List<Delegate> listeners = new List<Delegate>();

        protected void AddDelegate(Delegate call)
        {
            if (call != null) listeners.Add(call);
        }

        /// <summary>A snapshot, so a listener may add or remove listeners while the event runs.</summary>
        protected Delegate[] Listeners()
        {
            return listeners.ToArray();
        }

        public override string ToString()
        {
            return base.ToString() + " " + GetType().FullName;
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public UnityEvent() { }

        public void AddListener(UnityAction call) { AddDelegate(call); }

        public void Invoke()
        {
            foreach (var d in Listeners()) ((UnityAction)d)();
        }
    }

    [Serializable]
    public abstract class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { AddDelegate(call); }

        public void Invoke(T0 arg0)
        {
            foreach (var d in Listeners()) ((UnityAction<T0>)d)(arg0);
        }
    }
}
