using System;
using Holoville.HOTween;
using UnityEngine;

/// <summary>
/// The intro shown before level 1 is first played: it stays up a few seconds, then hides and calls back.
/// </summary>
public class CutSceneAnimation : MonoBehaviour
{
	const float PLAY_TIME = 2f;

	public void StartCutScene(float aspect, Action onComplete)
	{
		gameObject.SetActive(true);
		Sequence seq = new Sequence(new SequenceParms().OnComplete(() => {
			gameObject.SetActive(false);
			onComplete();
		}));
		seq.AppendInterval(PLAY_TIME);
		seq.Play();
	}
}
