/*
 * Calls StealPiece on each top-row board and on the board above every OUT portal, then clears
 * IsStealed on all boards. It keeps returning itself until all boards are stable and
 * CollectTreasure returns false, and then goes to GM.matchPump.
 */
using UnityEngine;
using PriveLio.Diagnostics;
using BMCommon;

public class DropPump : GamePump
{
	public DropPump ()
	{
	}
	public override PUMP_STATE State { get { return PUMP_STATE.DROP; } }

	public override GamePump Next ()
    {
        for (int i = 0; i < Block.BLOCK_COUNT; ++i)
            GM[i, 0].StealPiece();

        // 균열 벽이 떨어지는 현상 수정.
        foreach(var v in GM.Boards)
        {
            // 균열 벽 위의 말을 떨어트린다.
            if(v.PortalType == PORTAL_TYPE.OUT && v.Top != null)
            {
                v.Top.StealPiece();
            }
        }

        foreach (var v in GM.Boards)
            v.IsStealed = false;

        if (!GM.IsAllBoardStable)
            return this;

		if (GM.CollectTreasure ())
		{
			return this;
		}
		return GM.matchPump;        
	}
}
