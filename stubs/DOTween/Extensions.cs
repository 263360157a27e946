// Stand-in for DOTween (DG.Tweening): the setting, control and Transform shortcut extensions.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween { t.ease = ease; return t; }
        public static T SetDelay<T>(this T t, float delay) where T : Tween { t.delay = delay; return t; }
        public static T SetLoops<T>(this T t, int loops) where T : Tween { t.loops = loops; return t; }
        public static T SetId<T>(this T t, object id) where T : Tween { t.id = id; return t; }
        public static T OnStart<T>(this T t, TweenCallback action) where T : Tween { t.onStart = action; return t; }
        public static T OnStepComplete<T>(this T t, TweenCallback action) where T : Tween { t.onStepComplete = action; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }

    public static class TweenExtensions
    {
        public static T Play<T>(this T t) where T : Tween { t.playing = true; return t; }
        public static T Pause<T>(this T t) where T : Tween { t.playing = false; return t; }

        /// <summary>Back to the start values and plays again from the beginning, delay included.</summary>
        public static void Restart(this Tween t)
        {
            if (!t.alive) return;
            t.Rewind();
            t.elapsed = 0;
            t.playing = true;
        }
    }

    public static class ShortcutExtensions
    {
        static Tweener Vec(Transform tr, Func<Vector3> get, Action<Vector3> set, Vector3 end, float duration)
        {
            Vector3 from = Vector3.zero;
            return new Tweener(tr, duration, () => from = get(), f => set(from + (end - from) * f));
        }

        static Tweener Axis(Transform tr, Func<float> get, Action<float> set, float end, float duration)
        {
            float from = 0;
            return new Tweener(tr, duration, () => from = get(), f => set(from + (end - from) * f));
        }

        public static Tweener DOScale(this Transform tr, Vector3 end, float duration)
        {
            return Vec(tr, () => tr.localScale, v => tr.localScale = v, end, duration);
        }

        public static Tweener DOScale(this Transform tr, float end, float duration)
        {
            return DOScale(tr, new Vector3(end, end, end), duration);
        }

        public static Tweener DOScaleX(this Transform tr, float end, float duration)
        {
            return Axis(tr, () => tr.localScale.x, x => { Vector3 s = tr.localScale; s.x = x; tr.localScale = s; }, end, duration);
        }

        public static Tweener DOScaleY(this Transform tr, float end, float duration)
        {
            return Axis(tr, () => tr.localScale.y, y => { Vector3 s = tr.localScale; s.y = y; tr.localScale = s; }, end, duration);
        }

        /// <summary>
        /// The snapping argument is ignored in this stub and also by DOLocalMove, DOLocalMoveX,
        /// DOLocalMoveY and DOLocalJump. DOTween rounds the tweened values to whole numbers when
        /// snapping is true.
        /// </summary>
        public static Tweener DOMove(this Transform tr, Vector3 end, float duration, bool snapping = false)
        {
            return Vec(tr, () => tr.position, v => tr.position = v, end, duration);
        }

        public static Tweener DOLocalMove(this Transform tr, Vector3 end, float duration, bool snapping = false)
        {
            return Vec(tr, () => tr.localPosition, v => tr.localPosition = v, end, duration);
        }

        public static Tweener DOLocalMoveX(this Transform tr, float end, float duration, bool snapping = false)
        {
            return Axis(tr, () => tr.localPosition.x, x => { Vector3 p = tr.localPosition; p.x = x; tr.localPosition = p; }, end, duration);
        }

        public static Tweener DOLocalMoveY(this Transform tr, float end, float duration, bool snapping = false)
        {
            return Axis(tr, () => tr.localPosition.y, y => { Vector3 p = tr.localPosition; p.y = y; tr.localPosition = p; }, end, duration);
        }

        /// <summary>Moves to end while hopping numJumps times, jumpPower high.</summary>
        public static Tweener DOLocalJump(this Transform tr, Vector3 end, float jumpPower, int numJumps, float duration, bool snapping = false)
        {
            Vector3 from = Vector3.zero;
            return new Tweener(tr, duration, () => from = tr.localPosition, f =>
            {
                Vector3 p = from + (end - from) * f;
                p.y += jumpPower * Mathf.Abs(Mathf.Sin(Mathf.PI * numJumps * f));
                tr.localPosition = p;
            });
        }

        public static int DOKill(this Transform tr, bool complete = false)
        {
            return DOTween.Kill(tr, complete);
        }
    }
}
