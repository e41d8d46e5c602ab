// Stands in for Unity's engine part: UnityEngine.Events (UnityEvent with runtime listeners and serialized persistent calls).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;

namespace UnityEngine.Events
{
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>A call set by a view: target object (a GameObject: method looked up on it, then its components), method, optional fixed argument.</summary>
    [Serializable]
    public sealed class PersistentCall
    {
        public Object target;
        public string methodName = "";
        public bool hasArgument;
        public string stringArgument = "";
        public Object objectArgument;

        internal void Invoke(object dynamicArg, bool hasDynamic)
        {
            if (!target) return;
            var candidates = new List<object>();
            // Unity resolves a persistent call's method on the chosen target object alone; this
            // stub also tries each component of a GameObject target and calls the first one that
            // has the method.
            if (target is GameObject go) { candidates.Add(go); candidates.AddRange(go.m_Components); } else candidates.Add(target);
            foreach (var o in candidates)
            {
                var m = MessageSet.FindAny(o.GetType(), methodName, hasArgument || hasDynamic);
                if (m == null) continue;
                var ps = m.GetParameters();
                object arg = null;
                if (ps.Length == 1) arg = hasArgument ? Convert(ps[0].ParameterType) : hasDynamic ? dynamicArg : null;
                Messages.Invoke(o, m, arg);
                return;
            }
            Debug.LogError("Persistent call: no method " + methodName + " on " + target.name);
        }

        object Convert(Type t)
        {
            if (objectArgument)
                return t.IsInstanceOfType(objectArgument) ? objectArgument
                    : objectArgument is GameObject g && typeof(Component).IsAssignableFrom(t) ? g.GetComponent(t)
                    : objectArgument is Component c && t == typeof(GameObject) ? c.gameObject : null;
            if (t == typeof(string) || t == typeof(object)) return stringArgument;
            if (t.IsEnum) return Enum.Parse(t, stringArgument);
            return System.Convert.ChangeType(stringArgument, t, CultureInfo.InvariantCulture);
        }
    }

    [Serializable]
    public abstract class UnityEventBase
    {
        [SerializeField] internal List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();
        List<Delegate> m_Listeners;
        internal List<Delegate> Listeners => m_Listeners ??= new List<Delegate>();

        internal void Add(Delegate d) => Listeners.Add(d);

        /// <summary>Persistent calls first, then runtime listeners (over a copy).</summary>
        internal void InvokeAll(Action<Delegate> call, object dynamicArg, bool hasDynamic)
        {
            if (m_PersistentCalls != null) foreach (var p in m_PersistentCalls.ToArray()) p.Invoke(dynamicArg, hasDynamic);
            foreach (var d in Listeners.ToArray())
                try { call(d); } catch (Exception e) { Debug.LogException(e); }
        }
    }

    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => Add(call);
        public void Invoke() => InvokeAll(d => ((UnityAction)d)(), null, false);
    }

    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => Add(call);
        public void Invoke(T0 arg0) => InvokeAll(d => ((UnityAction<T0>)d)(arg0), arg0, true);
    }
}
