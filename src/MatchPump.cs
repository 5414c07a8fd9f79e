/*
 * Resolves matches once every board is stable. Piece types that have a match condition are tried
 * from the last index down to 0. Each one is tried on every board that still needs a match check,
 * using its row and column runs. If any match fires, the combo is raised and control returns to
 * GM.dropPump to refill the board; otherwise it goes to GM.cakePump.
 */
using UnityEngine;
using System.Collections.Generic;
using PriveLio.Diagnostics;
using BMCommon;

public class MatchPump : GamePump
{
	public MatchPump ()
	{
	}
	public override PUMP_STATE State { get { return PUMP_STATE.MATCH; } }

	public override GamePump Next ()
	{
		bool matched = false;
		List<Board> scanningBoards = new List<Board> ();

		if (!GM.IsAllBoardStable)
			return this;

		for (int pieceTypeIndex = GM.PieceTypes.Length - 1; pieceTypeIndex >= 0; pieceTypeIndex--)
        {
			if (!GM.PieceTypes[pieceTypeIndex].hasMatchCondition)
				continue;

			foreach (Board bd in GM.Boards)
            {
				if (!bd.IsNeedMatchCheck)
					continue;

				if (bd.IsMatchable) {
					List<Board> cubesX = GM.GetRowMatchableBoards (bd, bd.ColorIndex, JMF_DIRECTION.NONE);
					List<Board> cubesY = GM.GetColMatchableBoards (bd, bd.ColorIndex, JMF_DIRECTION.NONE);					

					if (Match (GM.PieceTypes [pieceTypeIndex], bd, cubesX, cubesY)) {
						matched = true;
					}
					// A board's flag is cleared only on the final pass (index 0), so every type
					// gets a chance at it. Boards consumed by a match are cleared inside Match.
					if (pieceTypeIndex == 0)
						bd.IsNeedMatchCheck = false;
				} else
					bd.IsNeedMatchCheck = false;
			}
		}

		if (matched) {
			GM.IncreaseCombo ();
			return GM.dropPump;
		}

		return GM.cakePump;
	}

	bool Match (PieceDefinition pd, Board bd, List<Board> linkedCubesX, List<Board> linkedCubesY)
    {
        Debugger.Assert(linkedCubesX != null, "GameManager.Match : X List is null.");
        Debugger.Assert(linkedCubesY != null, "GameManager.Match : Y List is null.");

		int addScore = 0;
		// The colour and piece definition are captured before pd.Match. That call receives bd by
		// ref, so it may replace the board. The score, the splash colour and the effect check use
		// these earlier values.
		int colorIndex = bd.Piece.ColorIndex;
		bool explosion = false;
		PieceDefinition bdPd = bd.Piece.PD;

		if (pd.Match (ref bd, linkedCubesX, linkedCubesY, out addScore))
        {
            // A normal-piece match adds matchScore * ComboCount, so with matchScore 10 and combo 3
            // it adds 30. The explosion effect is considered only for other types, and only when
            // the original piece was normal or a penguin.
            if(pd is NormalPiece)
            {
                addScore += (this.GM.matchScore * this.GM.ComboCount);
            }
            else if(IsShowEffectPiece(bdPd))
            {
                explosion = true;
            }

			List<Board> scanedBoards = new List<Board> ();
			scanedBoards.Add (bd);

			// If the centre board or any linked board is honey, every board in the match becomes
			// honey.
			bool containsHoney = IsContainsHoney (linkedCubesX, linkedCubesY, bd);

			foreach (Board linkedBd in linkedCubesX)
            {
				linkedBd.IsNeedMatchCheck = false;

				if (containsHoney)
					linkedBd.IsHoney = true;

				addScore += linkedBd.Hit (true, explosion);

				scanedBoards.Add (linkedBd);
			}

			foreach (Board linkedBd in linkedCubesY)
            {
				linkedBd.IsNeedMatchCheck = false;

				if (containsHoney)
					linkedBd.IsHoney = true;

				addScore += linkedBd.Hit (true, explosion);

				scanedBoards.Add (linkedBd);
			}

			if (containsHoney)
				bd.IsHoney = true;

			GM.IncreaseScore (addScore, bd.PT, colorIndex);

			// The runs are cleared after scoring. SplashHit gets the centre board and every linked
			// board, collected in scanedBoards.
			linkedCubesX.Clear ();
			linkedCubesY.Clear ();

			GM.SplashHit (scanedBoards, colorIndex);

			BMSoundHelper.Play ("block_crash", false);

			return true;
		}

		return false;
	}

	bool IsShowEffectPiece(PieceDefinition pd)
	{
		// 일반 조각, 펭귄은 터지면서 폭죽을 보여준다.
		if (pd is NormalPiece) return true;
		if (pd is PenguinPiece) return true;

		return false;
	}

	bool IsContainsHoney (List<Board> linkedCubesX, List<Board> linkedCubesY, Board bd)
	{
		if (bd.IsHoney)
			return true;

		// Check Honey
		foreach (var linkedBd in linkedCubesX) {
			if (linkedBd.IsHoney)
				return true;
		}

		foreach (var linkedBd in linkedCubesY) {
			if (linkedBd.IsHoney)
				return true;
		}
		return false;
	}
}
