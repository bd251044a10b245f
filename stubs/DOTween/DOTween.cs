// Stand-in for DOTween (asset-store tweening library): a small working replacement with only the
// members this game calls. Live tweens are stepped each frame by a hidden TweenRunner behaviour.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public enum Ease { Linear, InQuad, InOutCubic, InFlash }
    public enum PathType { Linear }
    public enum PathMode { Full3D }
    public enum LoopType { Restart }

    public abstract class Tween
    {
        const float Eps = 1e-4f; // absorbs float drift in summed frame times
        internal float duration, delay, waited, position;
        internal int loops = 1, completedLoops;
        internal Ease ease = Ease.Linear;
        internal bool playing = true, killed, nested;
        internal TweenCallback onComplete, onUpdate, onStepComplete;
        internal Transform target;

        internal Tween()
        {
            DOTween.Register(this);
        }

        // Sets the value for a time within one loop.
        internal abstract void Evaluate(float time);

        internal void Step(float dt)
        {
            if (killed || !playing) return;
            if (target is object && !target)
            {
                killed = true; // its object was destroyed
                return;
            }
            bool isSequence = this is Sequence; // a sequence waits its delay every loop, a tweener once
            if (!isSequence && waited < delay)
            {
                waited += dt;
                if (waited < delay - Eps) return;
                dt = Math.Max(waited - delay, 0);
                waited = delay;
            }
            float len = isSequence ? delay + duration : duration;
            position += dt;
            while (position >= len - Eps)
            {
                Evaluate(len);
                completedLoops++;
                if (loops >= 0 && completedLoops >= loops)
                {
                    killed = true;
                    Fire(onUpdate);
                    Fire(onStepComplete);
                    Fire(onComplete);
                    return;
                }
                Fire(onStepComplete);
                position = Math.Max(position - len, 0);
                if (len <= Eps)
                {
                    position = 0; // a loop of no length ends at most once a frame
                    break;
                }
            }
            Evaluate(position);
            Fire(onUpdate);
        }

        // A failing callback is logged and does not stop the other tweens.
        static void Fire(TweenCallback callback)
        {
            try
            {
                callback?.Invoke();
            }
            catch (Exception e)
            {
                Debug.LogWarning("DOTween: error in a tween callback: " + e);
            }
        }
    }

    public class Tweener : Tween
    {
        readonly Func<Action<float>> setup;
        Action<float> apply;

        // setup reads the start value and returns the setter for an eased 0..1 progress.
        internal Tweener(Transform target, float duration, Func<Action<float>> setup)
        {
            this.target = target;
            this.duration = duration;
            this.setup = setup;
        }

        internal override void Evaluate(float time)
        {
            if (!target) return;
            if (apply == null) apply = setup();
            float t = duration > 0 ? Mathf.Clamp01(time / duration) : 1;
            if (ease == Ease.InQuad || ease == Ease.InFlash) t = t * t;
            else if (ease == Ease.InOutCubic) t = t < 0.5f ? 4 * t * t * t : 1 - 4 * (1 - t) * (1 - t) * (1 - t);
            apply(t);
        }
    }

    public class Sequence : Tween
    {
        internal readonly List<Tween> tweens = new List<Tween>();

        // The tweens reached so far are set in order: finished ones to their end, the current one partly.
        internal override void Evaluate(float time)
        {
            float start = delay;
            foreach (Tween t in tweens)
            {
                if (time < start) break;
                t.Evaluate(Math.Min(time - start, t.duration));
                start += t.duration;
            }
        }
    }

    public static class DOTween
    {
        internal static TweenRunner runner;

        public static Sequence Sequence()
        {
            return new Sequence();
        }

        internal static void Register(Tween t)
        {
            if (!runner) runner = new GameObject("[DOTween]").AddComponent<TweenRunner>();
            runner.tweens.Add(t);
        }
    }

    // Lives on its own object, so a scene load that destroys every object ends all tweens.
    internal class TweenRunner : MonoBehaviour
    {
        internal readonly List<Tween> tweens = new List<Tween>();

        void Update()
        {
            foreach (Tween t in tweens.ToArray())
            {
                if (!t.nested) t.Step(Time.deltaTime);
            }
            tweens.RemoveAll(t => t.killed || t.nested);
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                Vector3 start = target.position;
                return t => target.position = Vector3.Lerp(start, endValue, t);
            });
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                Vector3 start = target.eulerAngles, change = endValue - start;
                change = new Vector3(Shortest(change.x), Shortest(change.y), Shortest(change.z));
                return t => target.eulerAngles = start + change * t;
            });
        }

        // Ends the live tweens that move target, without completing them.
        public static void DOKill(this Transform target)
        {
            if (DOTween.runner) DOTween.runner.tweens.ForEach(t => t.killed |= t.target == target);
        }

        // Each angle turns the short way, never more than 180 degrees, as DOTween's default rotate mode does.
        static float Shortest(float degrees)
        {
            return degrees - 360 * (float)Math.Round(degrees / 360);
        }

        // From the start position through the points at constant speed.
        public static Tweener DOPath(this Transform target, Vector3[] path, float duration, PathType pathType, PathMode pathMode)
        {
            return new Tweener(target, duration, () =>
            {
                List<Vector3> p = new List<Vector3> { target.position };
                p.AddRange(path);
                float[] at = new float[p.Count];
                for (int i = 1; i < p.Count; i++) at[i] = at[i - 1] + Vector3.Distance(p[i - 1], p[i]);
                return t =>
                {
                    float d = t * at[p.Count - 1];
                    int i = Math.Min(1, p.Count - 1);
                    while (i < p.Count - 1 && at[i] < d) i++;
                    float seg = at[i] - at[Math.Max(i - 1, 0)];
                    target.position = seg > 0 ? Vector3.Lerp(p[i - 1], p[i], (d - at[i - 1]) / seg) : p[i];
                };
            });
        }
    }

    // Like DOTween, each of these takes a null tween quietly (with a warning) and returns it.
    public static class TweenSettingsExtensions
    {
        static T Set<T>(T t, Action<T> set) where T : Tween
        {
            if (t == null) Debug.LogWarning("DOTween: this tween is null");
            else set(t);
            return t;
        }

        public static T SetEase<T>(this T t, Ease ease) where T : Tween => Set(t, x => x.ease = ease);
        public static T SetLoops<T>(this T t, int loops) where T : Tween => Set(t, x => x.loops = loops < 0 ? -1 : Math.Max(loops, 1));
        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween => t.SetLoops(loops);
        public static T SetDelay<T>(this T t, float delay) where T : Tween => Set(t, x => x.delay = delay);
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween => Set(t, x => x.onComplete = action);
        public static T OnUpdate<T>(this T t, TweenCallback action) where T : Tween => Set(t, x => x.onUpdate = action);
        public static T OnStepComplete<T>(this T t, TweenCallback action) where T : Tween => Set(t, x => x.onStepComplete = action);
        public static T Play<T>(this T t) where T : Tween => Set(t, x => x.playing = true);
        public static T Pause<T>(this T t) where T : Tween => Set(t, x => x.playing = false);

        // The appended tween runs after the others and is no longer stepped on its own.
        public static Sequence Append(this Sequence s, Tween t)
        {
            return Set(s, x =>
            {
                if (Set(t, y => y.nested = true) == null) return;
                x.tweens.Add(t);
                x.duration += t.duration;
            });
        }
    }
}
