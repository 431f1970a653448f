// Replacement for the DOTween tweening library, written from the game's calls: material colours,
// floats, vectors and fades, and a transform's local y, run over the engine's frames in game time.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
    public class Tweener
    {
        static List<Tweener> running = new List<Tweener>();
        float delay, duration, elapsed;
        bool started;
        Func<Action<float>> begin;
        Action<float> apply;

        static Tweener() { Engine.Tick += Update; }

        /// <summary>begin reads the start value when the tween starts and gives what applies each step.</summary>
        internal Tweener(float duration, Func<Action<float>> begin)
        {
            this.duration = duration;
            this.begin = begin;
            running.Add(this);
        }

        public Tweener SetDelay(float delay) { this.delay = delay; return this; }

        static void Update()
        {
            foreach (var t in running.ToArray())
            {
                if (t.delay > 0) { t.delay -= Time.deltaTime; continue; }
                if (!t.started) { t.started = true; t.apply = t.begin(); }
                t.elapsed += Time.deltaTime;
                float k = t.duration <= 0 ? 1 : Mathf.Clamp01(t.elapsed / t.duration);
                // Every tween follows the out-quad curve k * (2 - k), DOTween's default ease;
                // halfway through, the value is 0.75 of the way. This stub has no SetEase to
                // choose another curve, which the real Tweener allows.
                t.apply(k * (2 - k));
                if (k >= 1) running.Remove(t);
            }
        }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOColor(this Material m, Color to, string property, float duration)
        {
            return new Tweener(duration, () => { Color from = m.GetColor(property); return k => m.SetColor(property, Color.Lerp(from, to, k)); });
        }

        public static Tweener DOFloat(this Material m, float to, string property, float duration)
        {
            return new Tweener(duration, () => { float from = m.GetFloat(property); return k => m.SetFloat(property, Mathf.Lerp(from, to, k)); });
        }

        public static Tweener DOVector(this Material m, Vector4 to, string property, float duration)
        {
            return new Tweener(duration, () => { Vector4 from = m.GetVector(property); return k => m.SetVector(property, Vector4.Lerp(from, to, k)); });
        }

        public static Tweener DOFade(this Material m, float alpha, float duration)
        {
            return new Tweener(duration, () =>
            {
                float from = m.color.a;
                return k => { Color c = m.color; m.color = new Color(c.r, c.g, c.b, Mathf.Lerp(from, alpha, k)); };
            });
        }

        public static Tweener DOLocalMoveY(this Transform t, float y, float duration)
        {
            return new Tweener(duration, () =>
            {
                float from = t.localPosition.y;
                return k => { if (t != null) t.localPosition = new Vector3(t.localPosition.x, Mathf.Lerp(from, y, k), t.localPosition.z); };
            });
        }
    }
}

namespace DG.Tweening.Plugins.Options
{
    /// <summary>Placeholder, so that the scripts' using lines stay.</summary>
    public struct NoOptions { }
}
