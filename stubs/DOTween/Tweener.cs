// Stand-in for DOTween's Tweener: moves one value from where it is at its start to the end value.
using System;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
	public sealed class Tweener : Tween
	{
		Tweener()
		{
		}

		internal static Tweener Make<T>(object target, Func<T> get, Action<T> set, T end, float duration)
		{
			Tweener t = new Tweener();
			Motion m = t.m = new Motion(Motion.DOTweens, false) { target = target, duration = duration, playing = true };
			T start = default(T);
			m.setup = () => {
				start = get();
				if (m.speedBased && start is Vector3 a && end is Vector3 b)
				{
					float dx = b.x - a.x, dy = b.y - a.y, dz = b.z - a.z;
					m.duration = (float)Math.Sqrt(dx * dx + dy * dy + dz * dz) / duration;
				}
			};
			m.apply = f => set((T)Motion.Mix(start, end, Motion.Ease(t.ease.ToString(), f)));
			return t;
		}
	}
}
