using UnityEngine;
using Holoville.HOTween;

/// <summary>
/// The belt picture under a conveyor cell: a light while a piece comes onto the belt, and a belt
/// texture that rolls along as the belt moves.
/// </summary>
public class Conveyor : MonoBehaviour
{
	public GameObject lightOn;
	public Transform belt;

	public bool IsLightIsOn
	{
		get { return lightOn.activeSelf; }
		set { lightOn.SetActive(value); }
	}

	/// <summary>
	/// Rolls the belt texture the given number of cells in the time the pieces take to move; the
	/// texture repeats every cell, so it then snaps back.
	/// </summary>
	public void Move(float cells)
	{
		belt.localPosition = Vector3.zero;
		HOTween.To(belt, 0.2f, new TweenParms().Prop("localPosition", Vector3.up * cells).OnComplete(() => belt.localPosition = Vector3.zero));
	}
}
