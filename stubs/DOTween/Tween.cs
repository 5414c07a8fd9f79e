// Stand-in for DOTween's Tween: a tweener or sequence run by the shared engine.
using DG.Tweening.Core;

namespace DG.Tweening
{
	public abstract class Tween
	{
		internal Motion m;
		internal Ease ease = Ease.OutQuad;

		public bool IsPlaying() { return m.playing && !m.done && !m.killed; }

		public void Kill(bool complete = false) { m.Kill(complete); }

		public void Play() { m.playing = true; }
	}
}
