// Stand-in for HOTween's HOTween: creates tweens and controls them by id, tweener or target.
using DG.Tweening.Core;

namespace Holoville.HOTween
{
	public static class HOTween
	{
		// Stand-in-only: the playing tweens and sequences that will end by themselves.
		public static int RunningCount { get { return Motion.Count(Motion.HOTweens, true); } }

		public static Tweener To(object target, float duration, TweenParms parms) { return new Tweener(target, duration, parms, false); }

		public static Tweener To(object target, float duration, string propName, object endValue)
		{
			return To(target, duration, new TweenParms().Prop(propName, endValue));
		}

		public static Tweener From(object target, float duration, TweenParms parms) { return new Tweener(target, duration, parms, true); }

		public static bool IsTweening(int id) { return Motion.HOTweens.Exists(m => m.playing && Equals(m.id, id)); }

		public static void Complete(int id)
		{
			foreach (Motion m in Motion.HOTweens.FindAll(x => Equals(x.id, id))) m.Complete(true);
		}

		public static void Complete(Tweener tweener)
		{
			if (tweener != null) tweener.m.Complete(true);
		}

		public static void Kill(Tweener tweener) { tweener.m.Kill(false); }

		public static void Kill(object target)
		{
			foreach (Motion m in Motion.HOTweens.FindAll(x => x.target == target)) m.Kill(false);
		}
	}
}
