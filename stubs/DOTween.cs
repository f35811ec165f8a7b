// Stand-in for DOTween (DG.Tweening): tweens that move their value over engine time, frame by frame,
// after their delay, ticked by the stand-in's player loop.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public enum Ease { OutQuad, Linear }

    public class Tweener
    {
        readonly float duration;
        readonly Func<Action<float>> begin;
        Action<float> apply;
        Action onComplete;
        float delay;
        double elapsed;
        Ease ease = Ease.OutQuad;

        internal Tweener(float duration, Func<Action<float>> begin)
        {
            this.duration = duration;
            this.begin = begin;
            DOTween.tweens.Add(this);
        }

        public Tweener OnComplete(Action action) { onComplete = action; return this; }
        public Tweener SetDelay(float seconds) { delay = seconds; return this; }
        public Tweener SetEase(Ease value) { ease = value; return this; }

        /// <summary>Returns true once the tween has ended; it first moves at the next tick of the player loop.</summary>
        internal bool Tick(float deltaTime)
        {
            if ((elapsed += deltaTime) < delay) return false;
            apply ??= begin();
            float p = duration <= 0 ? 1 : (float)Math.Min(1, (elapsed - delay) / duration);
            apply(ease == Ease.Linear ? p : p * (2 - p));
            if (p < 1) return false;
            onComplete?.Invoke();
            return true;
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tweener> tweens = new List<Tweener>();

        internal static void Tick(float deltaTime)
        {
            foreach (var tween in tweens.ToArray())
                if (tween.Tick(deltaTime)) tweens.Remove(tween);
        }

        internal static Tweener Lerp<T>(Func<T> getter, Action<T> setter, T end, float duration, Func<T, T, float, T> mix) =>
            new Tweener(duration, () => { T start = getter(); return p => setter(p >= 1 ? end : mix(start, end, p)); });

        internal static Tweener Float(Func<float> getter, Action<float> setter, float end, float duration) =>
            Lerp(getter, setter, end, duration, (a, b, p) => a + (b - a) * p);

        internal static Tweener Colour(Func<Color> getter, Action<Color> setter, Color end, float duration) =>
            Lerp(getter, setter, end, duration, (a, b, p) => new Color(a.r + (b.r - a.r) * p, a.g + (b.g - a.g) * p, a.b + (b.b - a.b) * p, a.a + (b.a - a.a) * p));

        public static Tweener To(Func<float> getter, Action<float> setter, float endValue, float duration) =>
            Float(getter, setter, endValue, duration);
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOFade(this Image image, float endValue, float duration) =>
            DOTween.Float(() => image.color.a, a => image.color.a = a, endValue, duration);

        public static Tweener DOFillAmount(this Image image, float endValue, float duration) =>
            DOTween.Float(() => image.fillAmount, f => image.fillAmount = f, endValue, duration);

        public static Tweener DOColor(this Image image, Color endValue, float duration) =>
            DOTween.Colour(() => image.color, c => image.color = c, endValue, duration);

        public static Tweener DOFade(this AudioSource source, float endValue, float duration) =>
            DOTween.Float(() => source.volume, v => source.volume = v, endValue, duration);

        public static Tweener DOColor(this Material material, Color endValue, float duration) =>
            material.DOColor(endValue, "_Color", duration);

        public static Tweener DOColor(this Material material, Color endValue, string property, float duration) =>
            DOTween.Colour(() => material.colors.TryGetValue(property, out var c) ? c : Color.white, c => material.colors[property] = c, endValue, duration);

        public static Tweener DOLocalMoveX(this Transform transform, float endValue, float duration) =>
            DOTween.Float(() => transform.localPosition.x, x => transform.localPosition.x = x, endValue, duration);

        public static Tweener DOMoveX(this Transform transform, float endValue, float duration) =>
            DOTween.Float(() => transform.position.x, x => transform.position = new Vector3(x, transform.position.y, transform.position.z), endValue, duration);

        public static Tweener DOMoveZ(this Transform transform, float endValue, float duration) =>
            DOTween.Float(() => transform.position.z, z => transform.position = new Vector3(transform.position.x, transform.position.y, z), endValue, duration);

        public static Tweener DOLocalMove(this Transform transform, Vector3 endValue, float duration) =>
            DOTween.Lerp(() => transform.localPosition, v => transform.localPosition = v, endValue, duration, (a, b, p) => a + (b - a) * p);

        /// <summary>Shakes around the start position and ends back on it.</summary>
        public static Tweener DOPunchPosition(this Transform transform, Vector3 punch, float duration, int vibrato = 10, float elasticity = 1, bool snapping = false) =>
            new Tweener(duration, () =>
            {
                Vector3 start = transform.localPosition;
                // elasticity and snapping are ignored here, and the shake is a sine that fades
                // linearly over the duration. In DOTween, elasticity sets how far the punch swings
                // back past the start, and snapping rounds the values to integers.
                return p => transform.localPosition = start + punch * (Mathf.Sin(p * vibrato * Mathf.PI) * (1 - p));
            });
    }
}
