// A cell of the falling-block board: holds at most one block; a generator makes one when empty.
using UnityEngine;

public class JPMCell : MonoBehaviour
{
	JPMBoard board;
	int x;
	int y;
	float size;

	public JPM_CELL_TYPE Type { get; set; }
	public JPMBlock Block { get; private set; }

	public void Initialize(JPMBoard b, int x, int y, float size)
	{
		board = b;
		this.x = x;
		this.y = y;
		this.size = size;
	}

	public void UpdateCell()
	{
		// A generator with no block takes one from the pool and sets it at rest at its own centre;
		// after that, the held block, new or old, gets its update.
		if (Block == null && Type == JPM_CELL_TYPE.GENERATOR) {
			Block = BMPool.GetItem<JPMBlock>("JPMBlock", transform);
			Block.transform.localPosition = Vector3.zero;
			Block.speed = 0;
			Block.Cell = this;
		}
		if (Block != null) {
			Block.UpdateBlock();
		}
	}

	public bool CanDrop()
	{
		JPMCell below = board[x, y - 1];
		// True only when a cell exists below and that cell holds no block.
		return below != null && below.Block == null;
	}

	public void Drop()
	{
		// Call only after CanDrop returns true; the cell below is not checked here.
		JPMCell below = board[x, y - 1];
		JPMBlock block = Block;
		Block = null;
		below.Block = block;
		block.Cell = below;
		block.transform.SetParent(below.transform, false);
		// After reparenting, the block is raised by one cell pitch, size plus CellPadding, so it
		// keeps its place on screen if cells sit one pitch apart. With a size of 1 it starts 1.1
		// above the lower cell.
		Vector3 p = block.transform.localPosition;
		p.y += size + JPMCFG.CellPadding;
		block.transform.localPosition = p;
	}
}
