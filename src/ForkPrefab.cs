using System;
using Holoville.HOTween;
using UnityEngine;

/// <summary>
/// The hammer item's fork: flies from the button to the tapped cell, then calls back.
/// </summary>
public class ForkPrefab : MonoBehaviour
{
	public void Fork(Vector3 from, Vector3 to, Action onComplete)
	{
		transform.position = from;
		HOTween.To(transform, 0.4f, new TweenParms().Prop("position", to).Ease(EaseType.EaseInQuad).OnComplete(() => onComplete()));
	}
}
