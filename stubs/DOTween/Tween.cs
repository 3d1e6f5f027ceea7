// Stand-in for DOTween (DG.Tweening): tweens and sequences advanced by the engine stand-in's frame loop.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace DG.Tweening {
    public delegate void TweenCallback();
    public enum Ease { Linear, OutQuad, InCubic, OutBack }

    // Plays on creation unless added to a sequence, which then drives it. Loops -1: forever.
    public abstract class Tween {
        static readonly List<Tween> all = new List<Tween>();
        internal object id, target;
        internal TweenCallback onComplete;
        internal bool unscaled, relative, active = true, playing = true, done, started, delayDone;
        internal float duration, delay, delayed, elapsed, seqPos, seqTime = -1;
        internal int loops = 1, shownLoop = -1;
        internal Ease ease = Ease.OutQuad;
        internal Sequence parent;

        static Tween() {
            Engine.AfterUpdate += () => {
                foreach (Tween t in Live()) {
                    // As in DOTween's safe mode, a failing callback is logged and the others go on.
                    try { t.Update(t.unscaled ? Time.unscaledDeltaTime : Time.deltaTime); } catch (Exception e) { Debug.LogException(e); }
                }
                all.RemoveAll(t => !t.active || t.parent != null);
            };
            Engine.Resetting += () => {
                all.ForEach(t => t.DoKill());
                all.Clear();
            };
        }

        internal Tween() => all.Add(this);
        internal static List<Tween> Live() => all.Where(t => t.active && t.parent == null).ToList();
        internal float Full => loops < 0 ? float.PositiveInfinity : duration * loops;
        internal virtual bool Dead => target is UnityEngine.Object o && o == null;
        internal bool Is(object x) => Equals(id, x) || target == x;
        internal virtual void Startup() { }
        internal abstract void Render(float p);
        internal virtual void Rewind() { }

        void Update(float dt) {
            if (!active || !playing || parent != null) return;
            if (Dead) { DoKill(); return; }
            if (!delayDone) {
                delayed += dt;
                if (delayed < delay - 1e-4f) return;
                dt = Math.Max(0, delayed - delay);
                delayDone = true;
            }
            elapsed += dt;
            // Frame times summed in float: this close to the end counts as the end.
            if (elapsed >= Full - 1e-4f) DoComplete(); else Goto(elapsed);
        }

        // Shows the tween at a time in [0, Full], delay excluded.
        internal void Goto(float time) {
            if (!started) { started = true; Startup(); }
            int loop = 0;
            float p = 1;
            if (duration > 0) {
                loop = (int)Math.Floor(time / duration);
                p = (time - loop * duration) / duration;
                if (loops >= 0 && loop >= loops) { loop = loops - 1; p = 1; }
                if (loop < 0) { loop = 0; p = 0; }
            }
            if (shownLoop >= 0 && loop > shownLoop) {
                Show(1); // finish the loop we were in before the next one starts
                Rewind();
            }
            shownLoop = loop;
            Show(p);
        }

        void Show(float t) {
            float u = t - 1;
            Render(ease switch {
                Ease.Linear => t,
                Ease.InCubic => t * t * t,
                Ease.OutBack => u * u * (2.70158f * u + 1.70158f) + 1,
                _ => t * (2 - t)
            });
        }

        // Jumps to the end, fires OnComplete and kills the tween; infinite loops cannot complete.
        internal void DoComplete() {
            if (!active || done || loops < 0) return;
            if (Dead) { DoKill(); return; }
            delayDone = done = true;
            Goto(elapsed = Full);
            try { onComplete?.Invoke(); } finally { DoKill(); }
        }

        internal bool Stop(bool complete) {
            if (!active) return false;
            if (complete) DoComplete();
            DoKill();
            return true;
        }

        internal virtual void DoKill() => active = playing = false;
    }

    public abstract class Tweener : Tween { }

    // Children sit at absolute positions on the timeline and capture their start values when it first reaches
    // them; a Restart loop rewinds them to those starts.
    public sealed class Sequence : Tween {
        readonly List<Tween> items = new List<Tween>();
        internal float lastAt;
        float lastTime;

        internal Sequence() => ease = Ease.Linear;

        internal Sequence Add(float at, Tween t) {
            if (!active || started || !t.active || t.parent != null) return this;
            lastAt = at;
            t.seqPos = at += t.delay;
            t.delay = 0;
            t.delayDone = t.playing = true;
            if (t.loops < 0) t.loops = 1;
            t.parent = this;
            items.Add(t);
            duration = Math.Max(duration, at + t.Full);
            return this;
        }

        internal override void Render(float p) {
            float time = p * duration;
            bool back = time < lastTime;
            lastTime = time;
            int n = items.Count;
            for (int i = 0; i < n; i++) {
                Tween c = items[back ? n - 1 - i : i];
                if (!c.active || time < c.seqPos && !c.started) continue;
                float ct = time < c.seqPos ? 0 : Math.Min(time - c.seqPos, c.Full), prev = c.seqTime;
                if (ct == prev) continue;
                c.Goto(c.seqTime = ct);
                if (ct >= c.Full && prev < c.Full) c.onComplete?.Invoke();
            }
        }

        internal override void Rewind() {
            for (int i = items.Count; i-- > 0;) {
                if (items[i].started) items[i].Goto(items[i].seqTime = 0);
            }
            lastTime = 0;
        }

        internal override bool Dead => items.Any(c => c.Dead);

        internal override void DoKill() {
            base.DoKill();
            foreach (Tween c in items) c.DoKill();
        }
    }

    // Behind every shortcut. Mode 0: to the end value (start + end when relative); 1: adds this frame's share of
    // it, so blendable tweens share a property; 2: punches around the start and returns.
    sealed class ValueTweener : Tweener {
        readonly Func<Vector3> get;
        readonly Action<Vector3> set;
        readonly Vector3 end;
        readonly int mode, vibrato;
        readonly float elasticity;
        Vector3 start, change, blended;

        internal ValueTweener(object t, Func<Vector3> g, Action<Vector3> s, Vector3 e, float d, int m = 0, int v = 10, float el = 1) {
            target = t; get = g; set = s; end = e; duration = d; mode = m; vibrato = v; elasticity = Mathf.Clamp01(el);
        }

        internal override void Startup() {
            if (mode != 1) start = get();
            change = mode > 0 || relative ? end : end - start;
        }

        internal override void Render(float p) {
            if (mode == 1) {
                Vector3 v = change * p;
                set(get() + v - blended);
                blended = v;
            } else set(start + change * (mode == 2 ? Punch(p) : p));
        }

        // A half sine per swing, each smaller by the same step; swings back are scaled by elasticity.
        float Punch(float t) {
            if (t <= 0 || t >= 1) return 0;
            int n = Math.Max(2, (int)(vibrato * duration)), k = Math.Min(n - 1, (int)(t * n));
            return (float)Math.Sin(Math.PI * t * n) * (k % 2 == 1 ? elasticity : 1) * (1 - (float)k / n);
        }
    }
}
