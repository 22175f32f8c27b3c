// Small working replacement for DOTween (DG.Tweening): scale, move and fade tweens with the eases
// that the game uses, advanced by the Unity stand-in's frames.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    /// <summary>
    /// This stub defines only three eases, while DOTween's Ease enum has many more, such as Linear
    /// and InOutSine; code naming any other ease will not compile against it.
    /// </summary>
    public enum Ease
    {
        OutQuad,
        OutExpo,
        OutBack
    }

    public delegate void TweenCallback();

    public class Tweener
    {
        readonly Component target;
        readonly Func<Vector3> get;
        readonly Action<Vector3> set;
        readonly float duration;
        Vector3 start, end;
        bool begun;
        float delay, elapsed;
        Ease ease = Ease.OutQuad;
        TweenCallback onComplete;
        internal object id;

        internal Tweener(Component target, Func<Vector3> get, Action<Vector3> set, Vector3 end, float duration)
        {
            this.target = target;
            this.get = get;
            this.set = set;
            this.end = end;
            this.duration = duration;
            DOTween.tweens.Add(this);
        }

        public Tweener SetEase(Ease ease)
        {
            this.ease = ease;
            return this;
        }

        public Tweener SetId(object id)
        {
            this.id = id;
            return this;
        }

        public Tweener SetDelay(float delay)
        {
            this.delay = delay;
            return this;
        }

        /// <summary>Jumps to the given value now and tweens back to the current one.</summary>
        public Tweener From()
        {
            start = end;
            end = get();
            set(start);
            begun = true;
            return this;
        }

        public Tweener OnComplete(TweenCallback action)
        {
            onComplete = action;
            return this;
        }

        /// <summary>True once finished, or dropped because its object is gone.</summary>
        internal bool Advance(float deltaTime)
        {
            if (target.destroyed)
            {
                return true;
            }
            elapsed += deltaTime;
            if (elapsed < delay)
            {
                return false;
            }
            if (!begun)
            {
                start = get();
                begun = true;
            }
            float t = duration > 0 ? (elapsed - delay) / duration : 1;
            if (t < 1)
            {
                set(start + (end - start) * Evaluate(t));
                return false;
            }
            Complete();
            return true;
        }

        internal void Complete()
        {
            set(end);
            if (onComplete != null)
            {
                Host.Guard(() => onComplete());
            }
        }

        float Evaluate(float t)
        {
            switch (ease)
            {
                case Ease.OutExpo:
                    return 1 - (float)Math.Pow(2, -10 * t);
                case Ease.OutBack:
                    return 1 + 2.70158f * (float)Math.Pow(t - 1, 3) + 1.70158f * (float)Math.Pow(t - 1, 2);
                default:
                    return 1 - (1 - t) * (1 - t);
            }
        }
    }

    /// <summary>
    /// Only Kill is offered here, in its id-and-complete form; the real DOTween class also has
    /// members such as KillAll, Init and Sequence.
    /// </summary>
    public static class DOTween
    {
        internal static readonly List<Tweener> tweens = new List<Tweener>();

        static DOTween()
        {
            Host.FrameEnd += Update;
        }

        static void Update(float deltaTime)
        {
            foreach (Tweener tween in tweens.ToList())
            {
                if (tweens.Contains(tween) && tween.Advance(deltaTime))
                {
                    tweens.Remove(tween);
                }
            }
        }

        /// <summary>Kills the tweens with this id; complete first sets their end value.</summary>
        public static int Kill(object id, bool complete = false)
        {
            List<Tweener> killed = tweens.Where(t => Equals(t.id, id)).ToList();
            foreach (Tweener tween in killed)
            {
                tweens.Remove(tween);
                if (complete)
                {
                    tween.Complete();
                }
            }
            return killed.Count;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return new Tweener(target, () => target.localScale, v => target.localScale = v, new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(target, () => target.position, v => target.position = v, endValue, duration);
        }

        public static Tweener DOFade(this Image target, float endValue, float duration)
        {
            return new Tweener(target, () => new Vector3(target.color.a, 0, 0),
                v => target.color = new Color(target.color.r, target.color.g, target.color.b, v.x), new Vector3(endValue, 0, 0), duration);
        }
    }
}
