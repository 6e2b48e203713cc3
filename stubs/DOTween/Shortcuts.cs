// Stand-in for DOTween's shortcut methods on Transform and SpriteRenderer.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        static Tweener Vector(Transform t, float duration, Func<Vector3> get, Action<Vector3> set, Func<Vector3, Vector3> end)
        {
            Vector3 from = Vector3.zero, to = Vector3.zero;
            return new Tweener(t, duration, () => { from = get(); to = end(from); }, e => set(Vector3.Lerp(from, to, e)));
        }

        static Tweener Position(Transform t, float duration, Func<Vector3, Vector3> end)
        {
            return Vector(t, duration, () => t.position, v => t.position = v, end);
        }

        /// <summary>
        /// snapping is ignored here, as in the other moves; in DOTween, true rounds the tweened
        /// values to whole numbers.
        /// </summary>
        public static Tweener DOMove(this Transform t, Vector3 endValue, float duration, bool snapping = false)
        {
            return Position(t, duration, from => endValue);
        }

        public static Tweener DOMoveX(this Transform t, float endValue, float duration, bool snapping = false)
        {
            return Position(t, duration, from => new Vector3(endValue, from.y, from.z));
        }

        public static Tweener DOMoveY(this Transform t, float endValue, float duration, bool snapping = false)
        {
            return Position(t, duration, from => new Vector3(from.x, endValue, from.z));
        }

        public static Tweener DOLocalMove(this Transform t, Vector3 endValue, float duration, bool snapping = false)
        {
            return Vector(t, duration, () => t.localPosition, v => t.localPosition = v, from => endValue);
        }

        public static Tweener DOLocalMoveX(this Transform t, float endValue, float duration, bool snapping = false)
        {
            return Vector(t, duration, () => t.localPosition, v => t.localPosition = v, from => new Vector3(endValue, from.y, from.z));
        }

        public static Tweener DOScale(this Transform t, Vector3 endValue, float duration)
        {
            return Vector(t, duration, () => t.localScale, v => t.localScale = v, from => endValue);
        }

        public static Tweener DOScale(this Transform t, float endValue, float duration)
        {
            return t.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        /// <summary>
        /// mode is ignored here and the Euler angles are blended directly, so 350 to 10 passes
        /// through 180, unlike DOTween's RotateMode.Fast, which takes the shortest route.
        /// </summary>
        public static Tweener DORotate(this Transform t, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Vector(t, duration, () => t.rotation.eulerAngles, v => t.rotation = Quaternion.Euler(v), from => endValue);
        }

        public static Tweener DOJump(this Transform t, Vector3 endValue, float jumpPower, int numJumps, float duration, bool snapping = false)
        {
            Vector3 from = Vector3.zero;
            return new Tweener(t, duration, () => from = t.position, e =>
            {
                float hop = Math.Abs(Mathf.Sin(e * numJumps * Mathf.PI)) * jumpPower;
                t.position = Vector3.Lerp(from, endValue, e) + new Vector3(0, e >= 1f ? 0f : hop, 0);
            });
        }

        /// <summary>
        /// pathType, pathMode and resolution are ignored in this stub.
        /// </summary>
        public static Tweener DOPath(this Transform t, Vector3[] path, float duration, PathType pathType = PathType.Linear, PathMode pathMode = PathMode.Full3D, int resolution = 10)
        {
            return new PathTweener(t, path, duration);
        }

        public static Tweener DOFade(this SpriteRenderer r, float endValue, float duration)
        {
            float from = 0f;
            return new Tweener(r, duration, () => from = r.color.a, e =>
            {
                var c = r.color;
                c.a = from + (endValue - from) * e;
                r.color = c;
            });
        }

        public static int DOKill(this Component target, bool complete = false)
        {
            return DOTween.Kill(target, complete);
        }
    }
}
