// Stands in for DOTween (DG.Tweening): Tween, Tweener, Sequence, TweenCallback, the enums and the eases.
// Tweens interpolate for real, driven once a frame by the hidden updater in DOTween.cs.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    /// <summary>
    /// Each tween adds itself to DOTween's list when built; Sequence.Add takes a child off that
    /// list, so from then on only the parent moves it through Begin and Goto, and any tween whose
    /// target has been destroyed is dropped at its next update.
    /// </summary>
    public delegate void TweenCallback();

    /// <summary>
    /// This stub knows only these six eases; DOTween itself offers many more, such as the Elastic,
    /// Bounce and Expo families.
    /// </summary>
    public enum Ease { Linear, InOutSine, OutCubic, InBack, OutBack, OutQuad }

    /// <summary>
    /// DOTween also has Incremental, which this stub lacks.
    /// </summary>
    public enum LoopType { Restart, Yoyo }

    /// <summary>
    /// DOTween also has WorldAxisAdd and LocalAxisAdd, which this stub lacks.
    /// </summary>
    public enum RotateMode { Fast, FastBeyond360 }

    public abstract class Tween
    {
        internal UnityEngine.Object target;
        internal Sequence sequence;            // parent sequence that drives this tween, if any
        internal float seqStart;               // start time inside the parent sequence
        internal float seqLocal = -1;          // last local time rendered by the parent (-1 = not reached)
        internal bool alive = true, playing = true, complete, startupDone, playedOnce;
        internal bool autoKill = true, relative;
        internal int loops = 1, completedLoops, version;
        internal LoopType loopType;
        internal Ease ease;
        internal float duration, delay, delayElapsed, elapsed;
        internal TweenCallback onStart, onPlay, onStepComplete, onComplete;

        internal Tween(UnityEngine.Object target, float duration, Ease ease)
        {
            this.target = target;
            this.duration = Math.Max(0f, duration);
            this.ease = ease;
            DOTween.Add(this);
        }

        internal float FullDuration => duration * Math.Max(1, loops);

        internal virtual bool TargetGone => (object)target != null && target == null;

        internal abstract void Startup();

        // Sets the target for a time within one loop (0..duration).
        internal abstract void Render(float position);

        internal virtual void Rewind()
        {
            version++;
            elapsed = 0f;
            completedLoops = 0;
            complete = false;
            playedOnce = false;
        }

        internal static void Call(TweenCallback callback)
        {
            if (callback == null) return;
            try { callback(); }
            catch (Exception e) { Debug.LogException(e); }
        }

        // Captures the start values if needed and raises OnStart/OnPlay the first time it plays.
        internal void Begin()
        {
            if (!startupDone)
            {
                startupDone = true;
                Startup();
            }
            if (!playedOnce)
            {
                playedOnce = true;
                Call(onStart);
                // Here onPlay fires only on the first play after creation or a rewind; DOTween
                // also raises it each time a paused tween resumes.
                Call(onPlay);
            }
        }

        internal void Update(float dt)
        {
            if (!alive || !playing || complete) return;
            if (TargetGone) { DOTween.Drop(this); return; }
            if (delayElapsed < delay)
            {
                delayElapsed += dt;
                if (delayElapsed < delay) return;
                dt = delayElapsed - delay;
                delayElapsed = delay;
            }
            int v = version;
            Begin();
            if (alive && v == version) Goto(elapsed + dt);
        }

        // Moves to a total time t (delay excluded), raising OnStepComplete per finished loop and OnComplete at the end.
        internal void Goto(float t)
        {
            int v = version, newLoops;
            bool end = loops >= 0 && t >= duration * loops;
            if (end) newLoops = loops;
            else newLoops = duration > 0f ? (int)(t / duration) : completedLoops + 1;
            elapsed = t;
            if (newLoops < completedLoops) { completedLoops = newLoops; complete = false; }
            while (completedLoops < newLoops)
            {
                Render(loopType == LoopType.Yoyo && completedLoops % 2 == 1 ? 0f : duration);
                completedLoops++;
                Call(onStepComplete);
                if (!alive || v != version) return;
            }
            if (end)
            {
                complete = true;
                Call(onComplete);
                if (autoKill && sequence == null && alive && complete) DOTween.Drop(this);
                return;
            }
            float p = t - completedLoops * duration;
            Render(loopType == LoopType.Yoyo && completedLoops % 2 == 1 ? duration - p : p);
        }
    }

    public class Tweener : Tween
    {
        readonly Func<Tweener, Action<float>> capture;
        Action<float> apply;

        // capture reads the start value from the target and returns the setter for an eased ratio (0 = start).
        internal Tweener(UnityEngine.Object target, float duration, Func<Tweener, Action<float>> capture)
            : base(target, duration, Ease.OutQuad)
        {
            this.capture = capture;
        }

        internal override void Startup() => apply = capture(this);

        internal override void Render(float position)
        {
            if (apply != null && !TargetGone)
                apply(duration > 0f ? Eases.Evaluate(ease, position / duration) : 1f);
        }

        internal override void Rewind()
        {
            base.Rewind();
            if (apply != null && !TargetGone) apply(0f);
        }
    }

    public class Sequence : Tween
    {
        internal readonly List<Tween> children = new List<Tween>();
        float playhead;

        internal Sequence() : base(null, 0f, Ease.Linear) { }

        internal override bool TargetGone => children.Exists(c => c.TargetGone);

        internal void Add(float atPosition, Tween t)
        {
            if (t == null || !t.alive || t.sequence != null || t == this) return;
            DOTween.tweens.Remove(t);
            t.sequence = this;
            if (t.loops < 0) t.loops = 1;
            t.seqStart = atPosition + t.delay;  // a nested tween's delay becomes a gap before it
            t.delay = 0f;
            children.Add(t);
            duration = Math.Max(duration, t.seqStart + t.FullDuration);
        }

        internal override void Startup() { }

        // Moves the playhead; children are visited in order going forward and in reverse going back.
        internal override void Render(float position)
        {
            float pos = duration > 0f ? Eases.Evaluate(ease, position / duration) * duration : position;
            bool back = pos < playhead;
            playhead = pos;
            int v = version;
            for (int k = 0; k < children.Count; k++)
            {
                Tween c = children[back ? children.Count - 1 - k : k];
                if (c.seqLocal < 0f && pos < c.seqStart) continue;
                float local = Math.Clamp(pos - c.seqStart, 0f, c.FullDuration);
                if (local == c.seqLocal) continue;
                c.seqLocal = local;
                c.Begin();
                c.Goto(local);
                if (!alive || v != version) return;
            }
        }

        internal override void Rewind()
        {
            base.Rewind();
            for (int i = children.Count - 1; i >= 0; i--)
            {
                children[i].Rewind();
                children[i].seqLocal = -1f;
            }
            playhead = 0f;
        }
    }

    // Robert Penner's easing equations.
    static class Eases
    {
        const float Overshoot = 1.70158f;

        internal static float Evaluate(Ease ease, float t)
        {
            switch (ease)
            {
                case Ease.Linear: return t;
                case Ease.InOutSine: return -0.5f * ((float)Math.Cos(Math.PI * t) - 1f);
                case Ease.OutCubic: t -= 1f; return t * t * t + 1f;
                case Ease.InBack: return t * t * ((Overshoot + 1f) * t - Overshoot);
                case Ease.OutBack: t -= 1f; return t * t * ((Overshoot + 1f) * t + Overshoot) + 1f;
                default: return -t * (t - 2f); // OutQuad, DOTween's default
            }
        }
    }
}
