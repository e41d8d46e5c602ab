// Stands in for Unity's engine part: the prefab loader, reading the plain view format (src/Resources/**/*.prefab).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    /// <summary>Builds a prefab asset (not live) from a view: objects by indent, components by simple type name, field values, auto-binding.</summary>
    static class ViewReader
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
        static string file; static int line; static GameObject root;

        static Exception Fail(string msg) => new FormatException(file + ":" + line + ": " + msg);

        internal static GameObject Read(string path, string resourcePath)
        {
            string oldFile = file; int oldLine = line; var oldRoot = root;  // views may load other views
            file = path; root = null;
            try
            {
                var chain = new List<GameObject>();
                var sets = new List<(Component c, string field, string value, int line)>();
                var comps = new List<Component>();
                var lines = File.ReadAllLines(path);
                for (line = 1; line <= lines.Length; line++)
                {
                    var raw = lines[line - 1].TrimEnd();
                    var s = raw.TrimStart();
                    if (s.Length == 0 || s[0] == '#') continue;
                    int depth = (raw.Length - s.Length) / 2;
                    bool inactive = s[0] == '!';
                    if (inactive) s = s.Substring(1).TrimStart();
                    string name, rest;
                    if (s[0] == '"') { int q = ClosingQuote(s, 0); name = Unquote(s.Substring(0, q + 1)); rest = s.Substring(q + 1).TrimStart().TrimStart(':'); }
                    else { int c = s.IndexOf(':'); name = (c < 0 ? s : s.Substring(0, c)).Trim(); rest = c < 0 ? "" : s.Substring(c + 1); }
                    var go = new GameObject(name, true, true) { m_Active = !inactive };
                    if (depth == 0) { if (root != null) throw Fail("a second root object"); root = go; }
                    else
                    {
                        if (depth > chain.Count) throw Fail("indent too deep");
                        var p = chain[depth - 1].transform;
                        go.transform.m_Parent = p; p.m_Children.Add(go.transform);
                    }
                    chain.RemoveRange(depth, chain.Count - depth); chain.Add(go);
                    foreach (var spec in Split(rest, ','))
                    {
                        int open = spec.IndexOf('(');
                        var typeName = (open < 0 ? spec : spec.Substring(0, open)).Trim();
                        var t = ResolveType(typeName) ?? throw Fail("unknown component " + typeName);
                        var comp = typeof(Transform).IsAssignableFrom(t) ? go.transform  // reuse one added by RequireComponent
                            : go.GetComponent(t) is Component ex && ex.GetType() == t && !comps.Contains(ex) ? ex : go.AddComponent(t);
                        comps.Add(comp);
                        if (open < 0) continue;
                        if (!spec.EndsWith(")")) throw Fail("missing ) after " + typeName);
                        foreach (var a in Split(spec.Substring(open + 1, spec.Length - open - 2), ';'))
                        {
                            int eq = a.IndexOf('=');
                            if (eq < 0) throw Fail("expected field=value: " + a);
                            sets.Add((comp, a.Substring(0, eq).Trim(), a.Substring(eq + 1).Trim(), line));
                        }
                    }
                }
                if (root == null) { line = 0; throw Fail("empty view"); }
                var done = new HashSet<(Component, string)>();
                foreach (var (c, field, value, l) in sets) { line = l; Assign(c, field, value); done.Add((c, field)); }
                foreach (var c in comps) AutoBind(c, done);
                return root;
            }
            finally { file = oldFile; line = oldLine; root = oldRoot; }
        }

        // ---- text helpers
        static int ClosingQuote(string s, int open)
        {
            for (int i = open + 1; i < s.Length; i++) { if (s[i] == '\\') i++; else if (s[i] == '"') return i; }
            throw Fail("unclosed quote");
        }
        static string Unquote(string s) => s.Length >= 2 && s[0] == '"' && s[s.Length - 1] == '"'
            ? s.Substring(1, s.Length - 2).Replace("\\n", "\n").Replace("\\\"", "\"").Replace("\\\\", "\\") : s;

        /// <summary>Splits at sep outside quotes, () and [].</summary>
        static List<string> Split(string s, char sep)
        {
            var r = new List<string>(); int depth = 0, start = 0;
            for (int i = 0; i < s.Length; i++)
            {
                char ch = s[i];
                if (ch == '"') i = ClosingQuote(s, i);
                else if (ch == '(' || ch == '[') depth++;
                else if (ch == ')' || ch == ']') depth--;
                else if (ch == sep && depth == 0) { r.Add(s.Substring(start, i - start).Trim()); start = i + 1; }
            }
            r.Add(s.Substring(start).Trim());
            r.RemoveAll(x => x.Length == 0);
            return r;
        }

        // ---- types
        /// <summary>A Component type by simple (or full) name: namespace-less game types first, then UnityEngine.*, then others.</summary>
        static Type ResolveType(string n)
        {
            lock (types)
            {
                if (types.TryGetValue(n, out var t)) return t;
                t = Search(n);
                if (t == null)
                {
                    foreach (var a in AppDomain.CurrentDomain.GetAssemblies().ToArray())
                        foreach (var r in a.GetReferencedAssemblies())
                            try { Assembly.Load(r); } catch { }
                    t = Search(n);
                }
                return types[n] = t;
            }
        }
        static Type Search(string n)
        {
            var all = new List<Type>();
            foreach (var a in AppDomain.CurrentDomain.GetAssemblies())
            {
                if (a.IsDynamic) continue;
                Type[] ts;
                try { ts = a.GetTypes(); } catch (ReflectionTypeLoadException e) { ts = e.Types.Where(x => x != null).ToArray(); }
                all.AddRange(ts.Where(x => (x.Name == n || x.FullName == n) && typeof(Component).IsAssignableFrom(x) && !x.IsAbstract && !x.IsGenericTypeDefinition));
            }
            return all.OrderBy(x => x.Namespace == null ? 0 : x.Namespace.StartsWith("UnityEngine") ? 1 : 2).FirstOrDefault();
        }

        // ---- values
        static void Assign(Component c, string name, string value)
        {
            for (var b = c.GetType(); b != null; b = b.BaseType)
            {
                var f = b.GetField(name, Flags);
                if (f != null && !f.IsStatic) { f.SetValue(c, Convert(value, f.FieldType, f.GetValue(c))); return; }
                var p = b.GetProperty(name, Flags);
                // Unity's loader writes serialized fields only and never runs property setters,
                // but here a writable property with the name is set, so its setter's code runs
                // during the read.
                if (p != null && p.CanWrite) { p.SetValue(c, Convert(value, p.PropertyType, p.CanRead ? p.GetValue(c) : null)); return; }
            }
            throw Fail(c.GetType().Name + " has no field or property " + name);
        }

        static GameObject At(string path)
        {
            var t = path.Length == 0 ? root.transform : root.transform.Find(path);
            return t != null ? t.gameObject : throw Fail("no object at @" + path);
        }

        static object Convert(string text, Type t, object current)
        {
            var elem = Serialization.ElementType(t);
            if (elem != null)
            {
                var items = text.StartsWith("[") && text.EndsWith("]") ? Split(text.Substring(1, text.Length - 2), ',') : new List<string> { text };
                var vals = items.Select(i => Convert(i, elem, null)).ToList();
                if (t.IsArray) { var a = Array.CreateInstance(elem, vals.Count); for (int i = 0; i < vals.Count; i++) a.SetValue(vals[i], i); return a; }
                var l = (IList)Activator.CreateInstance(t); foreach (var v in vals) l.Add(v); return l;
            }
            if (typeof(UnityEventBase).IsAssignableFrom(t)) return Event(text, t, current as UnityEventBase);
            if (t == typeof(string)) return Unquote(text);
            if (t == typeof(bool)) return bool.Parse(text);
            if (t.IsEnum) return Enum.Parse(t, text, true);
            if (t.IsPrimitive) return System.Convert.ChangeType(text.TrimEnd('f', 'F'), t, CultureInfo.InvariantCulture);
            if (typeof(Object).IsAssignableFrom(t))
            {
                if (text == "null") return null;
                if (text.StartsWith("~")) return Resources.Placeholder(t, text.Substring(1)) ?? throw Fail("no placeholder of " + t.Name);
                if (text.StartsWith("@"))
                {
                    var go = At(text.Substring(1));
                    if (t.IsInstanceOfType(go)) return go;
                    return go.GetComponent(t) ?? throw Fail("@" + text.Substring(1) + " has no " + t.Name);
                }
                return Resources.Load(Unquote(text), t) ?? throw Fail("no resource " + text + " of " + t.Name);
            }
            if (t.IsClass && text.StartsWith("(") && text.EndsWith(")"))
            {
                // a [Serializable] class: (field=value; field=value)
                var o = current ?? Activator.CreateInstance(t, true);
                foreach (var kv in Split(text.Substring(1, text.Length - 2), ';'))
                {
                    var f = t.GetField(kv.Substring(0, kv.IndexOf('=')).Trim(), Flags) ?? throw Fail(t.Name + " has no field in " + kv);
                    f.SetValue(o, Convert(kv.Substring(kv.IndexOf('=') + 1).Trim(), f.FieldType, f.GetValue(o)));
                }
                return o;
            }
            var parse = t.GetMethod("Parse", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic, null, new[] { typeof(string) }, null);
            if (parse != null) return parse.Invoke(null, new object[] { text });
            if (t.IsValueType)
            {
                var nums = text.Trim('(', ')').Split(',').Select(x => float.Parse(x.Trim().TrimEnd('f'), CultureInfo.InvariantCulture)).ToArray();
                var fs = t.GetFields(BindingFlags.Instance | BindingFlags.Public).Where(f => f.FieldType == typeof(float)).ToArray();
                object v = Activator.CreateInstance(t);
                for (int i = 0; i < nums.Length && i < fs.Length; i++) fs[i].SetValue(v, nums[i]);
                return v;
            }
            throw Fail("cannot read a " + t.Name + " from " + text);
        }

        /// <summary>`@path:Method` or `@path:Method(arg)`, several in [ ... ].</summary>
        static object Event(string text, Type t, UnityEventBase ev)
        {
            ev ??= (UnityEventBase)Activator.CreateInstance(t, true);
            var items = text.StartsWith("[") && text.EndsWith("]") ? Split(text.Substring(1, text.Length - 2), ',') : new List<string> { text };
            foreach (var item in items)
            {
                int colon = item.IndexOf(':');
                if (!item.StartsWith("@") || colon < 0) throw Fail("expected @path:Method, got " + item);
                var call = new PersistentCall { target = At(item.Substring(1, colon - 1)) };
                var m = item.Substring(colon + 1);
                int open = m.IndexOf('(');
                if (open >= 0)
                {
                    var arg = m.Substring(open + 1).TrimEnd(')').Trim();
                    call.hasArgument = true;
                    if (arg.StartsWith("@")) call.objectArgument = At(arg.Substring(1)); else call.stringArgument = Unquote(arg);
                    m = m.Substring(0, open);
                }
                call.methodName = m.Trim();
                ev.m_PersistentCalls.Add(call);
            }
            return ev;
        }

        /// <summary>Unset serialized GameObject/Component fields take the first descendant of that name.</summary>
        static void AutoBind(Component c, HashSet<(Component, string)> done)
        {
            foreach (var f in Serialization.Fields(c.GetType()))
            {
                var t = f.FieldType;
                if (!(t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t)) || done.Contains((c, f.Name)) || f.GetValue(c) is Object o && o) continue;
                // Unity's loader never fills an unset reference field from a child of the same
                // name; there such a field stays null unless the asset sets it.
                var v = FindBelow(c.transform, f.Name, t);
                if (v != null) f.SetValue(c, v);
            }
        }
        static Object FindBelow(Transform tr, string name, Type t)
        {
            foreach (var ch in tr.m_Children)
            {
                if (ch.name == name) { Object v = t == typeof(GameObject) ? ch.gameObject : ch.gameObject.GetComponent(t); if (v != null) return v; }
                var deeper = FindBelow(ch, name, t);
                if (deeper != null) return deeper;
            }
            return null;
        }
    }
}
