using UnityEngine;

/// <summary>
/// The frog's part of a piece object: it eats matched pieces of its colour and, once it has eaten
/// the level's bombJumperFillingCount, can be tapped to jump.
/// </summary>
public class Frog : MonoBehaviour
{
	public bool EnableEating { get; set; }
	public int EatingCount { get; set; }

	public bool IsReadyToJump
	{
		get { return EatingCount >= JMFUtils.GM.CurrentLevel.bombJumperFillingCount; }
	}

	/// <summary>
	/// A pooled object starts each use hungry again.
	/// </summary>
	void OnEnable()
	{
		EnableEating = false;
		EatingCount = 0;
	}
}
