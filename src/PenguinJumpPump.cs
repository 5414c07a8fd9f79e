/*
 * Moves penguins up the board once every board is stable. Rows are scanned from index
 * BLOCK_COUNT-1 down to 0. Each stealable penguin looks for the nearest board above it whose panel
 * is not an EmptyPanel. If there is none, the penguin escapes: it is removed, and EscapedPenguin
 * and NeedReplayPump are set. Otherwise the penguin swaps places with a filled, stealable,
 * non-penguin piece on that board, using an animated jump counted by jumpCount. When all jumps
 * finish, or none started, control goes to GM.penguinSpawnPump.
 */
using UnityEngine;
using System.Collections.Generic;
using PriveLio.Diagnostics;
using BMCommon;
using DG.Tweening;
using DG.Tweening.Plugins;

public class PenguinJumpPump : GamePump
{
	int jumpCount = 0;
	bool jumped = false;

	public PenguinJumpPump ()
	{
	}

	public override PUMP_STATE State { get { return PUMP_STATE.PENGUIN_JUMP; } }

	public override GamePump Next ()
	{
		if (jumpCount > 0)
			return this;

		if (jumped) {
			jumped = false;
			return GM.penguinSpawnPump;
		}

		if (!GM.IsAllBoardStable)
			return this;

		// Reset on every scan, so EscapedPenguin only reflects escapes from this pass.
		GM.EscapedPenguin = false;

		for (int y = Block.BLOCK_COUNT-1; y >=0; y --) {
			for (int x = 0; x < Block.BLOCK_COUNT; x ++) {

				Board bd = GM[x, y];

				if (!bd.IsFilled)
					continue;

				if (!(bd.PD is PenguinPiece))
					continue;

				if (!bd.Panel.IsStealable ())
					continue;
				
				// EmptyPanel boards are skipped, so a penguin can jump over a gap to the next real
				// board.
				Board top = GetTopBoard (bd);

				if (top == null) {
					bd.Piece.Remove ();
					GM.EscapedPenguin = true;
					NeedReplayPump	= true;
					BMSoundHelper.Play ("mouse_runaway", false);
				}
				else {
					
					// An empty, penguin-holding or unstealable target blocks the jump for this
					// pass, and the penguin stays.
					if (!top.IsFilled)
						continue;
					if (top.PD is PenguinPiece)
						continue;
					if (!top.Panel.IsStealable ())
						continue;

					jumpCount ++;
					JumpPenguin (bd, top,  delegate {
						jumpCount --;
					});
				}
			}
		}
		if (jumpCount > 0) {
			jumped = true;
			return this;
		}
        return GM.penguinSpawnPump;    
	}

	public override void ResetPump ()
	{
		jumpCount = 0;
		jumped = false;
	}

	// Smart Board를 반환한다.
	Board GetTopBoard(Board bd)
	{
		Board t = bd.Top;
        // Walks upward through Top until it finds a board that is not an EmptyPanel. It returns
        // null when the column runs out first.
        while (t != null)
        {   // smart board까지 찾는다.
            if (!(t.PND is EmptyPanel))
                break;

            t = t.Top;
        }

        return t;
	}

	void JumpPenguin (Board bd, Board top, System.Action onComplete)
    {
        Debugger.Assert(bd != null, "GameManager.GetProliferatableBoards : Board is null.");

        Transform penguin = bd.Piece.GO.transform;
        PieceTracker pt_penguin = bd.Piece.GO.GetComponent<PieceTracker>();

        Transform mouse = top.Piece.GO.transform;
        PieceTracker pt_mouse = top.Piece.GO.GetComponent<PieceTracker>();

        Vector3 originalScale = penguin.localScale;

        bd.State = Board.STATE.SWAP;
        top.State = Board.STATE.SWAP;

        // The PieceTracker PT values are swapped along with the pieces, so each tracker matches
        // its new board.
        pt_penguin.PT = top.PT;
        pt_mouse.PT = bd.PT;

        // The board contents are swapped at once, before the animation. The rest of the current
        // scan therefore already sees the new layout.
        GamePiece piece = bd.Piece;
		bd.Piece = top.Piece;
		top.Piece = piece;

        // 말이 들어옴.
        Sequence s = DOTween.Sequence();
        // The three Y-scale steps take 0.1 + 0.3 + 0.1 = 0.5s. This matches the two 0.5s moves
        // inserted at time 0, so the squash ends as the penguin lands.
        s.Append(penguin.DOScaleY(originalScale.y * 0.8f, 0.1f).SetEase(Ease.OutQuad));
        s.Append(penguin.DOScaleY(originalScale.y * 1.1f, 0.3f).SetEase(Ease.InOutBack));
        s.Append(penguin.DOScaleY(originalScale.y, 0.1f).SetEase(Ease.OutQuad));

        s.Insert(0f, mouse.DOMoveY(bd.Position.y, 0.5f).SetEase(Ease.InOutBack));
        s.Insert(0f, penguin.DOMoveY(top.Position.y, 0.5f).SetEase(Ease.OutBounce));

        s.Insert(0.1f, penguin.DOScaleX(originalScale.x * 0.9f, 0.1f).SetEase(Ease.InOutBack));
        s.Insert(0.4f, penguin.DOScaleX(originalScale.x, 0.1f).SetEase(Ease.InOutBack));

        // Only when the sequence ends are both boards made stable again and marked for a match
        // check.
        s.OnComplete(() =>
        {
            bd.IsNeedMatchCheck = true;
            top.IsNeedMatchCheck = true;

            bd.State = Board.STATE.STABLE;
            top.State = Board.STATE.STABLE;

            if (onComplete != null)
                onComplete();
        });

        BMSoundHelper.Play("mouse_jump", false);
    }
}
