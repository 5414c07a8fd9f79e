// Stand-in for HOTween's ABSTweenComponentParms, the settings TweenParms and SequenceParms share.
using DG.Tweening.Core;

namespace Holoville.HOTween.Core
{
	public abstract class ABSTweenComponentParms
	{
		internal object id;
		internal int loops = 1;
		internal LoopType loopType;
		internal TweenDelegate.TweenCallback onComplete;

		internal void Init(Motion m)
		{
			m.id = id;
			m.loops = loops;
			m.yoyo = loopType == LoopType.Yoyo;
			if (onComplete != null) m.onComplete = onComplete.Invoke;
		}
	}
}
