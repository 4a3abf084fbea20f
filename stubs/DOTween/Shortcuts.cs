// Replacement for DOTween's shortcuts: Transform and Camera (core), Image.DOColor and Text.DOText (UI module), Transform.DOSpiral (Pro).
using System;
using DG.Tweening.Core;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    static class Tweens
    {
        static float L(float a, float b, float p) { return a * (1 - p) + b * p; }
        static float S(float f, bool snap) { return snap ? (float)Math.Round(f) : f; }
        static Vector3 S(Vector3 v, bool snap) { return new Vector3(S(v.x, snap), S(v.y, snap), S(v.z, snap)); }
        internal static float Axis(Vector3 v, int i) { return i == 0 ? v.x : i == 1 ? v.y : v.z; }
        internal static Vector3 WithAxis(Vector3 v, int i, float f)
        {
            if (i == 0) v.x = f;
            else if (i == 1) v.y = f;
            else v.z = f;
            return v;
        }
        static float Wrap(float d)
        {
            d %= 360;
            return d > 180 ? d - 360 : d < -180 ? d + 360 : d;
        }
        static Vector3 Turn(Vector3 a, Vector3 b, bool relative)
        {
            return relative ? b - a : new Vector3(Wrap(b.x - a.x), Wrap(b.y - a.y), Wrap(b.z - a.z));
        }
        internal static TweenerCore<Vector3, Vector3, VectorOptions> Vector(object target, DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 end, float duration, int axis = -1, bool snap = false)
        {
            var t = new TweenerCore<Vector3, Vector3, VectorOptions>(getter, setter, end, duration) { target = target };
            t.toStart = v => v;
            t.add = (a, b) => a + b;
            t.length = (a, b) => axis < 0 ? (b - a).magnitude : Math.Abs(Axis(b, axis) - Axis(a, axis));
            t.eval = (a, b, p) => axis < 0 ? S(new Vector3(L(a.x, b.x, p), L(a.y, b.y, p), L(a.z, b.z, p)), snap)
                : WithAxis(getter(), axis, S(L(Axis(a, axis), Axis(b, axis), p), snap));
            return t;
        }
        internal static TweenerCore<Vector3, Vector3, VectorOptions> Move(Transform tr, bool local, Vector3 end, float duration, int axis, bool snap)
        {
            return Vector(tr, () => local ? tr.localPosition : tr.position, v => { if (local) tr.localPosition = v; else tr.position = v; }, end, duration, axis, snap);
        }
        internal static TweenerCore<Vector3, Vector3, VectorOptions> Scale(Transform tr, Vector3 end, float duration, int axis)
        {
            return Vector(tr, () => tr.localScale, v => tr.localScale = v, end, duration, axis);
        }
        internal static Tweener Blendable(Transform tr, bool local, Vector3 by, float duration, bool snap)
        {
            Vector3 last = Vector3.zero;
            return Vector(tr, () => last, v =>
            {
                Vector3 d = v - last;
                last = v;
                if (local) tr.localPosition += d;
                else tr.position += d;
            }, by, duration, -1, snap);
        }
        internal static TweenerCore<Quaternion, Vector3, QuaternionOptions> Rotate(Transform tr, bool local, Vector3 end, float duration)
        {
            var t = new TweenerCore<Quaternion, Vector3, QuaternionOptions>(() => local ? tr.localRotation : tr.rotation,
                q => { if (local) tr.localRotation = q; else tr.rotation = q; }, end, duration) { target = tr };
            t.toStart = q => q.eulerAngles;
            t.add = (a, b) => a + b;
            t.length = (a, b) => Turn(a, b, t.relative).magnitude;
            t.eval = (a, b, p) => Quaternion.Euler(a + Turn(a, b, t.relative) * p);
            return t;
        }
        internal static TweenerCore<Quaternion, Quaternion, NoOptions> RotateTo(Transform tr, bool local, Quaternion end, float duration)
        {
            var t = new TweenerCore<Quaternion, Quaternion, NoOptions>(() => local ? tr.localRotation : tr.rotation,
                q => { if (local) tr.localRotation = q; else tr.rotation = q; }, end, duration) { target = tr };
            t.toStart = q => q;
            t.add = (a, b) => a * b;
            t.length = (a, b) => Quaternion.Angle(a, b);
            t.eval = (a, b, p) => Quaternion.SlerpUnclamped(a, b, p);
            return t;
        }
        internal static Tweener Punch(Transform tr, DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 punch, float duration, int vibrato, float elasticity, bool snap = false)
        {
            int n = Math.Max(2, (int)(vibrato * duration));
            float el = Math.Clamp(elasticity, 0f, 1f);
            var t = new TweenerCore<Vector3, Vector3, VectorOptions>(getter, setter, punch, duration) { target = tr };
            t.toStart = v => v;
            t.eval = (a, b, p) =>
            {
                if (p <= 0 || p >= 1) return a;
                float w = (float)Math.Sin(Math.PI * n * p) * (1 - p);
                return S(a + b * (w < 0 ? w * el : w), snap);
            };
            return t;
        }
        internal static Tweener Shake(Camera cam, bool rotation, float duration, float strength, int vibrato, float randomness, bool fadeOut)
        {
            Transform tr = cam.transform;
            int n = Math.Max(2, (int)(vibrato * duration));
            var pts = new Vector3[n];
            var t = new TweenerCore<Vector3, Vector3, VectorOptions>(() => rotation ? tr.localEulerAngles : tr.localPosition,
                v => { if (rotation) tr.localRotation = Quaternion.Euler(v); else tr.localPosition = v; }, Vector3.zero, duration) { target = cam };
            t.toStart = v =>
            {
                float ang = UnityEngine.Random.Range(0f, 360f);
                for (int i = 0; i < n - 1; i++)
                {
                    float k = fadeOut ? strength * (1 - (float)i / (n - 1)) : strength;
                    ang += 180 + UnityEngine.Random.Range(-randomness, randomness);
                    double r = ang * Math.PI / 180;
                    pts[i] = rotation ? new Vector3(UnityEngine.Random.Range(-k, k), UnityEngine.Random.Range(-k, k), UnityEngine.Random.Range(-k, k))
                        : new Vector3((float)Math.Cos(r) * k, (float)Math.Sin(r) * k, 0);
                }
                return v;
            };
            t.eval = (a, b, p) =>
            {
                if (p <= 0 || p >= 1) return a;
                float f = p * n;
                int i = Math.Min((int)f, n - 1);
                return a + (i == 0 ? Vector3.zero : pts[i - 1]) * (1 - (f - i)) + pts[i] * (f - i);
            };
            return t;
        }
        internal static Tweener Spiral(Transform tr, float duration, Vector3 axis, SpiralMode mode, float speed, float frequency, float depth, bool snap)
        {
            Vector3 n = axis.normalized;
            Vector3 u = Vector3.Cross(n, Math.Abs(n.x) < 0.9f ? new Vector3(1, 0, 0) : new Vector3(0, 1, 0)).normalized;
            Vector3 w = Vector3.Cross(n, u);
            var t = new TweenerCore<Vector3, Vector3, VectorOptions>(() => tr.localPosition, v => tr.localPosition = v, Vector3.zero, duration) { target = tr };
            t.toStart = v => v;
            t.eval = (a, b, p) =>
            {
                float e = p * t.duration;
                float r = speed * (mode == SpiralMode.ExpandThenContract && p > 0.5f ? t.duration - e : e);
                return S(a + u * ((float)Math.Cos(frequency * e) * r) + w * ((float)Math.Sin(frequency * e) * r) + n * (depth * e), snap);
            };
            return t;
        }
        internal static TweenerCore<Color, Color, ColorOptions> ToColor(object target, DOGetter<Color> getter, DOSetter<Color> setter, Color end, float duration, bool alphaOnly)
        {
            var t = new TweenerCore<Color, Color, ColorOptions>(getter, setter, end, duration) { target = target };
            t.toStart = c => c;
            t.eval = (a, b, p) =>
            {
                Color c = alphaOnly ? getter() : new Color(L(a.r, b.r, p), L(a.g, b.g, p), L(a.b, b.b, p));
                c.a = L(a.a, b.a, p);
                return c;
            };
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        static Vector3 On(int axis, float f) { return Tweens.WithAxis(Vector3.zero, axis, f); }
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Tweens.Move(target, false, endValue, duration, -1, snapping);
        }
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Tweens.Move(target, false, On(0, endValue), duration, 0, snapping);
        }
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Tweens.Move(target, false, On(1, endValue), duration, 1, snapping);
        }
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOMoveZ(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Tweens.Move(target, false, On(2, endValue), duration, 2, snapping);
        }
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Tweens.Move(target, true, endValue, duration, -1, snapping);
        }
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMoveX(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Tweens.Move(target, true, On(0, endValue), duration, 0, snapping);
        }
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Tweens.Move(target, true, On(1, endValue), duration, 1, snapping);
        }
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOLocalMoveZ(this Transform target, float endValue, float duration, bool snapping = false)
        {
            return Tweens.Move(target, true, On(2, endValue), duration, 2, snapping);
        }
        public static Tweener DOBlendableMoveBy(this Transform target, Vector3 byValue, float duration, bool snapping = false)
        {
            return Tweens.Blendable(target, false, byValue, duration, snapping);
        }
        public static Tweener DOBlendableLocalMoveBy(this Transform target, Vector3 byValue, float duration, bool snapping = false)
        {
            return Tweens.Blendable(target, true, byValue, duration, snapping);
        }
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return Tweens.Scale(target, endValue, duration, -1);
        }
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScale(this Transform target, float endValue, float duration)
        {
            return Tweens.Scale(target, new Vector3(endValue, endValue, endValue), duration, -1);
        }
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScaleX(this Transform target, float endValue, float duration)
        {
            return Tweens.Scale(target, On(0, endValue), duration, 0);
        }
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScaleY(this Transform target, float endValue, float duration)
        {
            return Tweens.Scale(target, On(1, endValue), duration, 1);
        }
        public static TweenerCore<Vector3, Vector3, VectorOptions> DOScaleZ(this Transform target, float endValue, float duration)
        {
            return Tweens.Scale(target, On(2, endValue), duration, 2);
        }
        public static TweenerCore<Quaternion, Vector3, QuaternionOptions> DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Tweens.Rotate(target, false, endValue, duration);
        }
        public static TweenerCore<Quaternion, Vector3, QuaternionOptions> DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Tweens.Rotate(target, true, endValue, duration);
        }
        public static TweenerCore<Quaternion, Quaternion, NoOptions> DORotateQuaternion(this Transform target, Quaternion endValue, float duration)
        {
            return Tweens.RotateTo(target, false, endValue, duration);
        }
        public static TweenerCore<Quaternion, Quaternion, NoOptions> DOLocalRotateQuaternion(this Transform target, Quaternion endValue, float duration)
        {
            return Tweens.RotateTo(target, true, endValue, duration);
        }
        public static Tweener DOPunchPosition(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1, bool snapping = false)
        {
            return Tweens.Punch(target, () => target.localPosition, v => target.localPosition = v, punch, duration, vibrato, elasticity, snapping);
        }
        public static Tweener DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1)
        {
            return Tweens.Punch(target, () => target.localScale, v => target.localScale = v, punch, duration, vibrato, elasticity);
        }
        public static Tweener DOPunchRotation(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1)
        {
            return Tweens.Punch(target, () => target.localEulerAngles, v => target.localRotation = Quaternion.Euler(v), punch, duration, vibrato, elasticity);
        }
        public static Tweener DOShakePosition(this Camera target, float duration, float strength = 3, int vibrato = 10, float randomness = 90, bool fadeOut = true)
        {
            return Tweens.Shake(target, false, duration, strength, vibrato, randomness, fadeOut);
        }
        public static Tweener DOShakeRotation(this Camera target, float duration, float strength = 90, int vibrato = 10, float randomness = 90, bool fadeOut = true)
        {
            return Tweens.Shake(target, true, duration, strength, vibrato, randomness, fadeOut);
        }
    }

    public static class DOTweenModuleUI
    {
        public static TweenerCore<Color, Color, ColorOptions> DOColor(this Image target, Color endValue, float duration)
        {
            return Tweens.ToColor(target, () => target.color, c => target.color = c, endValue, duration, false);
        }
        /// <summary>
        /// richTextEnabled, scrambleMode and scrambleChars are ignored, so rich-text tags are
        /// revealed character by character as plain text; DOTween, with richTextEnabled true,
        /// interprets the tags while animating.
        /// </summary>
        public static TweenerCore<string, string, StringOptions> DOText(this Text target, string endValue, float duration, bool richTextEnabled = true, ScrambleMode scrambleMode = ScrambleMode.None, string scrambleChars = null)
        {
            var t = new TweenerCore<string, string, StringOptions>(() => target.text, s => target.text = s, endValue ?? "", duration) { target = target };
            t.toStart = s => s ?? "";
            t.length = (a, b) => b.Length;
            t.eval = (a, b, p) =>
            {
                int n = Math.Clamp((int)Math.Round(b.Length * p), 0, b.Length);
                return b.Substring(0, n) + (a.Length > n ? a.Substring(n) : "");
            };
            return t;
        }
    }

    public static class DOTweenProShortcuts
    {
        public static Tweener DOSpiral(this Transform target, float duration, Vector3? axis = null, SpiralMode mode = SpiralMode.Expand, float speed = 1, float frequency = 10, float depth = 0, bool snapping = false)
        {
            return Tweens.Spiral(target, duration, axis ?? new Vector3(0, 0, 1), mode, speed, frequency, depth, snapping);
        }
    }
}
