// Stand-in for HOTween's Sequence: tweens, intervals and callbacks on one timeline, started by Play.
using DG.Tweening.Core;
using Holoville.HOTween.Core;

namespace Holoville.HOTween
{
	public class Sequence : ABSTweenComponent
	{
		public Sequence() : this(new SequenceParms())
		{
		}

		public Sequence(SequenceParms parms)
		{
			m = new Motion(Motion.HOTweens, true);
			parms.Init(m);
		}

		public float Append(ABSTweenComponent twMember) { return Insert(m.duration, twMember); }

		public float Insert(float time, ABSTweenComponent twMember)
		{
			m.Insert(time, twMember.m);
			return m.duration;
		}

		public float AppendInterval(float duration) { return m.duration += duration; }

		public void InsertCallback(float time, TweenDelegate.TweenCallback callback) { m.InsertCall(time, callback.Invoke); }
	}
}
