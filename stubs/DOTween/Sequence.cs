// Stand-in for DOTween's Sequence: tweens, intervals and callbacks on one timeline.
using DG.Tweening.Core;

namespace DG.Tweening
{
	public sealed class Sequence : Tween
	{
		internal Sequence()
		{
			m = new Motion(Motion.DOTweens, true) { playing = true };
		}

		public Sequence Append(Tween t)
		{
			m.Insert(m.duration, t.m);
			return this;
		}

		public Sequence Insert(float atPosition, Tween t)
		{
			m.Insert(atPosition, t.m);
			return this;
		}

		public Sequence AppendInterval(float interval)
		{
			m.duration += interval;
			return this;
		}

		public Sequence AppendCallback(TweenCallback callback)
		{
			m.InsertCall(m.duration, callback.Invoke);
			return this;
		}
	}
}
