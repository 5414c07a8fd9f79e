/*
 * Once every board is stable, calls Change on every filled board holding a ChameleonPiece. It
 * waits until every change callback has run, and each callback marks its board for a match check.
 * It then moves on to GM.penguinJumpPump; it also goes there straight away when no chameleon was
 * found.
 */
using UnityEngine;
using PriveLio.Diagnostics;
using BMCommon;
using DG.Tweening;

public class ChameleonPump : GamePump
{
	int transformCount = 0;
	bool transformed = false;

	public ChameleonPump ()
	{
	}

	public override PUMP_STATE State { get { return PUMP_STATE.CHAMELEON; } }

	public override GamePump Next ()
	{
		if (transformCount > 0)
			return this;

		if (transformed) {
			transformed = false;
			return GM.penguinJumpPump;
		}

		if (!GM.IsAllBoardStable)
			return this;

		foreach (Board bd in GM.Boards) {
			if (!bd.IsFilled)
				continue;
			if (!(bd.PD is ChameleonPiece))
				continue;

			transformCount ++;
			(bd.PD as ChameleonPiece).Change (bd.Piece, delegate(Board _bd) {
				transformCount --;
				_bd.IsNeedMatchCheck = true;
			});
		}
		if (transformCount > 0) {
			transformed = true;
			return this;
		}
        return GM.penguinJumpPump;
	}

	public override void ResetPump ()
	{
		transformCount = 0;
		transformed = false;
	}
}
