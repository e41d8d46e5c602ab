// Stands in for Unity's engine part: Component, Behaviour and MonoBehaviour.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject m_GameObject;
        internal bool m_Awoken, m_Started, m_EnableSent;
        MessageSet m_Messages;
        internal MessageSet Msgs => m_Messages ??= MessageSet.For(GetType());

        public GameObject gameObject => m_GameObject;
        public Transform transform => m_GameObject?.transform;
        internal override string GetName() => m_GameObject != null ? m_GameObject.name : base.GetName();
        internal override void SetName(string v) { if (m_GameObject != null) m_GameObject.name = v; else base.SetName(v); }

        internal virtual bool IsEnabledFlag => true;
        internal bool ActiveAndEnabled => m_GameObject.IsLive && !m_Destroyed && IsEnabledFlag && m_GameObject.activeInHierarchy;

        /// <summary>Awake once, then OnEnable when enabled and active (object became active or component added).</summary>
        internal void Wake()
        {
            if (!m_Awoken) { m_Awoken = true; Messages.Call(this, Msgs.Awake); }
            if (!m_EnableSent && ActiveAndEnabled) { m_EnableSent = true; Messages.Call(this, Msgs.OnEnable); }
        }
        internal void Sleep()
        {
            if (m_EnableSent) { m_EnableSent = false; Messages.Call(this, Msgs.OnDisable); }
            if (this is MonoBehaviour mb) Scheduler.StopAll(mb);
        }

        public T GetComponent<T>() => m_GameObject.GetComponent<T>();
        public Component GetComponent(Type type) => m_GameObject.GetComponent(type);
        public T[] GetComponents<T>() => m_GameObject.GetComponents<T>();
        public T GetComponentInChildren<T>() => m_GameObject.GetComponentInChildren<T>();
        public T GetComponentInChildren<T>(bool includeInactive) => m_GameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>() => m_GameObject.GetComponentsInChildren<T>();
        public T[] GetComponentsInChildren<T>(bool includeInactive) => m_GameObject.GetComponentsInChildren<T>(includeInactive);

        public void SendMessage(string methodName) => m_GameObject.SendMessage(methodName);
        public void SendMessage(string methodName, object value) => m_GameObject.SendMessage(methodName, value);
        public void SendMessageUpwards(string methodName) => m_GameObject.SendMessageUpwards(methodName);
        public void SendMessageUpwards(string methodName, object value) => m_GameObject.SendMessageUpwards(methodName, value);
    }

    public class Behaviour : Component
    {
        [SerializeField] bool m_Enabled = true;
        internal override bool IsEnabledFlag => m_Enabled;

        public bool enabled
        {
            get => m_Enabled;
            set
            {
                if (m_Enabled == value) return;
                m_Enabled = value;
                if (m_GameObject == null || !m_GameObject.IsLive || !m_Awoken) return;
                if (value) Wake();
                else if (m_EnableSent) { m_EnableSent = false; Messages.Call(this, Msgs.OnDisable); }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        public static void print(object message) => Debug.Log(message);

        public Coroutine StartCoroutine(IEnumerator routine) => Scheduler.Start(this, routine);
        public void StopCoroutine(IEnumerator routine) => Scheduler.Stop(this, routine);
        public void StopCoroutine(Coroutine routine) => Scheduler.Stop(routine);
        public void StopAllCoroutines() => Scheduler.StopAll(this);

        public void Invoke(string methodName, float time) => Scheduler.AddInvoke(this, methodName, time, -1);
        public void InvokeRepeating(string methodName, float time, float repeatRate) => Scheduler.AddInvoke(this, methodName, time, repeatRate);
    }
}
