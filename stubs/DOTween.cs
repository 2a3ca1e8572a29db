// Stand-in for DOTween (DG.Tweening): the tween engine, with the rotate tween, ease and loops the scripts use.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public enum Ease { Linear }

    public enum RotateMode { LocalAxisAdd }

    public class Tween
    {
        internal readonly UnityEngine.Object target;
        internal readonly float duration;
        internal int loops = 1;
        internal bool playing = true, killed;
        readonly Action<float> apply;   // puts the target at a fraction (0..1) of one loop
        float position;                 // time since the start, loops included

        internal Tween(UnityEngine.Object target, float duration, Action<float> apply)
        {
            this.target = target;
            this.duration = duration;
            this.apply = apply;
            DOTween.tweens.Add(this);
        }

        public bool IsPlaying()
        {
            return playing && !killed;
        }

        public float Duration(bool includeLoops = true)
        {
            return !includeLoops ? duration : loops < 0 ? float.PositiveInfinity : duration * loops;
        }

        public float fullPosition
        {
            get { return position; }
            set { Goto(value); }
        }

        internal void Goto(float p)
        {
            if (killed) return;
            position = Math.Max(0, Math.Min(p, Duration()));
            // Each loop restarts from the start value; the last one ends on the end value.
            float local = loops >= 0 && position >= Duration() ? duration : position % duration;
            apply(duration > 0 ? local / duration : 1);   // Ease.Linear, the only ease used
        }

        internal void Pause() { playing = false; }
        internal void Play() { playing = true; }

        internal void Kill()
        {
            killed = true;
            playing = false;
            DOTween.tweens.Remove(this);
        }
    }

    public class Tweener : Tween
    {
        internal Tweener(UnityEngine.Object target, float duration, Action<float> apply) : base(target, duration, apply) { }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> tweens = new List<Tween>();

        // Called by the engine each frame with the scaled delta time.
        internal static void Tick(float dt)
        {
            foreach (Tween t in tweens.ToArray())
            {
                if (!t.target) t.Kill();
                else if (t.playing)
                {
                    t.Goto(t.fullPosition + dt);
                    if (t.loops >= 0 && t.fullPosition >= t.Duration()) t.Kill();
                }
            }
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            return t;   // Linear is the only ease there is here
        }

        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            t.loops = loops;
            return t;
        }
    }

    public static class ShortcutExtensions
    {
        // LocalAxisAdd: turns by endValue (local euler angles) from the rotation at the start.
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode)
        {
            Quaternion start = target.localRotation;
            return new Tweener(target, duration, f => target.localRotation = start * Quaternion.Euler(endValue * f));
        }
    }
}
