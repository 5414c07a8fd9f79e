using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The tutorial of a level that has one: its hint shows from the start of play until the player's
/// first move has played out. While it is active, items are free and no match hint shows.
/// </summary>
public class TutorialOverlayHandler : MonoBehaviour
{
	/// <summary>
	/// Hints by level global index: the first tutorial level, and the well of level 66.
	/// </summary>
	static readonly Dictionary<int, string> TUTORIALS = new Dictionary<int, string>
	{
		{ 1, "Swap two fruits next to each other\nto line up 3 or more of a kind!" },
		{ 66, "The well turns fruits into water drops.\nMatch them!" },
	};

	/// <summary>
	/// The board camera's position, set by PlaySceneHandler after it centres the board.
	/// </summary>
	public static Vector3 camPos;

	static TutorialOverlayHandler instance;
	static string activeKey;
	static bool moved;

	public tk2dTextMesh message;

	void Awake()
	{
		instance = this;
		message.gameObject.SetActive(false);
	}

	public static bool IsActive()
	{
		return activeKey != null;
	}

	/// <summary>
	/// The tutorial key of the level, or null when it has none.
	/// </summary>
	public static string GetAvailable(int globalIndex)
	{
		string key;
		return TUTORIALS.TryGetValue(globalIndex, out key) ? key : null;
	}

	public static void Activate(string key)
	{
		Deactivate();
		activeKey = key;
		moved = false;
		JMFRelay.OnPlayerMove += OnPlayerMove;
		JMFRelay.OnBoardStable += OnBoardStable;
		if (instance != null)
		{
			instance.message.text = key;
			instance.message.gameObject.SetActive(true);
		}
	}

	public static void Deactivate()
	{
		JMFRelay.OnPlayerMove -= OnPlayerMove;
		JMFRelay.OnBoardStable -= OnBoardStable;
		activeKey = null;
		if (instance != null)
			instance.message.gameObject.SetActive(false);
	}

	static void OnPlayerMove()
	{
		moved = true;
	}

	static void OnBoardStable()
	{
		if (moved)
			Deactivate();
	}
}
