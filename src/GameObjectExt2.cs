using UnityEngine;
using Holoville.HOTween;

namespace BMCommon
{
	public static class GameObjectExt2
	{
		/// <summary>
		/// Shows the object and grows it from nothing to its own scale over the duration.
		/// </summary>
		public static void PopupFadeIn(this GameObject go, float duration)
		{
			Vector3 scale = go.transform.localScale;
			go.transform.localScale = Vector3.zero;
			go.SetActive(true);
			HOTween.To(go.transform, duration, new TweenParms().Prop("localScale", scale).Ease(EaseType.EaseOutBack));
		}
	}
}
