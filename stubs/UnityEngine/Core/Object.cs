// Stands in for Unity's engine part: UnityEngine.Object (names, fake null, Destroy, Instantiate).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        string m_Name = "";
        internal bool m_Destroyed, m_DestroyPending;

        public string name { get => GetName(); set => SetName(value); }
        internal virtual string GetName() => m_Name;
        internal virtual void SetName(string v) => m_Name = v;

        static bool Alive(Object o) => !ReferenceEquals(o, null) && !o.m_Destroyed;
        public static implicit operator bool(Object exists) => Alive(exists);
        public static bool operator ==(Object x, Object y)
        {
            bool ax = Alive(x), ay = Alive(y);
            if (!ax || !ay) return ax == ay;
            return ReferenceEquals(x, y);
        }
        public static bool operator !=(Object x, Object y) => !(x == y);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && !Alive(this);
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name + " (" + GetType().FullName + ")";

        /// <summary>Deferred to the end of the frame (FrameDriver step 7).</summary>
        public static void Destroy(Object obj)
        {
            if (!Alive(obj) || obj.m_DestroyPending) return;
            if (obj is Transform) { Debug.LogError("Destroying the Transform component is not allowed."); return; }
            obj.m_DestroyPending = true;
            Lifecycle.pendingDestroy.Add(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            var go = target as GameObject ?? (target as Component)?.gameObject;
            if (go) go.transform.root.gameObject.m_DontDestroy = true;
        }

        public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Clone(original, null, false);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Cloner.Clone(original, parent, false);
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => (T)Cloner.Clone(original, parent, worldPositionStays);
        /// <summary>
        /// A member-by-member copy: lists, arrays and class instances held in fields stay shared
        /// with the source, whereas Unity's Instantiate of an asset gives the clone its own copies
        /// of serialized fields.
        /// </summary>
        internal Object ShallowCopy() => (Object)MemberwiseClone();
        public static Object Instantiate(Object original) => Cloner.Clone(original, null, false);
    }
}
