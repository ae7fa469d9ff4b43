// Small working replacement for the DOTween tweening library (DG.Tweening): tweens interpolate
// linearly over scaled time, one step per engine frame, then call onComplete. Only the DO*
// shortcuts the game calls are here; easing curves are accepted and ignored.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease
    {
        Linear
    }

    public enum RotateMode
    {
        Fast
    }

    public class Tween
    {
        public TweenCallback onComplete;
        internal object _target;
        internal float _duration;
        internal float _delay;
        internal float _elapsed;
        internal int _loops = 1;
        internal int _completedLoops;
        internal bool _paused;
        internal bool _killed;
        internal bool _started;
        internal Action _begin;
        internal Action<float> _apply;

        public void Pause() => _paused = true;
        public void Play() => _paused = false;

        public void Kill() => _killed = true;
    }

    public class Tweener : Tween
    {
    }

    public static class DOTween
    {
        private static readonly List<Tween> _tweens = new List<Tween>();

        /// <summary>
        /// Does nothing and returns nothing here; DOTween's own Init sets up the tween engine and
        /// returns an object for chaining further settings.
        /// </summary>
        public static void Init()
        {
        }

        internal static void Clear() => _tweens.Clear();

        internal static void Kill(object target)
        {
            foreach (var t in _tweens.Where(t => Equals(t._target, target)))
            {
                t.Kill();
            }
        }

        internal static Tweener To(object target, float duration, Action begin, Action<float> apply)
        {
            var t = new Tweener { _target = target, _duration = duration, _begin = begin, _apply = apply };
            _tweens.Add(t);
            return t;
        }

        /// <summary>Advances every tween by the frame's scaled time.</summary>
        internal static void Tick(float dt)
        {
            foreach (var t in _tweens.ToList())
            {
                if (t._killed || (t._target is UnityEngine.Object o && !o))
                {
                    t._killed = true;
                    _tweens.Remove(t);
                    continue;
                }
                if (t._paused)
                {
                    continue;
                }
                t._elapsed += dt;
                if (t._elapsed < t._delay)
                {
                    continue;
                }
                try
                {
                    if (!t._started)
                    {
                        t._started = true;
                        t._begin();
                    }
                    float p = t._duration <= 0 ? 1 : Mathf.Clamp01((t._elapsed - t._delay) / t._duration);
                    t._apply(p);
                    if (p < 1)
                    {
                        continue;
                    }
                    t._completedLoops++;
                    if (t._loops < 0 || t._completedLoops < t._loops)
                    {
                        t._elapsed = t._delay;
                        continue;
                    }
                    t._killed = true;
                    _tweens.Remove(t);
                    t.onComplete?.Invoke();
                }
                catch (Exception e)
                {
                    t._killed = true;
                    _tweens.Remove(t);
                    UnityEngine.Engine.Report(e);
                }
            }
        }

        internal static Tweener Float(object target, Func<float> get, Action<float> set, float end, float duration)
        {
            float start = 0;
            return To(target, duration, () => start = get(), p => set(start + (end - start) * p));
        }

        internal static Tweener Vector(object target, Func<Vector3> get, Action<Vector3> set, Vector3 end, float duration)
        {
            Vector3 start = Vector3.zero;
            return To(target, duration, () => start = get(), p => set(start + (end - start) * p));
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t._delay = delay;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            t._loops = loops;
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween => t;
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform t, float end, float duration) =>
            DOScale(t, new Vector3(end, end, end), duration);

        public static Tweener DOScale(this Transform t, Vector3 end, float duration) =>
            DOTween.Vector(t, () => t.localScale, v => t.localScale = v, end, duration);

        /// <summary>
        /// The snapping flag is ignored in this stub, so positions stay fractional; in DOTween,
        /// passing true rounds every tweened value to whole numbers.
        /// </summary>
        public static Tweener DOLocalMove(this Transform t, Vector3 end, float duration, bool snapping = false) =>
            DOTween.Vector(t, () => t.localPosition, v => t.localPosition = v, end, duration);

        public static Tweener DOLocalMoveX(this Transform t, float end, float duration, bool snapping = false) =>
            DOTween.Float(t, () => t.localPosition.x, x => t.localPosition = new Vector3(x, t.localPosition.y, t.localPosition.z), end, duration);

        public static Tweener DOLocalMoveY(this Transform t, float end, float duration, bool snapping = false) =>
            DOTween.Float(t, () => t.localPosition.y, y => t.localPosition = new Vector3(t.localPosition.x, y, t.localPosition.z), end, duration);

        public static Tweener DOMove(this Transform t, Vector3 end, float duration, bool snapping = false) =>
            DOTween.Vector(t, () => t.position, v => t.position = v, end, duration);

        public static Tweener DOMoveY(this Transform t, float end, float duration, bool snapping = false) =>
            DOTween.Float(t, () => t.position.y, y => t.position = new Vector3(t.position.x, y, t.position.z), end, duration);

        /// <summary>
        /// The rotate mode is ignored and the Euler angles read at start are interpolated directly,
        /// so going from 350 to 10 degrees turns the transform back 340 degrees; DOTween's Fast
        /// mode takes the shortest route, 20 degrees forward.
        /// </summary>
        public static Tweener DOLocalRotate(this Transform t, Vector3 end, float duration, RotateMode mode = RotateMode.Fast) =>
            DOTween.Vector(t, () => t.localEulerAngles, v => t.localEulerAngles = v, end, duration);

        public static Tweener DOFade(this Graphic g, float end, float duration) =>
            DOTween.Float(g, () => g.color.a, a => g.color = new Color(g.color.r, g.color.g, g.color.b, a), end, duration);

        public static Tweener DOFade(this SpriteRenderer r, float end, float duration) =>
            DOTween.Float(r, () => r.color.a, a => r.color = new Color(r.color.r, r.color.g, r.color.b, a), end, duration);

        public static Tweener DOFade(this CanvasGroup g, float end, float duration) =>
            DOTween.Float(g, () => g.alpha, a => g.alpha = a, end, duration);

        public static Tweener DOVerticalNormalizedPos(this ScrollRect s, float end, float duration, bool snapping = false) =>
            DOTween.Float(s, () => s.verticalNormalizedPosition, v => s.verticalNormalizedPosition = v, end, duration);

        /// <summary>
        /// Returns nothing and takes no complete flag here; DOTween's DOKill returns how many
        /// tweens it killed and can complete them first.
        /// </summary>
        public static void DOKill(this Component c) => DOTween.Kill(c);
    }
}
