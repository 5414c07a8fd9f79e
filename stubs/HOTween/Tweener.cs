// Stand-in for HOTween's Tweener: moves the named properties of one target.
using DG.Tweening.Core;
using Holoville.HOTween.Core;

namespace Holoville.HOTween
{
	public class Tweener : ABSTweenComponent
	{
		internal Tweener(object target, float duration, TweenParms parms, bool isFrom)
		{
			m = new Motion(Motion.HOTweens, false) { target = target, duration = duration, playing = true };
			parms.Init(m, target, isFrom);
			if (isFrom) m.Prime();
		}
	}
}
