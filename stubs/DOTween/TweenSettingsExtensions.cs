// Stand-in for DOTween's TweenSettingsExtensions: the chained settings of a tween.
namespace DG.Tweening
{
	public static class TweenSettingsExtensions
	{
		public static T SetEase<T>(this T t, Ease ease) where T : Tween
		{
			t.ease = ease;
			return t;
		}

		public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
		{
			t.m.loops = loops;
			t.m.yoyo = loopType == LoopType.Yoyo;
			return t;
		}

		public static T SetId<T>(this T t, object id) where T : Tween
		{
			t.m.id = id;
			return t;
		}

		/// <summary>
		/// Only Vector3 tweens turn speed into duration here; DOTween does floats too.
		/// </summary>
		public static T SetSpeedBased<T>(this T t) where T : Tween
		{
			t.m.speedBased = true;
			return t;
		}

		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
		{
			t.m.onComplete = action.Invoke;
			return t;
		}
	}
}
