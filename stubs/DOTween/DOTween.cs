// Stand-in for the tweening library (DG.Tweening: Tween, Tweener, TweenCallback, the DO* shortcuts,
// SetEase, OnComplete, Kill, DOPause/DOPlay, DOTweenAnimation): plain replacement so the project's
// code runs here. A tween advances on Engine.OnFrame by Time.deltaTime (eased by its curve, linear
// by default), applies its end value, then calls onComplete. Engine.Reset drops the frame hooks, so
// tweens end with the scene; DOTween.KillAll() clears them too.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    public class Tween
    {
        public TweenCallback onComplete;
        internal object m_target;
        internal float m_duration, m_elapsed;
        internal bool m_paused, m_active;
        internal AnimationCurve m_curve;
        internal Action<float> m_apply;

        internal Tween(object target, float duration, Action<float> apply)
        {
            m_target = target; m_duration = duration; m_apply = apply; m_active = true;
            DOTween.s_tweens.RemoveAll(t => t.m_target is UnityEngine.Object o && o == null);
            DOTween.s_tweens.Add(this);
            Engine.OnFrame += Tick;
        }

        /// <summary>Stops the tween; with complete, first jumps to the end and calls onComplete.</summary>
        public void Kill(bool complete = false)
        {
            if (!m_active) return;
            End();
            if (complete) { m_apply(1f); onComplete?.Invoke(); }
        }

        void End()
        {
            m_active = false;
            Engine.OnFrame -= Tick;
            DOTween.s_tweens.Remove(this);
        }

        void Tick()
        {
            if (!m_active) return;
            if (m_target is UnityEngine.Object o && o == null) { End(); return; }
            if (m_paused) return;
            m_elapsed += Time.deltaTime;
            float t = m_duration <= 0f || m_elapsed >= m_duration - 1e-4f ? 1f : m_elapsed / m_duration;
            m_apply(t < 1f && m_curve != null ? m_curve.Evaluate(t) : t);
            if (t >= 1f) { End(); onComplete?.Invoke(); }
        }
    }

    public class Tweener : Tween
    {
        internal Tweener(object target, float duration, Action<float> apply) : base(target, duration, apply) { }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> s_tweens = new List<Tween>();

        /// <summary>Stops every running tween without completing it.</summary>
        public static void KillAll()
        {
            foreach (var t in s_tweens.ToArray()) t.Kill();
            s_tweens.Clear();
        }

        internal static int SetPaused(object target, bool paused)
        {
            int n = 0;
            foreach (var t in s_tweens) if (ReferenceEquals(t.m_target, target) && t.m_active) { t.m_paused = paused; n++; }
            return n;
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, AnimationCurve animCurve) where T : Tween { t.m_curve = animCurve; return t; }
        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween { t.onComplete = action; return t; }
    }

    public static class ShortcutExtensions
    {
        public static Tweener DOMove(this Transform target, Vector3 endValue, float duration)
        {
            var from = target.position;
            return new Tweener(target, duration, k => target.position = from + (endValue - from) * k);
        }

        public static Tweener DOFade(this Image target, float endValue, float duration)
        {
            float from = target.color.a;
            return new Tweener(target, duration, k => { var c = target.color; c.a = from + (endValue - from) * k; target.color = c; });
        }

        /// <summary>Pauses the target's tweens; returns how many.</summary>
        public static int DOPause(this Component target) => DOTween.SetPaused(target, true);
        /// <summary>Resumes the target's paused tweens; returns how many.</summary>
        public static int DOPlay(this Component target) => DOTween.SetPaused(target, false);
    }

    /// <summary>A tween set up on an object: here a timer of `duration` seconds (nothing is animated)
    /// that DORestart starts over and DORewind stops at its start.</summary>
    public class DOTweenAnimation : MonoBehaviour
    {
        public string id = "";
        public float duration = 1f;
        [NonSerialized] Tweener m_tween;

        public void DORestart()
        {
            m_tween?.Kill();
            m_tween = new Tweener(this, duration, k => { });
        }

        public void DORewind()
        {
            m_tween?.Kill();
            m_tween = null;
        }

        /// <summary>Rewinds every DOTweenAnimation in the scene whose id is id.</summary>
        public void DORewindAllById(string id)
        {
            foreach (var a in FindObjectsOfType<DOTweenAnimation>()) if (a.id == id) a.DORewind();
        }
    }
}
