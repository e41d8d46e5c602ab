// Stands in for Unity's engine part: coroutines, yield instructions, AsyncOperation and Invoke.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }
    public sealed class WaitForSeconds : YieldInstruction { internal readonly float m_Seconds; public WaitForSeconds(float seconds) { m_Seconds = seconds; } }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public virtual void Reset() { }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
    }

    public class ResourceRequest : AsyncOperation
    {
        internal Object m_Asset;
        /// <summary>
        /// Before isDone this gives null, while Unity's ResourceRequest.asset stalls the load until
        /// it finishes and then returns the asset.
        /// </summary>
        public Object asset => isDone ? m_Asset : null;
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour m_Owner;
        internal IEnumerator m_Routine;
        internal readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        internal object m_Wait;
        internal int m_WaitFrame;
        internal float m_Due;
        internal bool m_Done;
        internal Coroutine(MonoBehaviour owner, IEnumerator routine) { m_Owner = owner; m_Routine = routine; m_Stack.Push(routine); }
    }

    /// <summary>Runs coroutines and Invoke calls for FrameDriver.</summary>
    static class Scheduler
    {
        static readonly List<Coroutine> running = new List<Coroutine>();
        class Inv { public MonoBehaviour target; public string method; public float due, rate; public int frame; public bool dead; }
        static readonly List<Inv> invokes = new List<Inv>();

        internal static void Clear() { foreach (var c in running) c.m_Done = true; running.Clear(); invokes.Clear(); }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine)
        {
            if (routine == null) return null;
            if (!owner.m_GameObject.activeInHierarchy || !owner.m_GameObject.IsLive)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
                return null;
            }
            var co = new Coroutine(owner, routine);
            running.Add(co);
            Advance(co);
            return co;
        }

        internal static void Stop(Coroutine co) { if (co == null) return; co.m_Done = true; running.Remove(co); }
        internal static void Stop(MonoBehaviour owner, IEnumerator routine) { foreach (var c in running.FindAll(c => c.m_Owner == owner && c.m_Routine == routine)) Stop(c); }
        internal static void StopAll(MonoBehaviour owner) { foreach (var c in running.FindAll(c => c.m_Owner == owner)) Stop(c); }

        /// <summary>Runs the routine until its next wait.</summary>
        static void Advance(Coroutine co)
        {
            while (!co.m_Done)
            {
                var top = co.m_Stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); Stop(co); return; }
                if (co.m_Done) return;
                if (!more)
                {
                    co.m_Stack.Pop();
                    if (co.m_Stack.Count == 0)
                    {
                        Stop(co);
                        foreach (var w in running.FindAll(w => w.m_Wait == co)) Advance(w);
                        return;
                    }
                    continue;
                }
                var y = top.Current;
                if (y is IEnumerator ie && !(y is CustomYieldInstruction)) { co.m_Stack.Push(ie); continue; }
                co.m_Wait = y; co.m_WaitFrame = Time.frameCount;
                if (y is WaitForSeconds ws) co.m_Due = Time.time + ws.m_Seconds;
                return;
            }
        }

        static bool Ready(Coroutine co)
        {
            if (co.m_WaitFrame >= Time.frameCount) return false;
            switch (co.m_Wait)
            {
                case WaitForEndOfFrame _: return false;
                case WaitForSeconds _: return Time.time >= co.m_Due;
                case Coroutine c: return c.m_Done;
                case CustomYieldInstruction cy: return !cy.keepWaiting;
                case AsyncOperation op: return op.isDone;
                // WaitForFixedUpdate lands here along with yield null, so it resumes at the next
                // frame's step 4 once a frame has passed; Unity resumes it only after the next
                // FixedUpdate.
                default: return true;
            }
        }

        /// <summary>Frame step 4 (endOfFrame false) or 6 (true).</summary>
        internal static void Tick(bool endOfFrame)
        {
            foreach (var co in running.ToArray())
                if (!co.m_Done && (endOfFrame ? co.m_Wait is WaitForEndOfFrame && co.m_WaitFrame <= Time.frameCount : Ready(co)))
                    Advance(co);
            if (endOfFrame) return;
            foreach (var iv in invokes.ToArray())
            {
                if (iv.dead || iv.frame >= Time.frameCount || Time.time < iv.due) continue;
                if (!iv.target) { iv.dead = true; continue; }
                if (iv.rate > 0) iv.due += iv.rate; else iv.dead = true;
                var m = MessageSet.Find(iv.target.GetType(), iv.method);
                if (m == null) { Debug.LogError("Trying to Invoke method: " + iv.target.GetType().Name + "." + iv.method + " couldn't be called."); iv.dead = true; }
                else Messages.Call(iv.target, m);
            }
            invokes.RemoveAll(i => i.dead);
        }

        internal static void AddInvoke(MonoBehaviour t, string method, float time, float rate) =>
            invokes.Add(new Inv { target = t, method = method, due = Time.time + time, rate = rate, frame = Time.frameCount });
        internal static void Forget(MonoBehaviour t) { StopAll(t); foreach (var i in invokes) if (i.target == t) i.dead = true; }
    }
}
