// Stand-in for DOTween's Transform shortcuts (DG.Tweening.ShortcutExtensions): DOMove, DOLocalMove, DOScale, DORotate...
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        static Vector3 Lerp(Vector3 a, Vector3 b, float f) { return a + (b - a) * f; }
        static float Lerp(float a, float b, float f) { return a + (b - a) * f; }
        static Vector3 Snap(Vector3 v) { return new Vector3(Mathf.RoundToInt(v.x), Mathf.RoundToInt(v.y), Mathf.RoundToInt(v.z)); }

        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            return Tweener.Make(target, () => target.position, v => target.position = v, endValue, duration, Lerp);
        }

        public static Tweener DOMoveX(this Transform target, float endValue, float duration)
        {
            return Tweener.Make(target, () => target.position.x, x => { Vector3 p = target.position; p.x = x; target.position = p; }, endValue, duration, Lerp);
        }

        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return Tweener.Make(target, () => target.localPosition, v => target.localPosition = snapping ? Snap(v) : v, endValue, duration, Lerp);
        }

        public static Tweener DOLocalMoveX(this Transform target, float endValue, float duration)
        {
            return Tweener.Make(target, () => target.localPosition.x, x => target.localPosition.x = x, endValue, duration, Lerp);
        }

        public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration)
        {
            return Tweener.Make(target, () => target.localPosition.y, y => target.localPosition.y = y, endValue, duration, Lerp);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return Tweener.Make(target, () => target.localScale, v => target.localScale = v, endValue, duration, Lerp);
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return DOScale(target, new Vector3(endValue, endValue, endValue), duration);
        }

        /// <summary>
        /// The mode argument is ignored and the Euler angles are lerped one component at a time,
        /// unlike DOTween, whose Fast mode turns by the shortest way; DOLocalRotate below does the
        /// same with local angles.
        /// </summary>
        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Tweener.Make(target, () => target.eulerAngles, v => target.eulerAngles = v, endValue, duration, Lerp);
        }

        public static Tweener DOLocalRotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return Tweener.Make(target, () => target.localEulerAngles, v => target.localEulerAngles = v, endValue, duration, Lerp);
        }
    }
}
