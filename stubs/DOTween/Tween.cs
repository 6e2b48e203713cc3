// Stand-in for DOTween: tweens that move, scale, rotate, fade and follow paths on the stand-in
// engine's simulated time, written from what the scripts call.
using System;
using System.Collections.Generic;
using System.Linq;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease { Linear = 1, InSine = 2, OutQuad = 6, OutExpo = 18, InOutExpo = 19, OutElastic = 27 }

    public enum PathType { Linear = 0 }

    public enum PathMode { Full3D = 1 }

    public enum RotateMode { Fast = 0 }

    public delegate void TweenCallback();

    public abstract class Tween
    {
        internal object target;
        public object id;
        internal float duration, delay, elapsed, delayElapsed;
        internal Ease ease = Ease.OutQuad;
        internal bool playing = true, backwards, completed, killed, started, autoKill = true;
        internal TweenCallback onComplete;

        protected Tween() { DOTween.tweens.Add(this); }

        protected abstract void Init();
        protected abstract void Apply(float eased);

        internal bool TargetGone { get { return target is UnityEngine.Object o && !o; } }

        internal void Update(float dt)
        {
            if (killed || !playing) return;
            if (TargetGone) { Kill(); return; }
            if (!backwards && delayElapsed < delay)
            {
                delayElapsed += dt;
                if (delayElapsed < delay) return;
                dt = delayElapsed - delay;
            }
            ForceInit();
            elapsed += backwards ? -dt : dt;
            if (!backwards && elapsed >= duration)
            {
                elapsed = duration;
                Apply(1f);
                playing = false;
                completed = true;
                onComplete?.Invoke();
                if (autoKill) Kill();
                return;
            }
            if (backwards && elapsed <= 0f)
            {
                elapsed = 0f;
                Apply(0f);
                playing = false;
                return;
            }
            Apply(EaseCurve.Evaluate(ease, elapsed / duration));
        }

        public void ForceInit()
        {
            if (started) return;
            started = true;
            Init();
        }

        public void Rewind(bool includeDelay = true)
        {
            if (started) Apply(0f);
            elapsed = 0f;
            playing = false;
            completed = false;
            if (includeDelay) delayElapsed = 0f;
        }

        public void PlayForward()
        {
            backwards = false;
            if (!completed) playing = true;
        }

        public void PlayBackwards()
        {
            backwards = true;
            completed = false;
            playing = true;
        }

        public bool IsPlaying() { return playing && !killed; }

        public void Kill(bool complete = false)
        {
            if (killed) return;
            if (complete && !completed)
            {
                ForceInit();
                Apply(1f);
                completed = true;
                onComplete?.Invoke();
            }
            killed = true;
            playing = false;
            DOTween.tweens.Remove(this);
        }

        public CustomYieldInstruction WaitForCompletion() { return new WaitForCompletionInstruction(this); }

        class WaitForCompletionInstruction : CustomYieldInstruction
        {
            readonly Tween tween;
            public WaitForCompletionInstruction(Tween tween) { this.tween = tween; }
            public override bool keepWaiting { get { return !tween.killed && !tween.completed; } }
        }
    }

    public class Tweener : Tween
    {
        readonly Action init;
        readonly Action<float> apply;

        internal Tweener(object target, float duration, Action init, Action<float> apply)
        {
            this.target = target;
            this.duration = duration;
            this.init = init;
            this.apply = apply;
        }

        protected override void Init() { init(); }
        protected override void Apply(float eased) { apply(eased); }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> tweens = new List<Tween>();

        static DOTween()
        {
            EngineLoop.TweenStep += dt => { foreach (var t in tweens.ToList()) EngineLoop.Guard(() => t.Update(dt)); };
            EngineLoop.Cleared += () => KillAll();
        }

        public static TweenerCore<float, float, FloatOptions> To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
        {
            float from = 0f;
            return new TweenerCore<float, float, FloatOptions>(null, duration, () => from = getter(), e => setter(from + (endValue - from) * e));
        }

        public static int KillAll(bool complete = false)
        {
            var all = tweens.ToList();
            foreach (var t in all) t.Kill(complete);
            return all.Count;
        }

        public static List<Tween> TweensById(object id)
        {
            return tweens.Where(t => Equals(t.id, id)).ToList();
        }

        internal static int Kill(object target, bool complete)
        {
            var mine = tweens.Where(t => ReferenceEquals(t.target, target)).ToList();
            foreach (var t in mine) t.Kill(complete);
            return mine.Count;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
        public static T Play<T>(this T t) where T : Tween { t.playing = !t.killed && !t.completed; return t; }
        public static T Pause<T>(this T t) where T : Tween { t.playing = false; return t; }

        /// <summary>On a path tween: turns the target toward where it goes.</summary>
        public static Tweener SetLookAt(this Tweener t, float lookAhead)
        {
            // The lookAhead argument is ignored in this stub, unlike DOTween, which aims the
            // target at a point that far ahead along the path. Here the target instead faces along
            // the segment it is on, turned about z only, and only on a path tween.
            if (t is PathTweener p) p.lookAt = true;
            return t;
        }
    }

    internal class PathTweener : Tweener
    {
        internal bool lookAt;

        internal PathTweener(Transform target, Vector3[] path, float duration) : base(target, duration, () => { }, null)
        {
            var points = new List<Vector3> { target.position };
            points.AddRange(path);
            var lengths = new float[points.Count];
            for (int i = 1; i < points.Count; i++) lengths[i] = lengths[i - 1] + Vector3.Distance(points[i - 1], points[i]);
            float total = lengths[points.Count - 1];
            applyAt = e =>
            {
                float d = e * total;
                int i = 1;
                while (i < points.Count - 1 && lengths[i] < d) i++;
                float span = lengths[i] - lengths[i - 1];
                var from = points[i - 1];
                var to = points[i];
                target.position = Vector3.Lerp(from, to, span <= 0 ? 1f : (d - lengths[i - 1]) / span);
                if (lookAt && span > 0)
                    target.rotation = Quaternion.Euler(new Vector3(0, 0, (float)(Math.Atan2(to.y - from.y, to.x - from.x) * 180 / Math.PI)));
            };
        }

        readonly Action<float> applyAt;
        protected override void Apply(float eased) { applyAt(eased); }
    }

    static class EaseCurve
    {
        internal static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InSine: return 1f - (float)Math.Cos(t * Math.PI / 2);
                case Ease.OutExpo: return t >= 1f ? 1f : 1f - (float)Math.Pow(2, -10 * t);
                case Ease.InOutExpo:
                    if (t <= 0f) return 0f;
                    if (t >= 1f) return 1f;
                    return t < 0.5f ? (float)Math.Pow(2, 20 * t - 10) / 2 : (2 - (float)Math.Pow(2, -20 * t + 10)) / 2;
                case Ease.OutElastic:
                    if (t <= 0f) return 0f;
                    if (t >= 1f) return 1f;
                    return (float)(Math.Pow(2, -10 * t) * Math.Sin((t * 10 - 0.75) * (2 * Math.PI / 3)) + 1);
                default: return 1f - (1f - t) * (1f - t);
            }
        }
    }
}

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T value);

    public class TweenerCore<T1, T2, TPlugOptions> : Tweener
    {
        internal TweenerCore(object target, float duration, Action init, Action<float> apply) : base(target, duration, init, apply) { }
    }
}

namespace DG.Tweening.Plugins.Options
{
    public struct FloatOptions { }
}
