// Stand-in for DOTween (DG.Tweening): local move and rotate tweens on game time, with eases and
// OnComplete, updated once a frame by the engine stand-in's loop.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// Only three eases exist here, while DOTween offers many more, such as InSine and OutBounce.
    /// </summary>
    public enum Ease { Linear, OutSine, OutQuad }

    /// <summary>
    /// RotateMode holds only Fast here. DOTween also has FastBeyond360, WorldAxisAdd and
    /// LocalAxisAdd.
    /// </summary>
    public enum RotateMode { Fast }

    public class Tween
    {
        static readonly List<Tween> running = new List<Tween>();
        static int hookedReset = -1;

        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onComplete;
        readonly float duration;
        readonly Action<float> apply;
        readonly Action begin;
        float elapsed;
        bool begun;

        internal Tween(float duration, Action begin, Action<float> apply)
        {
            this.duration = duration;
            this.begin = begin;
            this.apply = apply;
            if (hookedReset != EngineLoop.resetCount)
            {
                running.Clear();
                EngineLoop.LateFrame += UpdateAll;
                hookedReset = EngineLoop.resetCount;
            }
            running.Add(this);
        }

        static void UpdateAll()
        {
            foreach (var t in running.ToArray())
            {
                if (t.Update(Time.deltaTime)) running.Remove(t);
            }
        }

        bool Update(float dt)
        {
            if (!begun)
            {
                begun = true;
                begin();
            }
            elapsed += dt;
            float t = duration <= 0 ? 1 : Math.Min(1, elapsed / duration);
            apply(Evaluate(t));
            if (t < 1) return false;
            onComplete?.Invoke();
            return true;
        }

        float Evaluate(float t)
        {
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.OutSine: return (float)Math.Sin(t * Math.PI / 2);
                default: return 1 - (1 - t) * (1 - t);
            }
        }
    }

    public class Tweener : Tween
    {
        internal Tweener(float duration, Action begin, Action<float> apply) : base(duration, begin, apply)
        {
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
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
        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = default;
            return new Tweener(duration, () => from = target.localPosition,
                t => target.localPosition = Vector3.LerpUnclamped(from, endValue, t));
        }

        /// <summary>Turns each angle the short way round.</summary>
        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            Vector3 from = default, delta = default;
            return new Tweener(duration, () =>
            {
                from = target.localEulerAngles;
                delta = new Vector3(Short(endValue.x - from.x), Short(endValue.y - from.y), Short(endValue.z - from.z));
            }, t => target.localEulerAngles = from + delta * t);
        }

        static float Short(float d)
        {
            d %= 360f;
            return d > 180 ? d - 360 : d < -180 ? d + 360 : d;
        }
    }
}
