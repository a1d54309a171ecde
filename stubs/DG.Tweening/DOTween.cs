// Stands in for DOTween (DG.Tweening): tweens advanced by the engine's frame loop on simulated time.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    /// <summary>
    /// Only four eases exist here; DOTween has many more.
    /// </summary>
    public enum Ease { InSine, OutQuad, OutCirc, OutBack }

    public enum LogBehaviour { Default, Verbose, ErrorsOnly }

    public delegate void TweenCallback();
    public delegate void TweenCallback<T>(T value);

    public class Tween
    {
        internal UnityEngine.Object target;
        internal object id;
        internal float duration, elapsed;
        internal Ease ease = Ease.OutQuad;
        internal Action start;
        internal Action<float> apply;
        internal TweenCallback onComplete;
        internal bool started, done;

        internal static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.InSine: return 1f - (float)Math.Cos(t * Math.PI / 2);
                case Ease.OutCirc: return (float)Math.Sqrt(1f - (t - 1f) * (t - 1f));
                case Ease.OutBack: return (t - 1f) * (t - 1f) * (2.70158f * (t - 1f) + 1.70158f) + 1f;
                default: return 1f - (1f - t) * (1f - t);
            }
        }

        internal void Goto(float time)
        {
            if (!started)
            {
                started = true;
                start?.Invoke();
            }
            elapsed = Math.Min(time, duration);
            apply(elapsed >= duration ? 1f : Evaluate(ease, elapsed / duration));
            if (elapsed >= duration)
            {
                done = true;
                DOTween.tweens.Remove(this);
                onComplete?.Invoke();
            }
        }
    }

    public class Tweener : Tween { }

    public static class DOTween
    {
        internal static List<Tween> tweens = new List<Tween>();

        /// <summary>
        /// Does nothing here; DOTween applies these settings.
        /// </summary>
        public static void Init(bool recycleAllByDefault, bool useSafeMode, LogBehaviour logBehaviour) { }

        public static int Complete(object targetOrId, bool withCallbacks = false)
        {
            int n = 0;
            foreach (var t in tweens.ToArray())
            {
                if (!t.done && ((object)t.target == targetOrId || Equals(t.id, targetOrId)))
                {
                    t.Goto(t.duration);
                    n++;
                }
            }
            return n;
        }

        internal static void Step(float deltaTime)
        {
            foreach (var t in tweens.ToArray())
            {
                if (t.done)
                    continue;
                if ((object)t.target != null && t.target == null)
                    tweens.Remove(t);
                else
                    t.Goto(t.elapsed + deltaTime);
            }
        }

        internal static Tweener Add(UnityEngine.Object target, float duration, Action start, Action<float> apply)
        {
            var t = new Tweener { target = target, duration = duration, start = start, apply = apply };
            tweens.Add(t);
            return t;
        }
    }

    public static class DOVirtual
    {
        public static Tweener Float(float from, float to, float duration, TweenCallback<float> onVirtualUpdate)
        {
            return DOTween.Add(null, duration, null, e => onVirtualUpdate(from + (to - from) * e));
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        /// <summary>
        /// Amplitude and period are ignored here, while DOTween uses them to shape elastic and back
        /// eases.
        /// </summary>
        public static T SetEase<T>(this T t, Ease ease, float amplitude, float period) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        public static T SetId<T>(this T t, object id) where T : Tween
        {
            t.id = id;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        /// <summary>
        /// snapping is ignored here; DOTween rounds the moved values to integers when it is true.
        /// </summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            Vector3 from = Vector3.zero;
            return DOTween.Add(target, duration, () => from = target.position, e => target.position = from + (endValue - from) * e);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = Vector3.zero;
            return DOTween.Add(target, duration, () => from = target.localScale, e => target.localScale = from + (endValue - from) * e);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOScaleX(this Transform target, float endValue, float duration)
        {
            float from = 0f;
            return DOTween.Add(target, duration, () => from = target.localScale.x, e =>
            {
                Vector3 s = target.localScale;
                s.x = from + (endValue - from) * e;
                target.localScale = s;
            });
        }

        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            float from = 0f;
            return DOTween.Add(target, duration, () => from = target.color.a, e =>
            {
                Color c = target.color;
                c.a = from + (endValue - from) * e;
                target.color = c;
            });
        }

        public static int DOComplete(this Component target, bool withCallbacks = false)
        {
            return DOTween.Complete(target, withCallbacks);
        }
    }
}
