// Stand-in for HOTween's ABSTweenComponent, the base of Tweener and Sequence.
using System.Collections;
using DG.Tweening.Core;

namespace Holoville.HOTween.Core
{
	public abstract class ABSTweenComponent
	{
		internal Motion m;

		public void Play() { m.playing = true; }

		public void Kill() { m.Kill(false); }

		public IEnumerator WaitForCompletion()
		{
			while (!m.done && !m.killed) yield return null;
		}
	}
}
