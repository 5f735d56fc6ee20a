// Stand-in for the Unity engine's coroutines and yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal bool done;
        internal IEnumerator root;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public abstract class CustomYieldInstruction : IEnumerator
    {
        public abstract bool keepWaiting { get; }
        public object Current { get { return null; } }
        public bool MoveNext() { return keepWaiting; }
        public virtual void Reset() { }
    }

    public sealed class WaitUntil : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitUntil(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting { get { return !predicate(); } }
    }

    public sealed class WaitWhile : CustomYieldInstruction
    {
        readonly Func<bool> predicate;
        public WaitWhile(Func<bool> predicate) { this.predicate = predicate; }
        public override bool keepWaiting { get { return predicate(); } }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
        public int priority { get; set; }
    }

    internal static class Coroutines
    {
        class Routine
        {
            public MonoBehaviour owner;
            public Coroutine handle;
            public readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
            public object wait;
            public float resumeAt;
            public int frame;
        }

        static readonly List<Routine> routines = new List<Routine>();

        internal static void Clear() { routines.Clear(); }

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator e)
        {
            var r = new Routine { owner = owner, handle = new Coroutine { root = e } };
            r.stack.Push(e);
            routines.Add(r);
            Advance(r);
            return r.handle;
        }

        static void Finish(Routine r) { r.handle.done = true; routines.Remove(r); r.stack.Clear(); }

        static void Advance(Routine r)
        {
            r.frame = Engine.FrameCount;
            r.wait = null;
            while (r.stack.Count > 0)
            {
                IEnumerator top = r.stack.Peek();
                bool moved;
                try { moved = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); Finish(r); return; }
                if (!routines.Contains(r)) return;
                if (!moved) { r.stack.Pop(); continue; }
                object y = top.Current;
                if (y is IEnumerator nested) { r.stack.Push(nested); continue; }
                if (y is WaitForSeconds ws) r.resumeAt = Time.time + ws.seconds;
                r.wait = y;
                return;
            }
            Finish(r);
        }

        static bool Ready(Routine r, bool endOfFrame)
        {
            if (r.wait is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame || r.frame == Engine.FrameCount) return false;
            switch (r.wait)
            {
                case WaitForSeconds _: return Time.time >= r.resumeAt - 1e-5f;
                case Coroutine c: return c.done;
                case AsyncOperation op: return op.isDone;
                default: return true;
            }
        }

        internal static void Step(bool endOfFrame)
        {
            foreach (var r in routines.ToArray())
            {
                if (!routines.Contains(r)) continue;
                if (r.owner.destroyed || (r.owner.gameObjectRef != null && !r.owner.gameObjectRef.activeInHierarchy)) { Finish(r); continue; }
                if (Ready(r, endOfFrame)) Advance(r);
            }
        }

        internal static void Stop(MonoBehaviour owner, IEnumerator e)
        {
            foreach (var r in routines.ToArray()) if (r.owner == owner && r.handle.root == e) Finish(r);
        }
        internal static void Stop(Coroutine c)
        {
            if (c == null) return;
            foreach (var r in routines.ToArray()) if (r.handle == c) Finish(r);
        }
        internal static void StopAll(MonoBehaviour owner)
        {
            foreach (var r in routines.ToArray()) if (ReferenceEquals(r.owner, owner)) Finish(r);
        }
    }
}
