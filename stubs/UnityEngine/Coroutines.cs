// Stands in for the Unity engine: coroutines and their yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction {}

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction {}

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        private object wait;
        private float until;
        private int frame;

        internal bool Ready(bool endOfFrame)
        {
            if (wait is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame || Host.frame <= frame) return false;
            if (wait is WaitForSeconds) return Time.time >= until;
            if (wait is Coroutine c) return c.done;
            if (wait is AsyncOperation a) return a.isDone;
            return true;
        }

        internal void Run()
        {
            while (stack.Count > 0)
            {
                IEnumerator e = stack.Peek();
                bool more;
                try { more = e.MoveNext(); }
                catch (Exception ex) { Host.Report(ex); break; }
                if (done) return;
                if (!more) { stack.Pop(); continue; }
                if (e.Current is IEnumerator nested) { stack.Push(nested); continue; }
                wait = e.Current;
                frame = Host.frame;
                if (wait is WaitForSeconds w) until = Time.time + w.seconds;
                return;
            }
            done = true;
        }
    }
}
