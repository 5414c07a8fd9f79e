// Stand-in for DOTween's ShortcutExtensions: tweens on a Transform or SpriteRenderer.
using UnityEngine;

namespace DG.Tweening
{
	public static class ShortcutExtensions
	{
		/// <summary>
		/// The snapping argument is ignored here; in DOTween, true rounds the moved values to whole
		/// numbers.
		/// </summary>
		public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
		{
			return Tweener.Make(target, () => target.position, v => target.position = v, endValue, duration);
		}

		public static Tweener DOMoveY(this Transform target, float endValue, float duration)
		{
			return Tweener.Make(target, () => target.position.y, y => {
				Vector3 p = target.position;
				p.y = y;
				target.position = p;
			}, endValue, duration);
		}

		public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
		{
			return Tweener.Make(target, () => target.localScale, v => target.localScale = v, endValue, duration);
		}

		public static Tweener DOScaleX(this Transform target, float endValue, float duration)
		{
			return Tweener.Make(target, () => target.localScale.x, x => {
				Vector3 s = target.localScale;
				s.x = x;
				target.localScale = s;
			}, endValue, duration);
		}

		public static Tweener DOScaleY(this Transform target, float endValue, float duration)
		{
			return Tweener.Make(target, () => target.localScale.y, y => {
				Vector3 s = target.localScale;
				s.y = y;
				target.localScale = s;
			}, endValue, duration);
		}

		public static Tweener DOColor(this SpriteRenderer target, Color endValue, float duration)
		{
			return Tweener.Make(target, () => target.color, c => target.color = c, endValue, duration);
		}
	}
}
