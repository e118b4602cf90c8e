// Stand-in for DOTween (DG.Tweening): tweens move their value linearly over their duration as
// engine frames pass (game time, so Time.timeScale 0 holds them); a Sequence plays its appended
// tweens in turn and then calls OnComplete. Written from what the game's scripts call.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    /// <summary>
    /// Keeps every tween in one list that DOTween.Update advances each frame, skipping tweens owned
    /// by a Sequence; a Sequence runs its queue in order, handing each finished step's leftover
    /// time to the next, then completes itself. Tweens whose Unity target is destroyed are dropped.
    /// </summary>
    public delegate void TweenCallback();

    public class Tween
    {
        internal object target;
        internal float duration, elapsed;
        internal bool started, killed, inSequence;
        internal Action begin;
        internal Action<float> apply;
        TweenCallback onComplete;

        public Tween OnComplete(TweenCallback action) { onComplete = action; return this; }

        /// <summary>Advances by dt; returns the time left over once the tween has ended, or -1.</summary>
        internal virtual float Advance(float dt)
        {
            if (killed) return -1;
            if (target is UnityEngine.Object o && o == null) { killed = true; return -1; }
            if (!started) { started = true; begin?.Invoke(); }
            elapsed += dt;
            apply?.Invoke(duration <= 0 ? 1 : Math.Min(elapsed / duration, 1));
            if (elapsed < duration) return -1;
            killed = true;
            onComplete?.Invoke();
            return elapsed - duration;
        }
    }

    public class Tweener : Tween { }

    public class Sequence : Tween
    {
        readonly Queue<Tween> steps = new Queue<Tween>();

        public Sequence Append(Tween t)
        {
            t.inSequence = true;
            steps.Enqueue(t);
            return this;
        }

        internal override float Advance(float dt)
        {
            if (killed) return -1;
            while (steps.Count > 0)
            {
                if (steps.Peek().killed) { steps.Dequeue(); continue; }
                dt = steps.Peek().Advance(dt);
                if (dt < 0) return -1;
                steps.Dequeue();
            }
            duration = elapsed = 0;
            return base.Advance(dt);
        }
    }

    public static class DOTween
    {
        static readonly List<Tween> active = new List<Tween>();

        public static Sequence Sequence() { return Add(new Sequence()); }

        internal static T Add<T>(T t) where T : Tween { active.Add(t); return t; }

        internal static Tweener To(object target, float duration, Action begin, Action<float> apply)
        {
            return Add(new Tweener { target = target, duration = duration, begin = begin, apply = apply });
        }

        internal static void Kill(object target)
        {
            foreach (Tween t in active.Where(t => t.target == target)) t.killed = true;
        }

        /// <summary>Called by the engine once a frame with the frame's game time.</summary>
        public static void Update(float dt)
        {
            foreach (Tween t in active.ToList())
            {
                if (!t.inSequence) t.Advance(dt);
            }
            active.RemoveAll(t => t.killed);
        }

        public static void KillAll() { active.Clear(); }
    }

    public static class ShortcutExtensions
    {
        /// <summary>
        /// The snapping argument is ignored here, while DOTween rounds the moved values to whole
        /// numbers when it is true.
        /// </summary>
        public static Tweener DOMove(this Transform tr, Vector3 endValue, float duration, bool snapping = false)
        {
            Vector3 from = Vector3.zero;
            return DOTween.To(tr, duration, () => from = tr.position, t => tr.position = Vector3.Lerp(from, endValue, t));
        }

        public static Tweener DOScale(this Transform tr, Vector3 endValue, float duration)
        {
            Vector3 from = Vector3.zero;
            return DOTween.To(tr, duration, () => from = tr.localScale, t => tr.localScale = Vector3.Lerp(from, endValue, t));
        }

        public static Tweener DOScale(this Transform tr, float endValue, float duration)
        {
            return tr.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOColor(this Graphic g, Color endValue, float duration)
        {
            Color from = endValue;
            return DOTween.To(g, duration, () => from = g.color, t => g.color = Color.Lerp(from, endValue, t));
        }

        public static Tweener DOFade(this CanvasGroup cg, float endValue, float duration)
        {
            float from = 0;
            return DOTween.To(cg, duration, () => from = cg.alpha, t => cg.alpha = from + (endValue - from) * t);
        }

        /// <summary>
        /// Returns nothing here, where DOTween returns the number of tweens it killed.
        /// </summary>
        public static void DOKill(this Component target) { DOTween.Kill(target); }
    }
}
