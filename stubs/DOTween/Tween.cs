// Replacement for DOTween's core: Tween/Tweener/TweenerCore, the hidden "[DOTween]" runner, DOTween.Init/To/ToAlpha, settings and controls.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();
    public enum Ease { Linear, OutQuad, OutElastic, InOutBack, OutBounce }
    public enum LoopType { Restart, Yoyo }
    public enum UpdateType { Normal, Fixed }
    public enum LinkBehaviour { KillOnDestroy }
    public enum LogBehaviour { Default }
    public enum RotateMode { Fast }
    public enum ScrambleMode { None }
    public enum SpiralMode { Expand, ExpandThenContract }
    public interface IDOTweenInit { }

    public abstract class Tween
    {
        internal float duration, delay, elapsed, waited;
        internal int loops = 1;
        internal LoopType loopType;
        internal Ease ease = Ease.OutQuad;
        internal AnimationCurve curve;
        internal bool relative, speedBased, independent, started, active = true;
        internal UpdateType updateType;
        internal GameObject link;
        internal object target;
        internal TweenCallback onComplete;
        internal Tween(float duration)
        {
            this.duration = duration;
            DOTween.Add(this);
        }
        internal abstract void Startup();
        internal abstract void Apply(float p);
        internal void Advance(float dt)
        {
            if (((object)link != null && link == null) || (target is UnityEngine.Object o && o == null))
            {
                active = false;
                return;
            }
            if (!started)
            {
                waited += dt;
                if (waited < delay) return;
                dt = waited - delay;
                started = true;
                Startup();
            }
            elapsed += dt;
            int n = loops == 0 ? 1 : loops;
            int loop = duration > 0 ? (int)(elapsed / duration) : n < 0 ? 0 : n;
            if (n > 0 && loop >= n)
            {
                Finish();
                return;
            }
            float t = duration > 0 ? elapsed / duration - loop : 1;
            Apply(Evaluate(loopType == LoopType.Yoyo && loop % 2 == 1 ? 1 - t : t));
        }
        internal void Finish()
        {
            Apply(Evaluate(loopType == LoopType.Yoyo && loops > 1 && loops % 2 == 0 ? 0 : 1));
            active = false;
            if (onComplete != null) onComplete();
        }
        float Evaluate(float t)
        {
            if (curve != null) return curve.Evaluate(t);
            if (t <= 0) return 0;
            if (t >= 1) return 1;
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.OutQuad: return -t * (t - 2);
                case Ease.OutElastic: return (float)(Math.Pow(2, -10 * t) * Math.Sin((t - 0.075) * 2 * Math.PI / 0.3) + 1);
                case Ease.InOutBack:
                    const float s = 1.70158f * 1.525f;
                    t *= 2;
                    if (t < 1) return 0.5f * t * t * ((s + 1) * t - s);
                    t -= 2;
                    return 0.5f * (t * t * ((s + 1) * t + s) + 2);
                default:
                    if (t < 1 / 2.75f) return 7.5625f * t * t;
                    if (t < 2 / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
                    if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
                    t -= 2.625f / 2.75f;
                    return 7.5625f * t * t + 0.984375f;
            }
        }
    }

    public abstract class Tweener : Tween
    {
        internal Tweener(float duration) : base(duration) { }
    }

    public static class DOTween
    {
        static readonly List<Tween> tweens = new List<Tween>();
        static GameObject runner;
        sealed class Runner : MonoBehaviour
        {
            void Update() { Run(UpdateType.Normal); }
            void FixedUpdate() { Run(UpdateType.Fixed); }
        }
        sealed class Initializer : IDOTweenInit { }
        static void EnsureRunner()
        {
            if (runner != null) return;
            tweens.Clear();
            runner = new GameObject("[DOTween]");
            runner.AddComponent<Runner>();
            UnityEngine.Object.DontDestroyOnLoad(runner);
        }
        internal static void Add(Tween t)
        {
            EnsureRunner();
            tweens.Add(t);
        }
        static void Run(UpdateType type)
        {
            int count = tweens.Count;
            for (int i = 0; i < count; i++)
            {
                Tween t = tweens[i];
                if (!t.active || t.updateType != type) continue;
                float dt = type == UpdateType.Fixed ? Time.fixedDeltaTime : t.independent ? Time.unscaledDeltaTime : Time.deltaTime;
                try { t.Advance(dt); }
                catch (Exception e)
                {
                    t.active = false;
                    Debug.LogException(e);
                }
            }
            tweens.RemoveAll(t => !t.active);
        }
        /// <summary>
        /// All three arguments are ignored and only the runner is created; DOTween.Init applies the
        /// recycling, safe mode and log settings.
        /// </summary>
        public static IDOTweenInit Init(bool? recycleAllByDefault = null, bool? useSafeMode = null, LogBehaviour? logBehaviour = null)
        {
            EnsureRunner();
            return new Initializer();
        }
        public static TweenerCore<Color, Color, ColorOptions> To(DOGetter<Color> getter, DOSetter<Color> setter, Color endValue, float duration)
        {
            return Tweens.ToColor(null, getter, setter, endValue, duration, false);
        }
        public static TweenerCore<T1, T2, TPlugOptions> To<T1, T2, TPlugOptions>(ABSTweenPlugin<T1, T2, TPlugOptions> plugin, DOGetter<T1> getter, DOSetter<T1> setter, T2 endValue, float duration) where TPlugOptions : struct
        {
            var t = new TweenerCore<T1, T2, TPlugOptions>(getter, setter, endValue, duration);
            plugin.Setup(t);
            return t;
        }
        public static TweenerCore<Color, Color, ColorOptions> ToAlpha(DOGetter<Color> getter, DOSetter<Color> setter, float endValue, float duration)
        {
            return Tweens.ToColor(null, getter, setter, new Color(0, 0, 0, endValue), duration, true);
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            t.curve = null;
            return t;
        }
        public static T SetEase<T>(this T t, AnimationCurve animCurve) where T : Tween
        {
            t.curve = animCurve;
            return t;
        }
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.loops = loops;
            t.loopType = loopType;
            return t;
        }
        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            return t;
        }
        public static T SetRelative<T>(this T t, bool isRelative) where T : Tween
        {
            t.relative = isRelative;
            return t;
        }
        public static T SetSpeedBased<T>(this T t, bool isSpeedBased) where T : Tween
        {
            t.speedBased = isSpeedBased;
            return t;
        }
        public static T SetLink<T>(this T t, GameObject gameObject, LinkBehaviour behaviour = LinkBehaviour.KillOnDestroy) where T : Tween
        {
            t.link = gameObject;
            return t;
        }
        public static T SetTarget<T>(this T t, object target) where T : Tween
        {
            t.target = target;
            return t;
        }
        public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
        {
            t.independent = isIndependentUpdate;
            return t;
        }
        public static T SetUpdate<T>(this T t, UpdateType updateType) where T : Tween
        {
            t.updateType = updateType;
            return t;
        }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }

    public static class TweenExtensions
    {
        sealed class WaitForTween : CustomYieldInstruction
        {
            readonly Tween tween;
            public WaitForTween(Tween tween) { this.tween = tween; }
            public override bool keepWaiting { get { return tween.active; } }
        }
        /// <summary>
        /// Finishes even a tween with infinite loops, applying its end value and running
        /// onComplete; DOTween's Complete has no effect on infinitely looping tweens.
        /// </summary>
        public static void Complete(this Tween t)
        {
            if (!t.active) return;
            if (!t.started)
            {
                t.started = true;
                t.Startup();
            }
            t.Finish();
        }
        public static CustomYieldInstruction WaitForCompletion(this Tween t)
        {
            return new WaitForTween(t);
        }
    }
}

namespace DG.Tweening.Core
{
    public delegate T DOGetter<out T>();
    public delegate void DOSetter<in T>(T pNewValue);

    public class TweenerCore<T1, T2, TPlugOptions> : Tweener where TPlugOptions : struct
    {
        public TPlugOptions plugOptions;
        internal readonly DOGetter<T1> getter;
        internal readonly DOSetter<T1> setter;
        internal T2 startValue, endValue;
        internal Func<T1, T2> toStart;
        internal Func<T2, T2, T2> add;
        internal Func<T2, T2, float> length;
        internal Func<T2, T2, float, T1> eval;
        internal TweenerCore(DOGetter<T1> getter, DOSetter<T1> setter, T2 endValue, float duration) : base(duration)
        {
            this.getter = getter;
            this.setter = setter;
            this.endValue = endValue;
        }
        internal override void Startup()
        {
            startValue = toStart(getter());
            if (relative && add != null) endValue = add(startValue, endValue);
            if (speedBased && length != null) duration = duration > 0 ? length(startValue, endValue) / duration : 0;
        }
        internal override void Apply(float p)
        {
            setter(eval(startValue, endValue, p));
        }
    }
}
