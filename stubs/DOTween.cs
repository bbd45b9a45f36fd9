// Stand-in for DOTween (DG.Tweening): tweens on game time, stepped by Engine.Step; only the members
// that the game calls.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
	public enum Ease { OutQuad, InQuad, InOutCubic, OutSine, InQuart }

	public delegate void TweenCallback();

	public class Tween
	{
		internal static readonly List<Tween> all = new List<Tween>();
		private readonly object target;
		private readonly float duration;
		private readonly Func<Action<float>> begin;
		private Action<float> apply;
		private float delay, elapsed;
		private Ease ease = Ease.OutQuad;
		private TweenCallback onComplete;

		/// <summary>begin reads the start value when the tween starts and gives the setter of its progress.</summary>
		internal Tween(object target, float duration, Func<Action<float>> begin)
		{
			this.target = target;
			this.duration = duration;
			this.begin = begin;
			all.Add(this);
		}

		public Tween SetEase(Ease value)
		{
			ease = value;
			return this;
		}

		public Tween SetDelay(float value)
		{
			delay = value;
			return this;
		}

		public Tween OnComplete(TweenCallback callback)
		{
			onComplete = callback;
			return this;
		}

		internal static void StepAll(float deltaTime)
		{
			foreach (Tween t in all.ToList())
				if (all.Contains(t))
					t.Step(deltaTime);
		}

		internal static void Kill(object target)
		{
			all.RemoveAll(t => t.target == target);
		}

		private void Step(float deltaTime)
		{
			elapsed += deltaTime;
			if (elapsed < delay)
				return;
			apply = apply ?? begin();
			float t = Math.Min(1f, (elapsed - delay) / duration);
			apply(Evaluate(t));
			if (t < 1f)
				return;
			all.Remove(this);
			onComplete?.Invoke();
		}

		private float Evaluate(float t)
		{
			switch (ease)
			{
				case Ease.InQuad: return t * t;
				case Ease.InOutCubic: return t < 0.5f ? 4f * t * t * t : 1f - (float)Math.Pow(2f - 2f * t, 3) / 2f;
				case Ease.OutSine: return (float)Math.Sin(t * Math.PI / 2);
				case Ease.InQuart: return t * t * t * t;
				default: return 1f - (1f - t) * (1f - t);
			}
		}
	}

	public static class ShortcutExtensions
	{
		public static Tween DOScale(this Transform transform, Vector3 endValue, float duration)
		{
			return new Tween(transform, duration, () =>
			{
				Vector3 from = transform.localScale;
				return p => transform.localScale = from + (endValue - from) * p;
			});
		}

		/// <summary>Swings by punch and dies out, ending where it began.</summary>
		public static Tween DOPunchScale(this Transform transform, Vector3 punch, float duration, int vibrato, float elasticity)
		{
			return new Tween(transform, duration, () =>
			{
				Vector3 from = transform.localScale;
				// elasticity is ignored here, unlike DOTween, which uses it to set how far the
				// punch swings back past the start.
				return p => transform.localScale = from + punch * ((float)Math.Sin(p * Math.PI * vibrato) * (1f - p));
			});
		}

		public static Tween DOFade(this SpriteRenderer renderer, float endValue, float duration)
		{
			return new Tween(renderer, duration, () => Lerp(renderer.color.a, endValue, a => renderer.color.a = a));
		}

		public static Tween DOFade(this Text text, float endValue, float duration)
		{
			return new Tween(text, duration, () => Lerp(text.color.a, endValue, a => text.color.a = a));
		}

		public static Tween DOPitch(this AudioSource source, float endValue, float duration)
		{
			return new Tween(source, duration, () => Lerp(source.pitch, endValue, v => source.pitch = v));
		}

		public static void DOKill(this Component target)
		{
			Tween.Kill(target);
		}

		private static Action<float> Lerp(float from, float to, Action<float> set)
		{
			return p => set(from + (to - from) * p);
		}
	}
}
