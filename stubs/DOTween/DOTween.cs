// Stand-in for DOTween (DG.Tweening), written for this project: the tween calls the scripts make,
// interpolated over the stand-in engine's frame loop. The delay and duration are honoured,
// OnComplete runs once at the end, and a tween of a destroyed object is dropped.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease
    {
        OutQuad,
        Linear
    }

    public enum RotateMode
    {
        /// <summary>The shortest way to the end angles.</summary>
        Fast,
        /// <summary>From the start angles to the end angles as given, beyond 360 too.</summary>
        FastBeyond360,
        /// <summary>The given angles are added to the start angles.</summary>
        LocalAxisAdd
    }

    public class Tween
    {
        internal Transform target;
        internal float duration;
        internal float delay;
        internal int loops = 1;
        internal Ease ease = Ease.OutQuad;
        internal TweenCallback onComplete;
        internal Func<Vector3> getter;
        internal Action<Vector3> setter;
        internal Func<Vector3, Vector3> endFrom;
        internal Func<Vector3, Vector3, float, Vector3> interpolate;
        private Vector3 start;
        private Vector3 end;
        private bool started;
        private float elapsed;
        private int loopsDone;

        /// <summary>
        /// Moves the tween on by dt; true once it has ended.
        /// </summary>
        internal bool Advance(float dt)
        {
            elapsed += dt;
            if (elapsed < delay)
            {
                return false;
            }
            if (!started)
            {
                started = true;
                start = getter();
                end = endFrom(start);
            }
            float t = duration <= 0f ? 1f : Math.Min(1f, (elapsed - delay) / duration);
            float eased = ease == Ease.Linear ? t : t * (2f - t);
            setter(interpolate(start, end, eased));
            if (t < 1f)
            {
                return false;
            }
            loopsDone++;
            if (loops < 0 || loopsDone < loops)
            {
                elapsed = delay;
                return false;
            }
            return true;
        }
    }

    public class Tweener : Tween
    {
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            return t;
        }

        /// <summary>
        /// Plays the tween this many times from its start; -1 for ever.
        /// </summary>
        public static T SetLoops<T>(this T t, int loops) where T : Tween
        {
            t.loops = loops;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }

    public static class DOTween
    {
        private static List<Tween> tweens = new List<Tween>();

        static DOTween()
        {
            Engine.AfterUpdate += Update;
            Engine.Resetting += () => KillAll(false);
        }

        internal static Tweener Add(Transform target, float duration, Func<Vector3> getter, Action<Vector3> setter,
            Func<Vector3, Vector3> endFrom, Func<Vector3, Vector3, float, Vector3> interpolate)
        {
            Tweener t = new Tweener();
            t.target = target;
            t.duration = duration;
            t.getter = getter;
            t.setter = setter;
            t.endFrom = endFrom;
            t.interpolate = interpolate ?? Vector3.Lerp;
            tweens.Add(t);
            return t;
        }

        /// <summary>
        /// Drops every tween; with complete, their OnComplete runs first.
        /// </summary>
        public static int KillAll(bool complete = false)
        {
            List<Tween> killed = tweens;
            tweens = new List<Tween>();
            // Only the callbacks run here, while DOTween, when it completes tweens, also sets
            // their targets to the end values.
            if (complete)
            {
                foreach (Tween t in killed)
                {
                    if (t.onComplete != null)
                    {
                        t.onComplete();
                    }
                }
            }
            return killed.Count;
        }

        internal static int Kill(Transform target)
        {
            return tweens.RemoveAll(t => t.target == (object)target);
        }

        private static void Update()
        {
            foreach (Tween t in tweens.ToArray())
            {
                if (!tweens.Contains(t))
                {
                    continue;
                }
                if (t.target == null)
                {
                    tweens.Remove(t);
                    continue;
                }
                if (t.Advance(Time.deltaTime))
                {
                    tweens.Remove(t);
                    if (t.onComplete != null)
                    {
                        t.onComplete();
                    }
                }
            }
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            // snapping is ignored here, while DOTween with snapping rounds the moved values to
            // whole numbers.
            return DOTween.Add(target, duration, () => target.position, v => target.position = v, s => endValue, null);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return DOTween.Add(target, duration, () => target.localPosition, v => target.localPosition = v, s => endValue, null);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return DOTween.Add(target, duration, () => target.localScale, v => target.localScale = v, s => endValue, null);
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            Func<Vector3, Vector3> endFrom;
            if (mode == RotateMode.LocalAxisAdd)
            {
                // The angles are added to the Euler angles here, while DOTween turns the object
                // about its local axes; the two agree for an object turned only about z.
                endFrom = s => s + endValue;
            }
            else if (mode == RotateMode.FastBeyond360)
            {
                endFrom = s => endValue;
            }
            else
            {
                endFrom = s => new Vector3(Nearest(s.x, endValue.x), Nearest(s.y, endValue.y), Nearest(s.z, endValue.z));
            }
            return DOTween.Add(target, duration, () => target.eulerAngles, v => target.eulerAngles = v, endFrom, null);
        }

        /// <summary>
        /// Shakes the rotation by punch, fading out, and ends on the start rotation.
        /// </summary>
        public static Tweener DOPunchRotation(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1f)
        {
            // elasticity is ignored here, while in DOTween it sets how far the shake swings past
            // the start to the opposite side.
            return DOTween.Add(target, duration, () => target.eulerAngles, v => target.eulerAngles = v, s => s,
                (s, e, t) => s + punch * ((1f - t) * (float)Math.Sin(t * Math.PI * 2.0 * Math.Max(1, vibrato))));
        }

        public static int DOKill(this Transform target, bool complete = false)
        {
            // complete is ignored here and the tweens are only dropped, while DOTween would first
            // send them to their end and run OnComplete.
            return DOTween.Kill(target);
        }

        /// <summary>
        /// The angle equal to end, modulo 360, nearest to start.
        /// </summary>
        private static float Nearest(float start, float end)
        {
            float delta = (end - start) % 360f;
            if (delta > 180f)
            {
                delta -= 360f;
            }
            else if (delta < -180f)
            {
                delta += 360f;
            }
            return start + delta;
        }
    }
}
