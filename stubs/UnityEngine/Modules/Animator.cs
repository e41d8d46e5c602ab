// Stands in for Unity's Animator: states and clips come from the view ("name:length", ">Method(arg)@time" events, "~" loops); time follows the frames.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public sealed class AnimationClip : Object
    {
        public float length { get; internal set; }
    }

    public struct AnimatorClipInfo
    {
        internal AnimatorClipInfo(AnimationClip clip) { this.clip = clip; }
        public AnimationClip clip { get; }
    }

    public struct AnimatorStateInfo
    {
        readonly string name;
        internal AnimatorStateInfo(string name, float normalizedTime, float length) { this.name = name; this.normalizedTime = normalizedTime; this.length = length; }
        public bool IsName(string name) => this.name != null && (name == this.name || name == "Base Layer." + this.name);
        public float normalizedTime { get; }
        public float length { get; }
    }

    public sealed class Animator : Behaviour
    {
        class Event { public string method, arg; public float time; }
        class State { public string name; public float length; public bool loop; public AnimationClip clip; public List<Event> events = new List<Event>(); }

        [SerializeField] string[] states = new string[0];
        string[] parsedFrom;
        List<State> parsed;
        State cur;
        float t;       // seconds in the current state
        bool fresh;    // events at the start time still to fire
        int plays;     // counts Play calls, so an event that plays another state stops the old one's events
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        public float speed { get; set; } = 1;

        List<State> States()
        {
            if (parsedFrom == states && parsed != null) return parsed;
            parsedFrom = states;
            parsed = (states ?? new string[0]).Select(Parse).ToList();
            return parsed;
        }

        // "name:length~>Method(arg)@time>Other@time"
        static State Parse(string spec)
        {
            var parts = spec.Split('>');
            var head = parts[0].Trim();
            var s = new State { length = 1 };
            if (head.EndsWith("~")) { s.loop = true; head = head.Substring(0, head.Length - 1); }
            int c = head.LastIndexOf(':');
            if (c > 0 && float.TryParse(head.Substring(c + 1), NumberStyles.Float, CultureInfo.InvariantCulture, out var len)) { s.length = len; head = head.Substring(0, c); }
            s.name = head.Trim();
            s.clip = new AnimationClip { name = s.name, length = s.length };
            foreach (var p in parts.Skip(1))
            {
                var e = new Event();
                int at = p.LastIndexOf('@');
                var m = (at < 0 ? p : p.Substring(0, at)).Trim();
                if (at >= 0) float.TryParse(p.Substring(at + 1), NumberStyles.Float, CultureInfo.InvariantCulture, out e.time);
                int o = m.IndexOf('(');
                if (o > 0) { e.arg = m.Substring(o + 1).TrimEnd(')').Trim().Trim('"'); m = m.Substring(0, o).Trim(); }
                e.method = m;
                s.events.Add(e);
            }
            return s;
        }

        void Enter(State s, float time) { cur = s; t = time; fresh = true; plays++; }
        /// <summary>
        /// The first entry of the view is the default state, entered at time 0, and an empty view
        /// leaves no state; in Unity the controller names its own default state.
        /// </summary>
        void EnterDefault() { var l = States(); if (l.Count > 0) Enter(l[0], 0); else cur = null; }

        void Awake() { EnterDefault(); }
        void OnDisable() { EnterDefault(); } // Unity rewinds to the default state when the object is enabled again

        // normalizedTime -infinity: carry on if the state already plays, else start it
        public void Play(string stateName) => Play(stateName, -1, float.NegativeInfinity);
        /// <summary>
        /// The layer argument is ignored here, as is the layer index of the other calls; Unity
        /// plays the state on the given layer, or searches the layers for -1.
        /// </summary>
        public void Play(string stateName, int layer) => Play(stateName, layer, float.NegativeInfinity);
        public void Play(string stateName, int layer, float normalizedTime)
        {
            var s = States().FirstOrDefault(x => x.name == stateName || "Base Layer." + x.name == stateName);
            if (s == null) { Debug.LogWarning("Animator.GotoState: State could not be found: " + stateName + " (" + name + ")"); return; }
            if (float.IsNegativeInfinity(normalizedTime)) { if (s != cur) Enter(s, 0); return; }
            Enter(s, normalizedTime * s.length);
        }

        // parameters are kept; the view gives no transitions, so they change no state
        public void SetBool(string name, bool value) => parameters[name] = value;
        public void SetInteger(string name, int value) => parameters[name] = value;
        public void SetTrigger(string name) => parameters[name] = true;

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) =>
            cur == null ? default : new AnimatorStateInfo(cur.name, cur.length > 0 ? t / cur.length : 1, cur.length);

        public AnimatorClipInfo[] GetCurrentAnimatorClipInfo(int layerIndex) =>
            cur == null ? new AnimatorClipInfo[0] : new[] { new AnimatorClipInfo(cur.clip) };

        void Update() => Advance(Time.deltaTime * speed);
        public void Update(float deltaTime) => Advance(deltaTime * speed);

        void Advance(float dt)
        {
            var s = cur;
            if (s == null || dt < 0) return;
            float t0 = t, t1 = t + dt;
            bool incl = fresh;
            t = t1; fresh = false;
            var due = new List<(float at, Event e)>();
            foreach (var e in s.events)
            {
                if (!s.loop || s.length <= 0) { if ((e.time > t0 || incl && e.time == t0) && e.time <= t1) due.Add((e.time, e)); continue; }
                for (var k = (int)Math.Floor(t0 / s.length); k <= (int)Math.Floor(t1 / s.length); k++)
                {
                    var at = e.time + k * s.length;
                    if ((at > t0 || incl && at == t0) && at <= t1) due.Add((at, e));
                }
            }
            int p = plays;
            foreach (var d in due.OrderBy(d => d.at))
            {
                if (plays != p || this == null) return;
                Fire(d.e);
            }
        }

        // sent like SendMessage to every component of this object; the argument is parsed to the parameter's type
        void Fire(Event e)
        {
            bool heard = false;
            foreach (var c in GetComponents<Component>())
            {
                for (var ty = c.GetType(); ty != null && ty != typeof(Object); ty = ty.BaseType)
                {
                    var m = ty.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                        .FirstOrDefault(x => x.Name == e.method && x.GetParameters().Length <= 1);
                    if (m == null) continue;
                    var ps = m.GetParameters();
                    // The event's string is converted to whatever type the receiver's parameter
                    // has, so any type Convert handles works here; Unity passes only the event's
                    // float, int, string or object reference, or the AnimationEvent itself.
                    object[] args = ps.Length == 0 ? null : new[] { Arg(e.arg, ps[0].ParameterType) };
                    heard = true;
                    try { m.Invoke(c, args); }
                    catch (TargetInvocationException x) { Debug.LogError(x.InnerException?.ToString() ?? x.ToString()); }
                    break;
                }
            }
            if (!heard) Debug.LogError("'" + name + "' AnimationEvent '" + e.method + "' has no receiver! Are you missing a component?");
        }

        static object Arg(string a, Type t)
        {
            if (a == null) return t.IsValueType ? Activator.CreateInstance(t) : null;
            if (t.IsEnum) return Enum.Parse(t, a);
            if (t == typeof(string) || t == typeof(object)) return a;
            return Convert.ChangeType(a, t, CultureInfo.InvariantCulture);
        }
    }
}
