// Stand-in for DOTween (DG.Tweening), which no registry serves: DOLocalMoveX and OnComplete, a real tween
// driven by the stand-in player loop.
using System.Collections;
using UnityEngine;

namespace DG.Tweening {
    public delegate void TweenCallback();

    public class Tween {
        internal TweenCallback onComplete;

        public Tween OnComplete(TweenCallback action) {
            onComplete = action;
            return this;
        }
    }

    public static class ShortcutExtensions {
        /// <summary>Moves localPosition.x from where it is to endValue over duration seconds.</summary>
        public static Tween DOLocalMoveX(this Transform target, float endValue, float duration) {
            var tween = new Tween();
            PlayerLoop.StartRoutine(MoveX(tween, target, endValue, duration));
            return tween;
        }

        static IEnumerator MoveX(Tween tween, Transform target, float endValue, float duration) {
            float startValue = target.localPosition.x;
            for (float elapsed = 0; elapsed < duration; ) {
                yield return null;
                elapsed += Time.deltaTime;
                Vector3 position = target.localPosition;
                position.x = startValue + (endValue - startValue) * System.Math.Min(1, elapsed / duration);
                target.localPosition = position;
            }
            tween.onComplete?.Invoke();
        }
    }
}
