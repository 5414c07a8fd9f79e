/*
 * Builds a Width × Height grid of pooled cells, centred on the board's transform, and keeps them
 * in one row-major list. Start must run Invalidate before Load, because Load sets cell types
 * through the indexer. The indexer returns null until the cells exist. After that, Update calls
 * UpdateCell on every cell, row by row, each frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class JPMBoard : MonoBehaviour
{
    #region Cells
    /// <summary>
    /// Holds the cells in the order Invalidate adds them, with index = y * Width + x.
    /// </summary>
    List<JPMCell> cells = new List<JPMCell>();

    /// <summary>
    /// An index outside the list returns null instead of throwing.
    /// </summary>
    public JPMCell this[int index]
    {
        get
        {
            if (index >= 0 && index < cells.Count)
            {
                return cells[index];
            }
            return null;
        }
    }

    /// <summary>
    /// Maps grid coordinates to the flat list. For example, with Width 8, cell (3, 2) is at index 2
    /// * 8 + 3 = 19. Coordinates outside the grid return null.
    /// </summary>
    public JPMCell this[int x, int y]
    {
        get
        {
            if (x < 0 || x >= JPMCFG.Width)
            {
                return null;
            }
            if (y < 0 || y >= JPMCFG.Height)
            {
                return null;
            }
            return this[y * JPMCFG.Width + x];
        }
    }
    #endregion

	// Use this for initialization
	void Start() 
    {
        Invalidate();
        Load();
	}

    // Update is called once per frame
    void Update()
    {
        for (int y = 0; y < JPMCFG.Height; y++)
        {
            for (int x = 0; x < JPMCFG.Width; x++)
            {
                this[x, y].UpdateCell();
            }
        }
    }

    public void Invalidate()
    {
        // Clearing first lets Invalidate be called again without stacking a second grid on top of
        // the old one.
        ClearCells();

        // Gives the centre of the first cell, so the grid is centred on the board. For example,
        // with Width 3, CellSize 1 and CellPadding 0.1, the total width is 3.2, half of it negated
        // is -1.6, and adding 0.5 gives centres at -1.1, 0 and 1.1.
        float startX = JPMCFG.Width * JPMCFG.CellSize + (JPMCFG.Width - 1) * JPMCFG.CellPadding;
        startX *= -0.5f;
        startX += JPMCFG.CellSize * 0.5f;

        float startY = JPMCFG.Height * JPMCFG.CellSize + (JPMCFG.Height - 1) * JPMCFG.CellPadding;
        startY *= -0.5f;
        startY += JPMCFG.CellSize * 0.5f;
        for (int y = 0; y < JPMCFG.Height; ++y)
        {
            for (int x = 0; x < JPMCFG.Width; x++)
            {
                // Cells are added with y in the outer loop and x in the inner one, which matches
                // the indexer's y * Width + x.
                JPMCell cell = BMPool.GetItem<JPMCell>("JPMCell", transform);
                cell.name = string.Format("Cell {0}x{1}", x, y);
                cell.transform.localPosition = new Vector3(
                    startX + x * JPMCFG.CellSize + x * JPMCFG.CellPadding,
                    startY + y * JPMCFG.CellSize + y * JPMCFG.CellPadding,
                    0);
                cell.Initialize(this, x, y, JPMCFG.CellSize);
                cells.Add(cell);
            }
        }
    }

    public void Load()
    {
        for (int y = 0; y < JPMCFG.Height; y++)
        {
            for (int x = 0; x < JPMCFG.Width; x++)
            {
                // Every row except the last (y = Height - 1) is NORMAL; the last row holds the
                // GENERATOR cells.
                if (y < JPMCFG.Height - 1)
                {
                    this[x, y].Type = JPM_CELL_TYPE.NORMAL;
                }
                else
                {
                    this[x, y].Type = JPM_CELL_TYPE.GENERATOR;
                }
            }
        }
    }

    void ClearCells()
    {
        for (int i = 0; i < cells.Count; i++)
        {
            // Cells with a BMRecycler component go back to the pool; any others are destroyed
            // outright.
            BMRecycler recycler = cells[i].GetComponent<BMRecycler>();
            if (recycler == null)
            {
                Destroy(cells[i].gameObject);
            }
            else
            {
                BMPool.Abandon(cells[i].gameObject);
            }
        }
        // Emptying the list keeps the indexers from returning cells that were recycled or
        // destroyed.
        cells.Clear();
    }
}
