// Stand-in for Unity's coroutine scheduler and its yield instructions, on the simulated clock.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal string methodName;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        internal Func<bool> waitUntil;
        internal float resumeAt;
        internal int resumeFrame;
        internal Coroutines.Phase phase;
        internal bool Runs(IEnumerator e) => stack.Contains(e);
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }
    public sealed class WaitForEndOfFrame : YieldInstruction { }
    public sealed class WaitForFixedUpdate : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current => null;
        public bool MoveNext() => keepWaiting;
        public void Reset() { }
    }
    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => !predicate();
    }
    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting => predicate();
    }

    internal static class Coroutines
    {
        internal enum Phase { Update, Fixed, EndOfFrame }
        static readonly List<Coroutine> running = new List<Coroutine>();

        public static void Clear() => running.Clear();

        public static Coroutine Start(MonoBehaviour owner, IEnumerator routine, string methodName = null)
        {
            var co = new Coroutine { owner = owner, methodName = methodName };
            co.stack.Push(routine);
            running.Add(co);
            Advance(co);
            return co;
        }

        public static void Stop(MonoBehaviour owner, Predicate<Coroutine> which)
        {
            foreach (Coroutine co in running.ToArray())
                if (co.owner == (object)owner && which(co)) { co.done = true; running.Remove(co); }
        }

        /// <summary>Resumes every coroutine whose wait ends in this phase of the frame.</summary>
        public static void Resume(Phase phase)
        {
            foreach (Coroutine co in running.ToArray())
            {
                if (co.done || co.phase != phase) continue;
                if (co.resumeFrame > Time.frameCount || Time.time < co.resumeAt) continue;
                if (co.waitUntil != null && !co.waitUntil()) continue;
                Advance(co);
            }
            running.RemoveAll(c => c.done);
        }

        static void Advance(Coroutine co)
        {
            co.waitUntil = null;
            co.resumeAt = 0;
            co.resumeFrame = 0;
            co.phase = Phase.Update;
            while (!co.done)
            {
                if (co.owner.destroyed) { co.done = true; return; }
                IEnumerator top = co.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); co.done = true; return; }
                if (!moved)
                {
                    co.stack.Pop();
                    if (co.stack.Count == 0) co.done = true;
                    continue;
                }
                switch (top.Current)
                {
                    case IEnumerator nested:
                        co.stack.Push(nested);
                        continue;
                    case Coroutine other:
                        if (other.done) continue;
                        co.waitUntil = () => other.done;
                        return;
                    case WaitForSeconds w:
                        co.resumeAt = Time.time + w.seconds;
                        return;
                    case WaitForEndOfFrame _:
                        co.phase = Phase.EndOfFrame;
                        return;
                    case WaitForFixedUpdate _:
                        co.phase = Phase.Fixed;
                        co.resumeFrame = Time.frameCount + 1;
                        return;
                    case AsyncOperation op:
                        co.waitUntil = () => op.isDone;
                        return;
                    default:
                        co.resumeFrame = Time.frameCount + 1;
                        return;
                }
            }
        }
    }
}
