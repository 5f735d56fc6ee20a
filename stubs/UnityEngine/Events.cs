// Stand-in for UnityEngine.Events: events with listeners added in code (kept only by this object) and
// persistent calls (set by a scene, copied by Instantiate onto the clone's objects).
using System;
using System.Collections.Generic;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    [Serializable]
    public abstract class UnityEventBase
    {
        internal readonly List<Delegate> persistent = new List<Delegate>();
        internal readonly List<Delegate> runtime = new List<Delegate>();

        public void RemoveAllListeners() { runtime.Clear(); }

        internal UnityEventBase CloneFor(Func<object, object> map)
        {
            var copy = (UnityEventBase)Activator.CreateInstance(GetType());
            foreach (var d in persistent)
                copy.persistent.Add(d.Target is Object ? Delegate.CreateDelegate(d.GetType(), map(d.Target), d.Method) : d);
            return copy;
        }

        protected void Call(params object[] args)
        {
            var calls = new List<Delegate>(persistent);
            calls.AddRange(runtime);
            foreach (var d in calls)
            {
                if (d.Target is Object o && o == null) continue;
                try { d.DynamicInvoke(d.Method.GetParameters().Length == 0 ? null : args); }
                catch (System.Reflection.TargetInvocationException e) { Debug.LogException(e.InnerException); }
            }
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) { runtime.Add(call); }
        public void AddPersistentListener(UnityAction call) { persistent.Add(call); }
        /// <summary>
        /// In this stub only the first matching runtime listener is removed, unlike Unity, which
        /// removes every runtime listener with the same target and method.
        /// </summary>
        public void RemoveListener(UnityAction call) { runtime.Remove(call); }
        public void Invoke() { Call(); }
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) { runtime.Add(call); }
        public void AddPersistentListener(UnityAction<T0> call) { persistent.Add(call); }
        public void RemoveListener(UnityAction<T0> call) { runtime.Remove(call); }
        public void Invoke(T0 arg0) { Call(arg0); }
    }
}
