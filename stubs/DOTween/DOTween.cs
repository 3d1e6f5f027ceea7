// Stand-in for DOTween (DG.Tweening): the DOTween class, tween settings and controls, and the shortcuts.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening {
    public static class DOTween {
        public static Sequence Sequence() => new Sequence();
        // targetOrId: a tween's id or target.
        public static int Kill(object targetOrId, bool complete = false) => Tween.Live().Count(t => t.Is(targetOrId) && t.Stop(complete));
        public static int Pause(object targetOrId) => Tween.Live().Count(t => t.Is(targetOrId) && t.playing && !(t.playing = false));
        public static int Play(object targetOrId) => Tween.Live().Count(t => t.Is(targetOrId) && !t.playing && (t.playing = true));
    }

    public static class TweenSettingsExtensions {
        // True: unscaled time, so the tween runs on while Time.timeScale is 0.
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween { t.unscaled = isIndependentUpdate; return t; }
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops < 0 ? -1 : Math.Max(1, loops); return t; }
        public static T SetId<T>(this T t, object id) where T : Tween { t.id = id; return t; }
        // In a sequence the delay moves the tween later on the timeline.
        public static T SetDelay<T>(this T t, float delay) where T : Tween {
            if (t.parent == null && !t.started) t.delay = delay;
            return t;
        }
        public static T SetRelative<T>(this T t, bool isRelative = true) where T : Tween { t.relative = isRelative; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static Sequence Append(this Sequence s, Tween t) => s.Add(s.duration, t);
        public static Sequence Join(this Sequence s, Tween t) => s.Add(s.lastAt, t);
        public static Sequence Insert(this Sequence s, float atPosition, Tween t) => s.Add(atPosition, t);
    }

    // A tween inside a sequence is driven by it and ignores these.
    public static class TweenExtensions {
        /// <summary>
        /// withCallbacks is ignored in this stub. In DOTween it decides, for a Sequence, whether
        /// the sequence's internal callbacks fire on completing.
        /// </summary>
        public static void Complete(this Tween t, bool withCallbacks = false) {
            if (t.parent == null) t.DoComplete();
        }
        public static void Kill(this Tween t, bool complete = false) {
            if (t.parent == null) t.Stop(complete);
        }
        public static T Play<T>(this T t) where T : Tween {
            if (t.active && t.parent == null) t.playing = true;
            return t;
        }
    }

    public static class ShortcutExtensions {
        internal static Tweener F(object t, Func<float> g, Action<float> s, float to, float d) =>
            new ValueTweener(t, () => new Vector3(g(), 0), v => s(v.x), new Vector3(to, 0), d);
        static Tweener S(Transform t, Vector3 to, float d, int mode = 0, int v = 10, float el = 1) =>
            new ValueTweener(t, () => t.localScale, x => t.localScale = x, to, d, mode, v, el);

        public static Tweener DOMoveX(this Transform t, float to, float d) =>
            F(t, () => t.position.x, x => t.position = new Vector3(x, t.position.y, t.position.z), to, d);
        public static Tweener DOMoveY(this Transform t, float to, float d) =>
            F(t, () => t.position.y, y => t.position = new Vector3(t.position.x, y, t.position.z), to, d);
        public static Tweener DOScale(this Transform t, Vector3 to, float d) => S(t, to, d);
        public static Tweener DOScale(this Transform t, float to, float d) => S(t, Vector3.one * to, d);
        public static Tweener DOScaleX(this Transform t, float to, float d) =>
            F(t, () => t.localScale.x, x => t.localScale = new Vector3(x, t.localScale.y, t.localScale.z), to, d);
        // vibrato: swings per second; elasticity (0-1): how far the swings back go.
        public static Tweener DOPunchScale(this Transform t, Vector3 punch, float d, int vibrato = 10, float elasticity = 1) =>
            S(t, punch, d, 2, vibrato, elasticity);
        public static Tweener DOBlendableScaleBy(this Transform t, Vector3 by, float d) => S(t, by, d, 1);
        public static Tweener DOBlendableLocalMoveBy(this Transform t, Vector3 by, float d) =>
            new ValueTweener(t, () => t.localPosition, v => t.localPosition = v, by, d, 1);
        public static int DOKill(this Component t, bool complete = false) => DOTween.Kill(t, complete);
    }

    public static class DOTweenModuleUI {
        public static Tweener DOFade(this CanvasGroup t, float to, float d) => ShortcutExtensions.F(t, () => t.alpha, a => t.alpha = a, to, d);
        public static Tweener DOFade(this Graphic t, float to, float d) =>
            ShortcutExtensions.F(t, () => t.color.a, a => t.color = new Color(t.color.r, t.color.g, t.color.b, a), to, d);
        public static Tweener DOAnchorMin(this RectTransform t, Vector2 to, float d) =>
            new ValueTweener(t, () => t.anchorMin, v => t.anchorMin = v, to, d);
        public static Tweener DOAnchorMax(this RectTransform t, Vector2 to, float d) =>
            new ValueTweener(t, () => t.anchorMax, v => t.anchorMax = v, to, d);
    }
}
