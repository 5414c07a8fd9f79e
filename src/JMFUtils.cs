// The running GameManager and the scaling of board objects to its cell size.
using UnityEngine;

public static class JMFUtils
{
	public static GameManager GM { get; set; }

	/// <summary>
	/// Fits an object to one cell.
	/// </summary>
	public static void autoScale(GameObject go)
	{
		go.transform.localScale = Vector3.one * GM.Size;
	}

	/// <summary>
	/// Fits a piece to one cell, leaving a gap to its neighbours.
	/// </summary>
	public static void autoScalePadded(GameObject go)
	{
		go.transform.localScale = Vector3.one * GM.Size * 0.9f;
	}

	/// <summary>
	/// The object's scale measured in cells.
	/// </summary>
	public static Vector3 GetScaleRatio(GameObject go)
	{
		return go.transform.localScale / GM.Size;
	}
}
