// Stand-in for DOTween (DG.Tweening): tweens and sequences, advanced by the engine stand-in's frames.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Unlike DOTween, tweens advance only on Engine.Step frames. Time left over when a sequence
    /// item finishes is not carried into the next item. Later items get a zero step instead, so a
    /// callback that follows a finished tween fires on the same frame.
    /// </summary>
    public enum Ease { Linear, OutSine, OutQuad }

    public delegate void TweenCallback();

    public class Tween
    {
        internal object target;
        internal float duration, elapsed, length;
        internal bool speedBased, killed;
        internal Ease ease = Ease.OutQuad;
        internal Func<Action<float>> begin;
        internal TweenCallback onComplete;
        Action<float> set;

        public Tween SetEase(Ease ease)
        {
            this.ease = ease;
            return this;
        }

        public Tween SetSpeedBased()
        {
            speedBased = true;
            return this;
        }

        public Tween OnComplete(TweenCallback action)
        {
            onComplete = action;
            return this;
        }

        internal virtual bool Advance(float dt)
        {
            if (set == null)
            {
                set = begin == null ? p => { } : begin();
                duration = speedBased ? length / duration : duration;
            }
            elapsed += dt;
            float t = duration <= 0 ? 1 : Math.Min(1, elapsed / duration);
            set(ease == Ease.Linear ? t : ease == Ease.OutSine ? Mathf.Sin(t * Mathf.PI / 2) : t * (2 - t));
            if (t < 1)
            {
                return false;
            }
            onComplete?.Invoke();
            return true;
        }
    }

    public class Sequence : Tween
    {
        List<Tween> items = new List<Tween>();

        public Sequence Append(Tween tween)
        {
            DOTween.running.Remove(tween);
            items.Add(tween);
            return this;
        }

        public Sequence AppendCallback(TweenCallback callback)
        {
            items.Add(new Tween { onComplete = callback });
            return this;
        }

        internal override bool Advance(float dt)
        {
            while (items.Count > 0 && items[0].Advance(dt))
            {
                items.RemoveAt(0);
                dt = 0;
            }
            return items.Count == 0;
        }
    }

    public static class DOTween
    {
        internal static List<Tween> running = new List<Tween>();

        public static Sequence Sequence()
        {
            Sequence sequence = new Sequence();
            running.Add(sequence);
            return sequence;
        }

        internal static Tween To(object target, Func<Vector3> get, Action<Vector3> set, Vector3 end, float duration)
        {
            Tween tween = new Tween { target = target, duration = duration };
            tween.begin = () =>
            {
                Vector3 start = get();
                tween.length = (end - start).magnitude;
                return t => set(start + (end - start) * t);
            };
            running.Add(tween);
            return tween;
        }

        internal static void Step(float dt)
        {
            foreach (Tween tween in running.ToArray())
            {
                if (!tween.killed && tween.Advance(dt))
                {
                    running.Remove(tween);
                }
            }
        }

        internal static int Kill(object target)
        {
            List<Tween> found = running.FindAll(t => t.target == target);
            found.ForEach(t => t.killed = true);
            return running.RemoveAll(found.Contains);
        }
    }

    public static class ShortcutExtensions
    {
        /// <summary>
        /// The snapping argument is ignored here, while DOTween would round the tweened values to
        /// whole numbers.
        /// </summary>
        public static Tween DOMove(this Transform t, Vector3 end, float duration, bool snapping = false)
        {
            return DOTween.To(t, () => t.position, v => t.position = v, end, duration);
        }

        public static Tween DOLocalMove(this Transform t, Vector3 end, float duration, bool snapping = false)
        {
            return DOTween.To(t, () => t.localPosition, v => t.localPosition = v, end, duration);
        }

        public static Tween DOScale(this Transform t, Vector3 end, float duration)
        {
            return DOTween.To(t, () => t.localScale, v => t.localScale = v, end, duration);
        }

        public static Tween DOFade(this Material m, float end, float duration)
        {
            return DOTween.To(m, () => Vector3.one * m.color.a, v => m.color = new Color(m.color.r, m.color.g, m.color.b, v.x), Vector3.one * end, duration);
        }

        /// <summary>
        /// Unlike DOTween, complete is ignored. Matching tweens are always dropped without reaching
        /// their end values or firing OnComplete.
        /// </summary>
        public static int DOKill(this Component target, bool complete = false)
        {
            return DOTween.Kill(target);
        }
    }
}
