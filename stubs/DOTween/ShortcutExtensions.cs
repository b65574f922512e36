// A small working replacement for DOTween (DG.Tweening): the shortcuts on components, and control by target.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        #region By target

        public static int DOComplete(this Component target, bool withCallbacks = true)
        {
            return DOTween.ForTarget(target, t => t.DoComplete(withCallbacks));
        }

        public static int DOPause(this Component target)
        {
            return DOTween.ForTarget(target, t => t.isPlaying = false);
        }

        public static int DOPlay(this Component target)
        {
            return DOTween.ForTarget(target, t => t.DoPlay());
        }

        #endregion

        #region Colors and amounts

        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            float from = 0f;
            return new Tweener(target, duration, () => from = target.color.a, (e, loop) =>
            {
                Color c = target.color;
                c.a = from + (endValue - from) * (e + loop);
                target.color = c;
            });
        }

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            float from = 0f;
            return new Tweener(target, duration, () => from = target.alpha,
                (e, loop) => target.alpha = from + (endValue - from) * (e + loop));
        }

        public static Tweener DOFillAmount(this Image target, float endValue, float duration)
        {
            endValue = Math.Clamp(endValue, 0f, 1f);
            float from = 0f;
            return new Tweener(target, duration, () => from = target.fillAmount,
                (e, loop) => target.fillAmount = from + (endValue - from) * (e + loop));
        }

        #endregion

        #region Moves, scales and rotations

        /// <summary>
        /// snapping is ignored here and in the other shortcuts below that take it; DOTween rounds
        /// the tweened values to whole numbers when it is true.
        /// </summary>
        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            Vector2 from = default;
            return new Tweener(target, duration, () => from = target.anchoredPosition,
                (e, loop) => target.anchoredPosition = Lerp(from, endValue, e + loop));
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            Vector3 from = default;
            return new Tweener(target, duration, () => from = target.localPosition,
                (e, loop) => target.localPosition = Lerp(from, endValue, e + loop));
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            Vector3 from = default;
            return new Tweener(target, duration, () => from = target.localScale,
                (e, loop) => target.localScale = Lerp(from, endValue, e + loop));
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            Vector3 from = default, change = default;
            return new Tweener(target, duration, () =>
            {
                from = target.localEulerAngles;
                change = RotationChange(from, endValue, mode);
            }, (e, loop) => target.localEulerAngles = from + change * (e + loop));
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            Vector3 from = default, change = default;
            return new Tweener(target, duration, () =>
            {
                from = target.eulerAngles;
                change = RotationChange(from, endValue, mode);
            }, (e, loop) => target.eulerAngles = from + change * (e + loop));
        }

        #endregion

        #region Paths, jumps, shakes and punches

        /// <summary>
        /// pathType, pathMode and resolution are ignored, so the path is always made of straight
        /// segments, whereas DOTween draws a curve for CatmullRom.
        /// </summary>
        public static Tweener DOLocalPath(this Transform target, Vector3[] path, float duration, PathType pathType = PathType.Linear,
            PathMode pathMode = PathMode.Full3D, int resolution = 10)
        {
            Vector3[] points = null;
            float[] lengths = null;
            return new Tweener(target, duration, () =>
            {
                points = new Vector3[path.Length + 1];
                points[0] = target.localPosition;
                Array.Copy(path, 0, points, 1, path.Length);
                lengths = new float[points.Length];
                for (int i = 1; i < points.Length; i++) lengths[i] = lengths[i - 1] + (points[i] - points[i - 1]).magnitude;
            }, (e, loop) => target.localPosition = AlongPath(points, lengths, e));
        }

        /// <summary>
        /// Returns a single Tweener, whereas DOTween's jump shortcuts return a Sequence.
        /// </summary>
        public static Tweener DOLocalJump(this Transform target, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
        {
            Vector3 from = default;
            return new Tweener(target, duration, () => from = target.localPosition, (e, loop) =>
            {
                Vector3 p = Lerp(from, endValue, e);
                target.localPosition = new Vector3(p.x, p.y + Hop(e, numJumps) * jumpPower, p.z);
            });
        }

        public static Tweener DOJumpAnchorPos(this RectTransform target, Vector2 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
        {
            Vector2 from = default;
            return new Tweener(target, duration, () => from = target.anchoredPosition, (e, loop) =>
            {
                Vector2 p = Lerp(from, endValue, e);
                target.anchoredPosition = new Vector2(p.x, p.y + Hop(e, numJumps) * jumpPower);
            });
        }

        /// <summary>
        /// randomness is ignored, and each axis offset is drawn independently; in DOTween,
        /// randomness limits how far the direction changes between shakes.
        /// </summary>
        public static Tweener DOShakePosition(this Transform target, float duration, Vector3 strength, int vibrato = 10, float randomness = 90,
            bool snapping = false, bool fadeOut = true)
        {
            Vector3 from = default;
            Vector3[] offsets = null;
            return new Tweener(target, duration, () =>
            {
                from = target.position;
                offsets = ShakeOffsets(strength, vibrato, duration, fadeOut);
            }, (e, loop) => target.position = from + AlongPath(offsets, null, e));
        }

        public static Tweener DOShakeAnchorPos(this RectTransform target, float duration, float strength = 100, int vibrato = 10, float randomness = 90,
            bool snapping = false, bool fadeOut = true)
        {
            Vector2 from = default;
            Vector3[] offsets = null;
            return new Tweener(target, duration, () =>
            {
                from = target.anchoredPosition;
                offsets = ShakeOffsets(new Vector3(strength, strength, 0f), vibrato, duration, fadeOut);
            }, (e, loop) =>
            {
                Vector3 o = AlongPath(offsets, null, e);
                target.anchoredPosition = new Vector2(from.x + o.x, from.y + o.y);
            });
        }

        /// <summary>
        /// elasticity is ignored; in DOTween it sets how far each swing goes back past the start
        /// rotation.
        /// </summary>
        public static Tweener DOPunchRotation(this Transform target, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1)
        {
            Vector3 from = default;
            int swings = Math.Max(2, (int)(vibrato * duration));
            return new Tweener(target, duration, () => from = target.localEulerAngles,
                (e, loop) => target.localEulerAngles = from + punch * ((1f - e) * MathF.Sin(e * MathF.PI * swings)));
        }

        #endregion

        #region Helpers

        static Vector2 Lerp(Vector2 a, Vector2 b, float t)
        {
            return new Vector2(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t);
        }

        static Vector3 Lerp(Vector3 a, Vector3 b, float t)
        {
            return new Vector3(a.x + (b.x - a.x) * t, a.y + (b.y - a.y) * t, a.z + (b.z - a.z) * t);
        }

        // Fast: the shortest way (no more than 180 degrees an axis); otherwise the whole difference.
        static Vector3 RotationChange(Vector3 from, Vector3 to, RotateMode mode)
        {
            if (mode != RotateMode.Fast) return to - from;
            return new Vector3(ShortAngle(from.x, to.x), ShortAngle(from.y, to.y), ShortAngle(from.z, to.z));
        }

        static float ShortAngle(float from, float to)
        {
            if (to > 360f) to %= 360f;
            float d = to - from;
            float abs = Math.Abs(d);
            if (abs > 180f) d = d > 0f ? -(360f - abs) : 360f - abs;
            return d;
        }

        // A hop of height 1 for each jump, 0 at the start and end of each.
        static float Hop(float e, int numJumps)
        {
            if (numJumps < 1) numJumps = 1;
            float f = Math.Clamp(e, 0f, 1f) * numJumps;
            f -= MathF.Floor(f);
            return 4f * f * (1f - f);
        }

        // Random offsets that shrink (when fadeOut) and end back at zero.
        static Vector3[] ShakeOffsets(Vector3 strength, int vibrato, float duration, bool fadeOut)
        {
            int count = Math.Max(2, (int)(vibrato * duration));
            Vector3[] offsets = new Vector3[count + 1];
            offsets[0] = Vector3.zero;
            offsets[count] = Vector3.zero;
            for (int i = 1; i < count; i++)
            {
                float decay = fadeOut ? 1f - (float)i / count : 1f;
                offsets[i] = new Vector3(strength.x * UnityEngine.Random.Range(-1f, 1f), strength.y * UnityEngine.Random.Range(-1f, 1f),
                    strength.z * UnityEngine.Random.Range(-1f, 1f)) * decay;
            }
            return offsets;
        }

        // The point at fraction e of the way along the points (by length, or evenly when no lengths are given).
        static Vector3 AlongPath(Vector3[] points, float[] lengths, float e)
        {
            int last = points.Length - 1;
            e = Math.Clamp(e, 0f, 1f);
            if (last == 0) return points[0];
            float total = lengths == null ? last : lengths[last];
            if (total <= 0f) return points[last];
            float d = e * total;
            for (int i = 1; i <= last; i++)
            {
                float start = lengths == null ? i - 1 : lengths[i - 1];
                float end = lengths == null ? i : lengths[i];
                if (d <= end || i == last)
                {
                    float f = end > start ? (d - start) / (end - start) : 1f;
                    return Lerp(points[i - 1], points[i], Math.Clamp(f, 0f, 1f));
                }
            }
            return points[last];
        }

        #endregion
    }
}
