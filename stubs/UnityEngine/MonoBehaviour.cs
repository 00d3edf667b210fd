// Stand-in for Unity's engine: MonoBehaviour with coroutines, Invoke and InvokeRepeating.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        [NonSerialized] internal bool started;

        public static void print(object message) { Debug.Log(message); }

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            // Starting a coroutine on a destroyed or inactive object ends it at once without a
            // message in this stub, while Unity logs an error and starts nothing.
            var co = new Coroutine(this, routine);
            Engine.coroutines.Add(co);
            co.Resume();
            return co;
        }
        public void StopCoroutine(Coroutine routine) { if (routine != null) routine.done = true; }
        public void StopAllCoroutines() { Engine.StopCoroutines(this); }

        public void Invoke(string methodName, float time) { Engine.invokes.Add(new Engine.Invocation { owner = this, method = methodName, due = Time.time + time, repeat = -1 }); }
        public void InvokeRepeating(string methodName, float time, float repeatRate)
        {
            Engine.invokes.Add(new Engine.Invocation { owner = this, method = methodName, due = Time.time + time, repeat = repeatRate });
        }
        public void CancelInvoke(string methodName) { Engine.invokes.RemoveAll(i => i.owner == this && i.method == methodName); }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
    }

    /// <summary>A running coroutine: a stack of enumerators and what the top one waits for.</summary>
    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal bool done;
        internal object waiting;
        internal float resumeAt;
        int frame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            stack.Push(routine);
        }

        /// <summary>True when the coroutine may go on at this point of the frame.</summary>
        internal bool Ready(bool endOfFrame)
        {
            if (done) return false;
            if (waiting is WaitForEndOfFrame) return endOfFrame;
            if (endOfFrame || frame == Time.frameCount) return false;
            if (waiting is WaitForSeconds) return Time.time >= resumeAt;
            if (waiting is Coroutine other) return other.done;
            if (waiting is AsyncOperation op) return op.isDone;
            return true;
        }

        internal void Resume()
        {
            waiting = null;
            while (!done && stack.Count > 0)
            {
                if (owner.destroyed || !owner.gameObject.activeInHierarchy) { done = true; return; }
                IEnumerator top = stack.Peek();
                bool more;
                try { more = top.MoveNext(); }
                catch (Exception e) { Debug.LogException(e); done = true; return; }
                if (!more) { stack.Pop(); continue; }
                object current = top.Current;
                if (current is IEnumerator nested) { stack.Push(nested); continue; }
                waiting = current;
                frame = Time.frameCount;
                if (current is WaitForSeconds w) resumeAt = Time.time + w.seconds;
                if (current is Coroutine other && other.done) { waiting = null; continue; }
                return;
            }
            done = true;
        }
    }
}
