// Stands in for Unity's engine part: the scene's live objects, message dispatch by name, activation and destruction.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    /// <summary>Message methods of a component type: parameterless, most derived declaration first, private ones too.</summary>
    sealed class MessageSet
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<Type, MessageSet> cache = new Dictionary<Type, MessageSet>();
        static readonly Dictionary<(Type, string), MethodInfo> found = new Dictionary<(Type, string), MethodInfo>();
        public MethodInfo Awake, OnEnable, Start, Update, LateUpdate, OnGUI, OnDisable, OnDestroy, OnApplicationQuit;

        public static MessageSet For(Type t)
        {
            lock (cache)
                if (!cache.TryGetValue(t, out var s))
                    cache[t] = s = new MessageSet
                    {
                        Awake = Find(t, "Awake"), OnEnable = Find(t, "OnEnable"), Start = Find(t, "Start"), Update = Find(t, "Update"),
                        LateUpdate = Find(t, "LateUpdate"), OnGUI = Find(t, "OnGUI"), OnDisable = Find(t, "OnDisable"),
                        OnDestroy = Find(t, "OnDestroy"), OnApplicationQuit = Find(t, "OnApplicationQuit"),
                    };
                else return s;
            return cache[t];
        }

        /// <summary>Parameterless method by name on the type or its bases.</summary>
        public static MethodInfo Find(Type t, string name)
        {
            lock (found)
            {
                if (found.TryGetValue((t, name), out var m)) return m;
                for (var b = t; b != null && m == null; b = b.BaseType) m = b.GetMethod(name, Flags, null, Type.EmptyTypes, null);
                if (m != null && (m.IsAbstract || m.ContainsGenericParameters)) m = null;
                return found[(t, name)] = m;
            }
        }

        /// <summary>Method by name taking no parameter or one (SendMessage, Invoke by name, persistent calls).</summary>
        public static MethodInfo FindAny(Type t, string name, bool oneParamFirst)
        {
            for (var b = t; b != null; b = b.BaseType)
            {
                MethodInfo zero = null, one = null;
                foreach (var m in b.GetMethods(Flags))
                    if (m.Name == name && !m.IsAbstract && !m.ContainsGenericParameters)
                    {
                        var n = m.GetParameters().Length;
                        if (n == 0) zero ??= m; else if (n == 1) one ??= m;
                    }
                if (zero != null || one != null) return oneParamFirst ? one ?? zero : zero ?? one;
            }
            return null;
        }
    }

    static class Messages
    {
        internal static void Call(Component c, MethodInfo m)
        {
            if (m == null) return;
            try
            {
                var r = m.Invoke(c, null);
                // Any message that returns IEnumerator is started as a coroutine here; Unity
                // allows this for Start but reports an error for per-frame messages such as Update
                // and LateUpdate.
                if (r is IEnumerator routine && c is MonoBehaviour mb) mb.StartCoroutine(routine);
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); }
        }

        internal static object Invoke(object target, MethodInfo m, object arg)
        {
            try
            {
                var ps = m.GetParameters();
                return m.Invoke(target, ps.Length == 0 ? null : new[] { arg ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) });
            }
            catch (TargetInvocationException e) { Debug.LogException(e.InnerException); return null; }
        }

        /// <summary>Calls the method on every component of an active object; returns whether any had it.</summary>
        internal static bool Send(GameObject go, string name, object value, bool oneParamFirst, bool requireReceiver)
        {
            bool any = false;
            if (go.activeInHierarchy)
                foreach (var c in go.m_Components.ToArray())
                {
                    if (c.m_Destroyed) continue;
                    var m = MessageSet.FindAny(c.GetType(), name, value != null);
                    if (m == null) continue;
                    any = true;
                    Invoke(c, m, value);
                }
            if (!any && requireReceiver) Debug.LogError("SendMessage " + name + " has no receiver!");
            return any;
        }
    }

    /// <summary>The scene: live objects and components in creation order, activation, deferred destruction.</summary>
    static class Lifecycle
    {
        internal static readonly List<GameObject> liveObjects = new List<GameObject>();
        internal static readonly List<Component> liveComponents = new List<Component>();
        internal static readonly List<Object> pendingDestroy = new List<Object>();

        /// <summary>Sends Awake/OnEnable or OnDisable after go's activeInHierarchy may have changed from was.</summary>
        internal static void HierarchyChanged(GameObject go, bool was)
        {
            if (!go.IsLive || was == go.activeInHierarchy) return;
            if (was) Deactivate(go); else Activate(go);
        }
        /// <summary>Puts a built tree (clone, view) into the scene and wakes it if active.</summary>
        internal static void MakeLive(GameObject root)
        {
            void Reg(GameObject g)
            {
                g.m_IsAsset = false; liveObjects.Add(g); liveComponents.AddRange(g.m_Components);
                foreach (var ch in g.transform.m_Children) Reg(ch.gameObject);
            }
            Reg(root);
            if (root.activeInHierarchy) Activate(root);
        }
        internal static void Activate(GameObject go)
        {
            if (!go.m_Active || !go.IsLive) return;
            foreach (var c in go.m_Components.ToArray())
                if (!c.m_Destroyed && go.activeInHierarchy) c.Wake();
            foreach (var ch in go.transform.m_Children.ToArray()) if (go.activeInHierarchy) Activate(ch.gameObject);
        }
        static void Deactivate(GameObject go, bool root = true)
        {
            if (!root && !go.m_Active || !go.IsLive) return;
            foreach (var c in go.m_Components.ToArray()) if (!c.m_Destroyed) c.Sleep();
            foreach (var ch in go.transform.m_Children.ToArray()) Deactivate(ch.gameObject, false);
        }

        /// <summary>Frame step 7: carries out Destroy calls (also those made during OnDestroy).</summary>
        internal static void FlushDestroy()
        {
            while (pendingDestroy.Count > 0)
            {
                var list = pendingDestroy.ToArray();
                pendingDestroy.Clear();
                foreach (var o in list) DestroyNow(o);
            }
        }

        internal static void DestroyNow(Object o)
        {
            if (o.m_Destroyed) return;
            if (o is GameObject go)
            {
                if (go.IsLive && go.activeInHierarchy) foreach (var c in go.m_Components.ToArray()) if (!c.m_Destroyed && c.m_EnableSent) { c.m_EnableSent = false; Messages.Call(c, c.Msgs.OnDisable); }
                foreach (var ch in go.transform.m_Children.ToArray()) DestroyNow(ch.gameObject);
                foreach (var c in go.m_Components.ToArray()) DestroyNow(c);
                go.m_Destroyed = true;
                go.transform.m_Parent?.m_Children.Remove(go.transform);
                liveObjects.Remove(go);
            }
            else if (o is Component c)
            {
                if (c.m_GameObject.IsLive)
                {
                    if (c.m_EnableSent) { c.m_EnableSent = false; Messages.Call(c, c.Msgs.OnDisable); }
                    if (c.m_Awoken) Messages.Call(c, c.Msgs.OnDestroy);
                }
                if (c is MonoBehaviour mb) Scheduler.Forget(mb);
                c.m_Destroyed = true;
                if (!(c is Transform)) c.m_GameObject.m_Components.Remove(c);
                liveComponents.Remove(c);
            }
            else o.m_Destroyed = true;
        }

        /// <summary>Destroys every scene root (all, or those not kept by DontDestroyOnLoad) at once.</summary>
        internal static void DestroyRoots(bool all)
        {
            foreach (var go in liveObjects.ToArray())
                if (!go.m_Destroyed && go.transform.parent == null && (all || !go.m_DontDestroy)) DestroyNow(go);
            FlushDestroy();
        }
    }
}
