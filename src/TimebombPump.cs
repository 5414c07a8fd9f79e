/*
 * Sets GM.ExplodedBomb when any filled board holds a TimeBombPiece whose FallBackTime has reached
 * 0 or below, and clears it otherwise. It always continues to GM.snowmanPump.
 */
using PriveLio.Diagnostics;
using BMCommon;
using UnityEngine;

public class TimebombPump : GamePump
{
	public TimebombPump ()
	{
	}

	public override PUMP_STATE State { get { return PUMP_STATE.TIMEBOMB; } }

	public override GamePump Next ()
	{
		GM.ExplodedBomb = false;

		foreach (Board bd in GM.Boards)
        {
			if (!bd.IsFilled)
				continue;

			if (!(bd.PD is TimeBombPiece))
				continue;

			if (bd.Piece.FallBackTime > 0)
				continue;

			GM.ExplodedBomb = true;
			break;
		}
			
		return GM.snowmanPump;
	}


}
