// Stand-in for DOTween (DG.Tweening), the tween library: delayed calls and float or int tweens, run each
// frame by a behaviour of its own on scaled time, or on unscaled time where the flags say so.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	public delegate void TweenCallback();
	public delegate T DOGetter<out T>();
	public delegate void DOSetter<in T>(T pNewValue);

	public class Tween
	{
		internal float delay, duration, elapsed;
		internal bool independent, begun;
		internal Action begin;
		internal Action<float> apply;

		public Tween SetDelay(float delay)
		{
			this.delay = delay;
			return this;
		}
		public Tween SetUpdate(bool isIndependentUpdate)
		{
			independent = isIndependentUpdate;
			return this;
		}
		// Runs the tween on by deltaTime; true once it has ended.
		internal bool Step(float deltaTime)
		{
			delay -= deltaTime;
			if (delay > 0f)
			{
				return false;
			}
			if (!begun)
			{
				begun = true;
				begin?.Invoke();
			}
			elapsed -= delay;
			delay = 0f;
			float progress = elapsed < duration ? elapsed / duration : 1f;
			apply(progress);
			return progress == 1f;
		}
	}

	public class DOTween : MonoBehaviour
	{
		static DOTween runner;
		List<Tween> tweens = new List<Tween>();

		public static Tween To(DOGetter<float> getter, DOSetter<float> setter, float endValue, float duration)
		{
			float start = 0f;
			return Play(new Tween { duration = duration, begin = () => start = getter(), apply = progress => setter(progress < 1f ? start + (endValue - start) * progress : endValue) });
		}
		public static Tween To(DOGetter<int> getter, DOSetter<int> setter, int endValue, float duration)
		{
			int start = 0;
			return Play(new Tween { duration = duration, begin = () => start = getter(), apply = progress => setter((int)Math.Round(start + (endValue - start) * progress)) });
		}
		internal static Tween Play(Tween tween)
		{
			if (runner == null)
			{
				runner = new GameObject("[DOTween]").AddComponent<DOTween>();
			}
			runner.tweens.Add(tween);
			return tween;
		}
		void Update()
		{
			foreach (Tween tween in tweens.ToArray())
			{
				if (tween.Step(tween.independent ? Time.unscaledDeltaTime : Time.deltaTime))
				{
					tweens.Remove(tween);
				}
			}
		}
	}

	public static class DOVirtual
	{
		public static Tween DelayedCall(float delay, TweenCallback callback, bool ignoreTimeScale = true)
		{
			return DOTween.Play(new Tween { delay = delay, independent = ignoreTimeScale, apply = progress => callback() });
		}
	}
}
