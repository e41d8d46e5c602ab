// Stands in for Unity's engine part: the serializer as Instantiate and the view reader use it (serialized fields, deep copy with remap).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    static class Serialization
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        /// <summary>Serialized fields of a type and its bases: public or [SerializeField], not static/readonly/[NonSerialized], of a serializable type.</summary>
        internal static FieldInfo[] Fields(Type t)
        {
            lock (fieldCache)
            {
                if (fieldCache.TryGetValue(t, out var fs)) return fs;
                var l = new List<FieldInfo>();
                for (var b = t; b != null && b != typeof(Object) && b != typeof(object); b = b.BaseType)
                    foreach (var f in b.GetFields(Flags))
                        if (!f.IsInitOnly && !f.IsLiteral && !f.IsNotSerialized && (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && IsSerializable(f.FieldType))
                            l.Add(f);
                return fieldCache[t] = l.ToArray();
            }
        }

        internal static Type ElementType(Type t) =>
            t.IsArray ? t.GetElementType() : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;

        internal static bool IsSerializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            var e = ElementType(t);
            if (e != null) return (!t.IsArray || t.GetArrayRank() == 1) && ElementType(e) == null && IsSerializable(e);
            if (typeof(Events.UnityEventBase).IsAssignableFrom(t)) return !t.IsAbstract;
            if (t.IsAbstract || t.IsGenericTypeDefinition || t.IsPointer || typeof(Delegate).IsAssignableFrom(t)) return false;
            return t.IsDefined(typeof(SerializableAttribute), false) && !(t.Namespace ?? "").StartsWith("System");
        }

        static object New(Type t)
        {
            if (t.IsArray) return Array.CreateInstance(t.GetElementType(), 0);
            try { return Activator.CreateInstance(t, true); } catch (MissingMethodException) { return RuntimeHelpers.GetUninitializedObject(t); }
        }

        /// <summary>As after Unity's deserialization: no null string, list, array or serializable class in serialized fields.</summary>
        internal static void FillDefaults(object o, int depth = 0)
        {
            if (depth > 7) return;
            foreach (var f in Fields(o.GetType()))
            {
                var t = f.FieldType;
                if (t.IsValueType || typeof(Object).IsAssignableFrom(t)) continue;
                var v = f.GetValue(o);
                if (v == null) f.SetValue(o, v = t == typeof(string) ? "" : New(t));
                if (ElementType(t) == null && t != typeof(string)) FillDefaults(v, depth + 1);
            }
        }

        /// <summary>Copies serialized fields from src to dst (same type); Object references inside the copied tree are remapped.</summary>
        internal static void CopyFields(object src, object dst, Dictionary<object, object> map, int depth = 0)
        {
            foreach (var f in Fields(src.GetType())) f.SetValue(dst, Copy(f.GetValue(src), f.FieldType, map, depth));
        }

        static object Copy(object v, Type t, Dictionary<object, object> map, int depth)
        {
            if (v == null) return t == typeof(string) ? "" : t.IsValueType || typeof(Object).IsAssignableFrom(t) || depth > 7 ? null : New(t);
            if (v is Object o) return map.TryGetValue(o, out var r) ? r : o;
            if (v is string || t.IsValueType && !(v is IList)) return v;
            var e = ElementType(t);
            if (v is Array a)
            {
                var na = Array.CreateInstance(e, a.Length);
                for (int i = 0; i < a.Length; i++) na.SetValue(Copy(a.GetValue(i), e, map, depth + 1), i);
                return na;
            }
            if (e != null)
            {
                var nl = (IList)New(t);
                foreach (var x in (IList)v) nl.Add(Copy(x, e, map, depth + 1));
                return nl;
            }
            if (depth > 7) return null;
            // Keeps the value's runtime type, whereas Unity's serializer (without
            // SerializeReference) rebuilds the value as the field's declared type, so a subclass
            // instance loses its extra fields.
            var n = New(v.GetType());
            CopyFields(v, n, map, depth + 1);
            return n;
        }
    }

    /// <summary>Instantiate: copies the tree of objects and components, remaps references inside it, then wakes the clone.</summary>
    static class Cloner
    {
        internal static Object Clone(Object original, Transform parent, bool worldPositionStays)
        {
            if (ReferenceEquals(original, null) || !original) throw new ArgumentException("The Object you want to instantiate is null.");
            var srcGo = original as GameObject ?? (original as Component)?.gameObject;
            if (srcGo == null)
            {
                var copy = original.ShallowCopy();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component, Component)>();
            var root = CopyTree(srcGo, map, pairs);
            foreach (var (s, d) in pairs) Serialization.CopyFields(s, d, map);
            root.name = srcGo.name + "(Clone)";
            if (parent != null) root.transform.SetParent(parent, worldPositionStays);
            Lifecycle.MakeLive(root);
            return (Object)map[original];
        }

        static GameObject CopyTree(GameObject src, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            var go = new GameObject(src.name, true, src.transform is RectTransform) { m_Active = src.m_Active, layer = src.layer };
            map[src] = go;
            foreach (var c in src.m_Components)
            {
                if (c.m_Destroyed) continue;
                Component d;
                if (c is Transform) d = go.transform;
                else { d = (Component)Activator.CreateInstance(c.GetType(), true); go.Attach(d); }
                map[c] = d;
                pairs.Add((c, d));
            }
            foreach (var ch in src.transform.m_Children)
            {
                if (ch.m_Destroyed) continue;
                var cg = CopyTree(ch.gameObject, map, pairs);
                cg.transform.m_Parent = go.transform;
                go.transform.m_Children.Add(cg.transform);
            }
            return go;
        }
    }
}
