// Stand-in for DOTween's DOTween: creates tweens and controls them by id or target.
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
	public static class DOTween
	{
		public static Sequence Sequence() { return new Sequence(); }

		public static Tweener To(DOGetter<Vector3> getter, DOSetter<Vector3> setter, Vector3 endValue, float duration)
		{
			return Tweener.Make(null, () => getter(), v => setter(v), endValue, duration);
		}

		public static bool IsTweening(object targetOrId) { return Find(targetOrId).Count > 0; }

		public static void Complete(object targetOrId, bool withCallbacks = false)
		{
			foreach (Motion m in Find(targetOrId)) m.Complete(withCallbacks);
		}

		public static void Kill(object targetOrId, bool complete = false)
		{
			foreach (Motion m in Find(targetOrId)) m.Kill(complete);
		}

		// Stand-in only: tweens playing that will end (endless loops left out); the host waits for 0.
		public static int RunningCount { get { return Motion.Count(Motion.DOTweens, true); } }

		static List<Motion> Find(object targetOrId)
		{
			return Motion.DOTweens.FindAll(m => Equals(m.id, targetOrId) || m.target == targetOrId);
		}
	}
}
