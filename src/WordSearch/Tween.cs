/*
 * Eases a float from a start value to an end value over a duration given in milliseconds. ScaleX,
 * ScaleY and CanvasGroupAlpha each wrap their target in a setter and hand it to Run. Run starts a
 * coroutine on one shared runner object that outlives scene loads. The coroutine applies an
 * ease-out value once a frame and then lands on the end value.
 */
using System.Collections;
using UnityEngine;

namespace WordSearch
{
    /// <summary>
    /// Moves a value from start to end over a duration in milliseconds, eased out, one step a frame.
    /// </summary>
    public class Tween : MonoBehaviour
    {
        public enum TweenStyle { EaseOut }

        public enum LoopType { None }

        /// <summary>
        /// Made on the first tween and shared by every later tween, so all tweens run as coroutines
        /// of this one object.
        /// </summary>
        private static Tween runner;

        public static void ScaleX(Transform target, TweenStyle style, float start, float end, float duration, LoopType loopType)
        {
            Run(value => { Vector3 scale = target.localScale; scale.x = value; target.localScale = scale; }, start, end, duration);
        }

        public static void ScaleY(Transform target, TweenStyle style, float start, float end, float duration, LoopType loopType)
        {
            Run(value => { Vector3 scale = target.localScale; scale.y = value; target.localScale = scale; }, start, end, duration);
        }

        public static void CanvasGroupAlpha(CanvasGroup target, TweenStyle style, float start, float end, float duration)
        {
            Run(value => target.alpha = value, start, end, duration);
        }

        private static void Run(System.Action<float> apply, float start, float end, float duration)
        {
            if (runner == null)
            {
                GameObject runnerObject = new GameObject("Tween");
                // Keeps the runner through scene loads, so a load does not destroy it and cut off
                // the tweens still running.
                DontDestroyOnLoad(runnerObject);
                runner = runnerObject.AddComponent<Tween>();
            }
            runner.StartCoroutine(Animate(apply, start, end, duration / 1000f));
        }

        private static IEnumerator Animate(System.Action<float> apply, float start, float end, float seconds)
        {
            for (float elapsed = 0; elapsed < seconds; elapsed += Time.deltaTime)
            {
                float progress = elapsed / seconds;
                // Ease-out curve: at progress 0.5 the value is 1 - 0.5 * 0.5 = 0.75 of the way
                // from start to end.
                apply(start + (end - start) * (1 - (1 - progress) * (1 - progress)));
                yield return null;
            }
            // Sets the end value exactly, even when the last frame stepped past the duration; a
            // zero duration skips the loop and sets end at once.
            apply(end);
        }
    }
}
