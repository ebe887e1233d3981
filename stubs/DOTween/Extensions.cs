// Stands in for DOTween (DG.Tweening): the settings, control and shortcut extension methods
// (TweenSettingsExtensions, TweenExtensions, ShortcutExtensions and the UI module's DOTweenModuleUI).
using System;
using DG.Tweening.Plugins.Options;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion = true) where T : Tween
        {
            t.autoKill = autoKillOnCompletion;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            t.loops = loops < -1 ? -1 : loops == 0 ? 1 : loops;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.loopType = loopType;
            return t.SetLoops(loops);
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        public static T SetRelative<T>(this T t) where T : Tween => t.SetRelative(true);

        public static T SetRelative<T>(this T t, bool isRelative) where T : Tween
        {
            t.relative = isRelative;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            t.delayElapsed = 0f;
            return t;
        }

        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween { t.onStart = action; return t; }

        public static T OnPlay<T>(this T t, TweenCallback action) where T : Tween { t.onPlay = action; return t; }

        public static T OnStepComplete<T>(this T t, TweenCallback action) where T : Tween { t.onStepComplete = action; return t; }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }

        public static Sequence Append(this Sequence s, Tween t)
        {
            s.Add(s.duration, t);
            return s;
        }

        public static Sequence Insert(this Sequence s, float atPosition, Tween t)
        {
            s.Add(atPosition, t);
            return s;
        }
    }

    public static class TweenExtensions
    {
        // Controls act on live top-level tweens only; a nested tween is driven by its sequence.
        static bool Controllable(Tween t) => t != null && t.alive && t.sequence == null;

        public static T Pause<T>(this T t) where T : Tween
        {
            if (Controllable(t)) t.playing = false;
            return t;
        }

        /// <summary>
        /// DOTween's Restart also takes a changeDelayTo argument; this stub has only includeDelay.
        /// </summary>
        public static void Restart(this Tween t, bool includeDelay = true)
        {
            if (!Controllable(t)) return;
            if (t.TargetGone) { DOTween.Drop(t); return; }
            if (!t.startupDone) { t.startupDone = true; t.Startup(); }
            t.Rewind();
            t.delayElapsed = includeDelay ? 0f : t.delay;
            t.playing = true;
        }

        public static bool IsPlaying(this Tween t) => t.alive && t.playing && !t.complete;

        public static void Kill(this Tween t)
        {
            if (!Controllable(t)) return;
            DOTween.Drop(t);
        }

        // Jumps to the end (callbacks included); no effect on infinite loops.
        public static void Complete(this Tween t)
        {
            if (!Controllable(t) || t.loops < 0 || t.complete) return;
            if (t.TargetGone) { DOTween.Drop(t); return; }
            t.Begin();
            if (t.alive) t.Goto(t.FullDuration);
        }

        /// <summary>
        /// Returns a CustomYieldInstruction here, while DOTween returns a YieldInstruction from a
        /// coroutine it starts; both stop waiting once the tween completes or is killed.
        /// </summary>
        public static CustomYieldInstruction WaitForCompletion(this Tween t) => new WaitForTween(t);

        class WaitForTween : CustomYieldInstruction
        {
            readonly Tween tween;

            public WaitForTween(Tween t) { tween = t; }

            public override bool keepWaiting => tween.alive && !tween.complete;
        }
    }

    // Builds the tweens behind the shortcuts: each reads its start value when the tween starts.
    static class Make
    {
        internal static Tweener Vector(UnityEngine.Object target, float duration, Func<Vector3> get, Action<Vector3> set,
            Vector3 end, VectorOptions options)
        {
            return new Tweener(target, duration, t =>
            {
                Vector3 s = get();
                Vector3 d = t.relative ? end : new Vector3(end.x - s.x, end.y - s.y, end.z - s.z);
                if (options.shortWay) d = new Vector3(Wrap(d.x), Wrap(d.y), Wrap(d.z));
                return r => set(new Vector3(options.Snap(s.x + d.x * r), options.Snap(s.y + d.y * r), options.Snap(s.z + d.z * r)));
            });
        }

        internal static Tweener Float(UnityEngine.Object target, float duration, Func<float> get, Action<float> set, float end)
        {
            return new Tweener(target, duration, t =>
            {
                float s = get(), d = t.relative ? end : end - s;
                return r => set(s + d * r);
            });
        }

        internal static Tweener ColorTo(Graphic g, Color end, float duration)
        {
            return new Tweener(g, duration, t =>
            {
                Color s = g.color;
                Color d = t.relative ? end : new Color(end.r - s.r, end.g - s.g, end.b - s.b, end.a - s.a);
                return r => g.color = new Color(s.r + d.r * r, s.g + d.g * r, s.b + d.b * r, s.a + d.a * r);
            });
        }

        static float Wrap(float angle)
        {
            angle %= 360f;
            return angle > 180f ? angle - 360f : angle < -180f ? angle + 360f : angle;
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
            => Make.Vector(target, duration, () => target.localScale, v => target.localScale = v, endValue, default);

        // FastBeyond360 turns the whole way given; Fast takes the short way on each axis.
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
            => Make.Vector(target, duration, () => target.eulerAngles, v => target.eulerAngles = v, endValue,
                new VectorOptions { shortWay = mode == RotateMode.Fast });

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
            => Make.Vector(target, duration, () => target.position, v => target.position = v, endValue, default);

        public static Tweener DOMoveX(this Transform target, float endValue, float duration)
            => Make.Float(target, duration, () => target.position.x, x =>
            {
                Vector3 p = target.position;
                target.position = new Vector3(x, p.y, p.z);
            }, endValue);
    }

    public static class DOTweenModuleUI
    {
        static readonly System.Random random = new System.Random();

        public static Tweener DOColor(this Image target, Color endValue, float duration) => Make.ColorTo(target, endValue, duration);

        public static Tweener DOColor(this Text target, Color endValue, float duration) => Make.ColorTo(target, endValue, duration);

        public static Tweener DOAnchorPosX(this RectTransform target, float endValue, float duration)
            => Make.Float(target, duration, () => target.anchoredPosition.x,
                x => target.anchoredPosition = new Vector2(x, target.anchoredPosition.y), endValue);

        public static Tweener DOAnchorPosY(this RectTransform target, float endValue, float duration)
            => Make.Float(target, duration, () => target.anchoredPosition.y,
                y => target.anchoredPosition = new Vector2(target.anchoredPosition.x, y), endValue);

        // A path through vibrato-per-second random offsets around the start (shrinking when fadeOut) back to the start.
        public static Tweener DOShakeAnchorPos(this RectTransform target, float duration, Vector2 strength, int vibrato = 10,
            float randomness = 90, bool snapping = false, bool fadeOut = true)
        {
            return new Tweener(target, duration, t =>
            {
                Vector2 s = target.anchoredPosition;
                var options = new VectorOptions { snapping = snapping };
                int n = Math.Max(2, (int)(vibrato * duration));
                var px = new float[n + 1];
                var py = new float[n + 1];
                double angle = random.NextDouble() * 360.0;
                for (int i = 1; i < n; i++)
                {
                    float k = fadeOut ? 1f - (float)(i - 1) / n : 1f;
                    px[i] = (float)Math.Cos(angle * Math.PI / 180.0) * strength.x * k;
                    py[i] = (float)Math.Sin(angle * Math.PI / 180.0) * strength.y * k;
                    angle += 180.0 + (random.NextDouble() * 2.0 - 1.0) * randomness;
                }
                return r =>
                {
                    float f = Math.Clamp(r, 0f, 1f) * n;
                    int i = Math.Min((int)f, n - 1);
                    float u = f - i;
                    target.anchoredPosition = new Vector2(options.Snap(s.x + px[i] + (px[i + 1] - px[i]) * u),
                        options.Snap(s.y + py[i] + (py[i + 1] - py[i]) * u));
                };
            });
        }
    }
}

namespace DG.Tweening.Plugins.Options
{
    // How a vector tween writes its values: rounded to whole numbers, and for rotations the short way round.
    struct VectorOptions
    {
        internal bool snapping, shortWay;

        internal float Snap(float v) => snapping ? (float)Math.Round(v) : v;
    }
}
