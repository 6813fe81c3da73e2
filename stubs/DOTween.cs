// Stand-in for DOTween (DG.Tweening): each tween interpolates over the engine stand-in's frames,
// taking its start value at its first frame, and calls OnComplete once at its end. A zero duration
// lands at the next frame. A hidden object's Update runs them all, so several run on one transform.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public enum Ease { Linear }

    public enum RotateMode { Fast }

    public class Tween
    {
        readonly float duration;
        readonly Func<Action<float>> begin;
        Action<float> apply;
        Action onComplete;
        float elapsed;

        internal Tween(float duration, Func<Action<float>> begin)
        {
            this.duration = duration;
            this.begin = begin;
            TweenRunner.Add(this);
        }

        public Tween SetEase(Ease ease) => this;

        public Tween OnComplete(Action action)
        {
            onComplete = action;
            return this;
        }

        // True once the tween has ended.
        internal bool Step()
        {
            apply ??= begin();
            elapsed += Time.deltaTime;
            bool done = elapsed >= duration - 0.001f;
            apply(done ? 1 : elapsed / duration);
            if (done) onComplete?.Invoke();
            return done;
        }
    }

    class TweenRunner : MonoBehaviour
    {
        static TweenRunner runner;
        readonly List<Tween> tweens = new List<Tween>();

        internal static void Add(Tween tween)
        {
            if (runner == null || !runner.gameObject.activeInHierarchy) runner = new GameObject("[DOTween]").AddComponent<TweenRunner>();
            runner.tweens.Add(tween);
        }

        void Update()
        {
            foreach (Tween tween in tweens.ToArray())
                if (tween.Step()) tweens.Remove(tween);
        }
    }

    public static class ShortcutExtensions
    {
        public static Tween DOScale(this Transform t, Vector3 to, float duration) =>
            new Tween(duration, () => { Vector3 from = t.localScale; return k => t.localScale = from + (to - from) * k; });

        public static Tween DOScale(this Transform t, float to, float duration) => t.DOScale(new Vector3(to, to, to), duration);

        public static Tween DOScaleY(this Transform t, float to, float duration) =>
            new Tween(duration, () => { float from = t.localScale.y; return k => t.localScale.y = from + (to - from) * k; });

        public static Tween DOMove(this Transform t, Vector3 to, float duration) =>
            new Tween(duration, () => { Vector3 from = t.position; return k => t.position = from + (to - from) * k; });

        // Fast: each angle turns the short way round.
        public static Tween DORotate(this Transform t, Vector3 to, float duration, RotateMode mode = RotateMode.Fast) =>
            new Tween(duration, () => { Vector3 from = t.eulerAngles, turn = Turn(to - from); return k => t.eulerAngles = from + turn * k; });

        public static Tween DOFade(this Image image, float to, float duration) =>
            new Tween(duration, () => { float from = image.color.a; return k => image.color.a = from + (to - from) * k; });

        static Vector3 Turn(Vector3 d) => new Vector3(Turn(d.x), Turn(d.y), Turn(d.z));
        static float Turn(float degrees) => (degrees % 360 + 540) % 360 - 180;
    }
}
