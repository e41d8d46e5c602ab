// Stands in for Unity's engine part: GameObject (activation, components, Find).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_Active = true, m_IsAsset, m_DontDestroy;
        Transform m_Transform;

        public GameObject() : this("GameObject") { }
        public GameObject(string name) : this(name, false, false) { }
        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (var t in components) AddComponent(t);
        }
        internal GameObject(string name, bool asset, bool rect)
        {
            base.SetName(name);
            m_IsAsset = asset;
            m_Transform = rect ? new RectTransform() : new Transform();
            Attach(m_Transform);
            if (!asset) Lifecycle.liveObjects.Add(this);
        }

        public Transform transform => m_Transform;
        public GameObject gameObject => this;
        public bool activeSelf => m_Active;
        public bool activeInHierarchy => m_Active && (m_Transform.parent == null || m_Transform.parent.gameObject.activeInHierarchy);
        /// <summary>
        /// Any int is kept here, while Unity accepts only layers 0 to 31 and logs an error for
        /// other values.
        /// </summary>
        public int layer { get; set; }
        /// <summary>Live = in the scene (not a prefab asset, not destroyed): gets messages.</summary>
        internal bool IsLive => !m_IsAsset && !m_Destroyed;

        internal void Attach(Component c)
        {
            c.m_GameObject = this;
            m_Components.Add(c);
            if (!m_IsAsset) Lifecycle.liveComponents.Add(c);
        }

        public void SetActive(bool value)
        {
            if (m_Active == value) return;
            bool was = activeInHierarchy;
            m_Active = value;
            Lifecycle.HierarchyChanged(this, was);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type componentType)
        {
            foreach (RequireComponent rc in componentType.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var t in new[] { rc.m_Type0, rc.m_Type1 })
                    if (t != null && GetComponent(t) == null) AddComponent(t);
            if (typeof(Transform).IsAssignableFrom(componentType))
            {
                if (componentType.IsInstanceOfType(m_Transform)) return m_Transform;
                var nt = (Transform)Activator.CreateInstance(componentType, true);
                nt.TakeOver(m_Transform);
                int i = Lifecycle.liveComponents.IndexOf(m_Transform);
                if (i >= 0) Lifecycle.liveComponents[i] = nt;
                m_Transform.m_Destroyed = true;
                m_Components[0] = nt; nt.m_GameObject = this; m_Transform = nt;
                return nt;
            }
            var c = (Component)Activator.CreateInstance(componentType, true);
            Attach(c);
            Serialization.FillDefaults(c);
            if (IsLive && activeInHierarchy) c.Wake();
            return c;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type)
        {
            foreach (var c in m_Components) if (type.IsInstanceOfType(c) && !c.m_Destroyed) return c;
            return null;
        }
        public T[] GetComponents<T>() => GetComponents(typeof(T)).ConvertAll(c => (T)(object)c).ToArray();
        internal List<Component> GetComponents(Type type) => m_Components.FindAll(c => type.IsInstanceOfType(c) && !c.m_Destroyed);

        public T GetComponentInChildren<T>() => GetComponentInChildren<T>(false);
        public T GetComponentInChildren<T>(bool includeInactive) => (T)(object)GetComponentInChildren(typeof(T), includeInactive);
        public Component GetComponentInChildren(Type type, bool includeInactive = false)
        {
            if (!includeInactive && !activeInHierarchy) return null;
            var c = GetComponent(type);
            if (c != null) return c;
            foreach (var ch in m_Transform.m_Children)
                if ((c = ch.gameObject.GetComponentInChildren(type, includeInactive)) != null) return c;
            return null;
        }
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var all = new List<T>();
            Collect(typeof(T), includeInactive, c => all.Add((T)(object)c));
            return all.ToArray();
        }
        internal void Collect(Type type, bool includeInactive, Action<Component> add)
        {
            if (!includeInactive && !activeInHierarchy) return;
            foreach (var c in GetComponents(type)) add(c);
            foreach (var ch in m_Transform.m_Children) ch.gameObject.Collect(type, includeInactive, add);
        }

        public void SendMessage(string methodName) => SendMessage(methodName, null);
        public void SendMessage(string methodName, object value) => Messages.Send(this, methodName, value, true, true);
        public void SendMessageUpwards(string methodName) => SendMessageUpwards(methodName, null);
        public void SendMessageUpwards(string methodName, object value)
        {
            bool any = false;
            for (var t = m_Transform; t != null; t = t.parent) any |= Messages.Send(t.gameObject, methodName, value, true, false);
            if (!any) Debug.LogError("SendMessage " + methodName + " has no receiver!");
        }

        /// <summary>First active scene object with this name, or a path "a/b/c".</summary>
        public static GameObject Find(string name)
        {
            var parts = name.TrimStart('/').Split(new[] { '/' }, 2);
            foreach (var go in Lifecycle.liveObjects)
            {
                if (!go.IsLive || go.name != parts[0] || !go.activeInHierarchy) continue;
                if (name.StartsWith("/") && go.m_Transform.parent != null) continue;
                if (parts.Length == 1) return go;
                var t = go.m_Transform.Find(parts[1]);
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            return null;
        }
    }
}
