/*
 * Block that keeps a live count of its enabled instances in TotalCount.
 */
using UnityEngine;

public class SpiralSnow : Block {

	public static int TotalCount{ get; private set; }

	void OnEnable()
	{
		TotalCount++;
	}

	void OnDisable()
	{
		TotalCount--;
	}
}
