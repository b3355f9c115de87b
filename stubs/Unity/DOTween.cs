// Stand-in for DOTween (DG.Tweening): tweens that move their target over their duration, one step per engine frame.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public class Tween
    {
        internal UnityEngine.Object target;
        internal float duration, elapsed;
        internal Action begin;
        internal Action<float> apply;
        internal TweenCallback onComplete;
        internal bool started, killed, completed;

        /// <summary>One frame: false once the tween is over.</summary>
        internal bool Step(float dt)
        {
            if (target == null) killed = true;
            if (killed) return false;
            if (!started)
            {
                started = true;
                begin();
            }
            elapsed += dt;
            float t = Math.Min(1, elapsed / duration);
            apply(1 - (1 - t) * (1 - t));
            if (t < 1) return true;
            completed = true;
            onComplete?.Invoke();
            return false;
        }
    }

    public class Tweener : Tween
    {
        internal static Tweener Move(UnityEngine.Object target, float duration, Func<Vector3> get, Action<Vector3> set, Vector3 end)
        {
            Vector3 start = default;
            var tween = new Tweener { target = target, duration = duration };
            tween.begin = () => start = get();
            tween.apply = t => set(Vector3.LerpUnclamped(start, end, t));
            EngineHost.tweens.Add(tween);
            return tween;
        }
    }

    public static class ShortcutExtensions
    {
        /// <summary>
        /// DOTween's DOMove and DOAnchorPos3D take an optional snapping argument, which is absent
        /// here.
        /// </summary>
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration) =>
            Tweener.Move(target, duration, () => target.position, v => target.position = v, endValue);
    }

    public static class DOTweenModuleUI
    {
        public static Tweener DOAnchorPos3D(this RectTransform target, Vector3 endValue, float duration) =>
            Tweener.Move(target, duration, () => target.anchoredPosition3D, v => target.anchoredPosition3D = v, endValue);
    }

    public static class TweenExtensions
    {
        public static bool IsPlaying(this Tween t) => !t.killed && !t.completed;

        /// <summary>
        /// This takes no complete argument, unlike DOTween's Kill(bool complete = false), which can
        /// first jump the tween to its end and fire OnComplete.
        /// </summary>
        public static void Kill(this Tween t) => t.killed = true;
    }

    public static class TweenSettingsExtensions
    {
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }
}
