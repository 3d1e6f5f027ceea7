// Stand-in for Unity's coroutines and yield instructions, run by the frame loop after Update.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
    public class YieldInstruction {
    }

    public sealed class Coroutine : YieldInstruction {
        internal MonoBehaviour owner;
        internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
        internal object waitingOn;
        internal float resumeAt;
        internal bool done;
    }

    public sealed class WaitForSeconds : YieldInstruction {
        internal readonly float seconds;

        public WaitForSeconds(float seconds) {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForSecondsRealtime : YieldInstruction {
        internal readonly float seconds;

        public WaitForSecondsRealtime(float time) {
            seconds = time;
        }
    }

    internal static class Coroutines {
        private static readonly List<Coroutine> running = new List<Coroutine>();

        internal static Coroutine Start(MonoBehaviour owner, IEnumerator routine) {
            // On an inactive GameObject this returns a Coroutine already marked done and logs
            // nothing, whereas Unity logs an error and does not start the routine.
            Coroutine c = new Coroutine { owner = owner, done = !owner.gameObject.activeInHierarchy };
            if (!c.done) {
                c.stack.Push(routine);
                running.Add(c);
                Advance(c);
            }
            return c;
        }

        // Runs to the next yield; a nested IEnumerator runs to its end before its parent goes on.
        private static void Advance(Coroutine c) {
            while (!c.done && c.stack.Count > 0) {
                IEnumerator top = c.stack.Peek();
                bool more;
                try {
                    more = top.MoveNext();
                } catch (Exception e) {
                    Debug.LogException(e);
                    break;
                }
                if (!more) {
                    c.stack.Pop();
                } else if (top.Current is IEnumerator nested) {
                    c.stack.Push(nested);
                } else {
                    c.waitingOn = top.Current;
                    c.resumeAt = top.Current is WaitForSeconds w ? Time.time + w.seconds
                        : top.Current is WaitForSecondsRealtime r ? Time.unscaledTime + r.seconds : 0f;
                    return;
                }
            }
            Stop(c);
        }

        private static bool IsReady(Coroutine c) {
            switch (c.waitingOn) {
                case WaitForSeconds _: return Time.time >= c.resumeAt - 0.0001f;
                case WaitForSecondsRealtime _: return Time.unscaledTime >= c.resumeAt - 0.0001f;
                case Coroutine other: return other.done;
                case AsyncOperation op: return op.isDone;
                default: return true;
            }
        }

        internal static void Tick() {
            foreach (Coroutine c in running.ToArray()) {
                if (c.done) {
                    continue;
                }
                if (!c.owner || !c.owner.gameObject.activeInHierarchy) {
                    Stop(c);
                } else if (IsReady(c)) {
                    Advance(c);
                }
            }
        }

        internal static void Stop(Coroutine c) {
            if (c != null) {
                c.done = true;
                running.Remove(c);
            }
        }

        internal static void StopAll(Predicate<Coroutine> match) {
            running.FindAll(match).ForEach(Stop);
        }

        internal static void Clear() => running.Clear();
    }
}
