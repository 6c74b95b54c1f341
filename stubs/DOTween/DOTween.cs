// Stand-in for the DOTween tweening library (DG.Tweening): the four tweens the game starts, with
// ease, delay and completion. Tweens run on scaled time, take their start value when they start, and
// are updated each frame by a persistent object of their own.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public enum Ease { Linear, OutCubic, InOutCubic }

    public delegate void TweenCallback();

    public class Tween
    {
        internal UnityEngine.Object target;
        internal float duration, delay, elapsed;
        /// <summary>
        /// A tween never given SetEase keeps Linear, the enum's first value, in this stub, unlike
        /// DOTween, whose default ease is OutQuad.
        /// </summary>
        internal Ease ease;
        internal TweenCallback onComplete;
        /// <summary>Takes the start value and gives the setter for an eased progress.</summary>
        internal Func<Action<float>> begin;
        Action<float> apply;

        /// <summary>Advances the tween; true once it has ended.</summary>
        internal bool Advance(float dt)
        {
            if (target.destroyed) return true;
            elapsed += dt;
            if (elapsed < delay) return false;
            apply ??= begin();
            float t = duration <= 0 ? 1 : Math.Min(1, (elapsed - delay) / duration);
            apply(Eased(t));
            if (t < 1) return false;
            onComplete?.Invoke();
            return true;
        }

        float Eased(float t) => ease switch
        {
            Ease.OutCubic => 1 - MathF.Pow(1 - t, 3),
            Ease.InOutCubic => t < 0.5f ? 4 * t * t * t : 1 - MathF.Pow(-2 * t + 2, 3) / 2,
            _ => t,
        };
    }

    /// <summary>The persistent object that updates the tweens.</summary>
    class TweenRunner : MonoBehaviour
    {
        static TweenRunner instance;
        readonly List<Tween> tweens = new List<Tween>();

        internal static Tween Add(UnityEngine.Object target, float duration, Func<Action<float>> begin)
        {
            if (instance == null || instance.destroyed)
            {
                var go = new GameObject("[DOTween]");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<TweenRunner>();
            }
            var tween = new Tween { target = target, duration = duration, begin = begin };
            instance.tweens.Add(tween);
            return tween;
        }

        void Update()
        {
            foreach (Tween tween in tweens.ToList())
            {
                if (tween.Advance(Time.deltaTime)) tweens.Remove(tween);
            }
        }
    }

    public static class ShortcutExtensions
    {
        public static Tween DOFade(this CanvasGroup target, float endValue, float duration) =>
            TweenRunner.Add(target, duration, () =>
            {
                float from = target.alpha;
                return t => target.alpha = from + (endValue - from) * t;
            });

        public static Tween DOFloat(this Material target, float endValue, string property, float duration) =>
            TweenRunner.Add(target, duration, () =>
            {
                float from = target.GetFloat(property);
                return t => target.SetFloat(property, from + (endValue - from) * t);
            });

        public static Tween DOColor(this SpriteRenderer target, Color endValue, float duration) =>
            TweenRunner.Add(target, duration, () =>
            {
                Color from = target.color;
                return t => target.color = Color.Lerp(from, endValue, t);
            });

        public static Tween DOMoveY(this Transform target, float endValue, float duration) =>
            TweenRunner.Add(target, duration, () =>
            {
                float from = target.position.y;
                return t => target.position = new Vector3(target.position.x, from + (endValue - from) * t, target.position.z);
            });
    }

    public static class TweenSettingsExtensions
    {
        public static Tween SetEase(this Tween tween, Ease ease) { tween.ease = ease; return tween; }
        public static Tween SetDelay(this Tween tween, float delay) { tween.delay = delay; return tween; }
        public static Tween OnComplete(this Tween tween, TweenCallback action) { tween.onComplete = action; return tween; }
    }
}
