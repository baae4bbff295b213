// Stand-in for UnityEngine.Events (UnityEvent, UnityAction) and for the editor's
// UnityEditor.Events.UnityEventTools, through which a scene's wiring adds persistent calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    public abstract class UnityEventBase
    {
        internal sealed class PersistentCall
        {
            public object target;
            public MethodInfo method;
            public object[] args;
        }

        internal List<PersistentCall> persistent = new List<PersistentCall>();

        public int GetPersistentEventCount() => persistent.Count;

        /// <summary>
        /// Any delegate target is stored here, including static methods and objects that are not a
        /// UnityEngine.Object; the editor's UnityEventTools throws when a persistent listener's
        /// target is not a UnityEngine.Object.
        /// </summary>
        internal void AddPersistent(Delegate call, object[] args) =>
            persistent.Add(new PersistentCall { target = call.Target, method = call.Method, args = args });

        internal UnityEventBase CopyPersistent(Dictionary<Object, Object> map)
        {
            var copy = (UnityEventBase)Activator.CreateInstance(GetType(), true);
            copy.persistent = persistent.Select(p => new PersistentCall
            {
                target = p.target is Object o && map.TryGetValue(o, out Object mapped) ? mapped : p.target,
                method = p.method,
                args = p.args
            }).ToList();
            return copy;
        }

        protected void InvokePersistent()
        {
            foreach (PersistentCall call in persistent.ToList())
            {
                if (call.target is Object o && o == null) continue;
                try { call.method.Invoke(call.target, call.args); }
                catch (TargetInvocationException e) { ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
            }
        }
    }

    public class UnityEvent : UnityEventBase
    {
        readonly List<UnityAction> listeners = new List<UnityAction>();

        public void AddListener(UnityAction call) => listeners.Add(call);

        public void Invoke()
        {
            InvokePersistent();
            foreach (UnityAction call in listeners.ToList()) call();
        }
    }
}

namespace UnityEditor.Events
{
    using UnityEngine.Events;

    /// <summary>Stand-in for the editor's UnityEventTools: what a scene's wiring stores as persistent calls.</summary>
    public static class UnityEventTools
    {
        public static void AddPersistentListener(UnityEvent unityEvent, UnityAction call) => unityEvent.AddPersistent(call, new object[0]);
        public static void AddStringPersistentListener(UnityEventBase unityEvent, UnityAction<string> call, string argument) => unityEvent.AddPersistent(call, new object[] { argument });
    }
}
