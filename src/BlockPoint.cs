// The score that pops up over the board where points were won, then floats up and goes back to the pool.
using UnityEngine;
using DG.Tweening;

public class BlockPoint : BMRecycler
{
	public tk2dTextMesh text;

	public void ShowPoint(int colorIndex, int point)
	{
		text.text = point.ToString();
		transform.DOMoveY(transform.position.y + 0.5f, 0.5f).OnComplete(() => BMPool.Abandon(gameObject));
	}
}
