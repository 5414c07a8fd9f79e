// The dashed outline around the board's playable cells.
using UnityEngine;

public class DashBound : MonoBehaviour
{
	public float blockScale = 1f;

	public Point[] BlockPositions { get; private set; }

	public void SetBlockPositions(Point[] pts)
	{
		BlockPositions = pts;
	}
}
