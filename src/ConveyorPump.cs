/*
 * Moves the pieces on each conveyor chain forward one board per call, then waits for the movement
 * tweens to finish. ResetPump calls UpdateConveyors, which builds the chains once. Each chain
 * starts at a MINE board, or at any conveyor board not yet reached, and follows GetNext. Next
 * walks each chain from its last board back to its first. Each board takes its predecessor's
 * piece, and the piece on the last board is carried to the first board. If the last board is an
 * END, its piece is also sent out and returned to the pool. moveCount tracks the pending tweens,
 * and moved makes the call after they finish go to GM.chameleonPump.
 */
using UnityEngine;
using System.Collections.Generic;
using PriveLio.Diagnostics;
using BMCommon;
using DG.Tweening;

public class ConveyorPump : GamePump
{
	int moveCount = 0;
	/// <summary>
	/// Each inner list is one chain in travel order, from its first board to its last.
	/// </summary>
	List<List<Board>> conveyors = new List<List<Board>>();

	bool moved = false;
	
	public ConveyorPump ()
	{
	}
	public override PUMP_STATE State { get { return PUMP_STATE.CONVEYOR; } }

	public override GamePump Next ()
	{
        if (moveCount > 0)
            return this;

		if (moved) {
			moved = false;
			return GM.chameleonPump;
		}

		if (!GM.IsAllBoardStable)
			return this;

		for (int i=0; i<conveyors.Count; ++i) {
			List<Board> list = conveyors [i];
			GamePiece lastPiece = null;
			// Going backwards lets each board read prevBd.Piece before that board is itself
			// overwritten. lastPiece holds the old piece of the chain's final board for use at
			// index 0.
			for (int j=list.Count-1; j>=0; --j) {
				Board bd = list [j];
				Board prevBd = (bd.PND as ConveyorPanel).GetPrev (bd);
				ConveyorPanel.Info info = bd.Panel.info as ConveyorPanel.Info;

				BMSoundHelper.Play ("conveyor_move", false);

				// For a chain of one board, only this branch runs, and lastPiece is still null.
				if (j == 0) {
					// A MINE start gets a new GamePiece built from lastPiece's definition, colour,
					// durability and FallBackTime. It is placed at GetInPosition and lit, rather
					// than taking lastPiece itself.
					if (info.Type == ConveyorPanel.TYPE.MINE) {
                        if(lastPiece != null && lastPiece.PD != null)
                        {
                            Vector3 inPos = (bd.Panel.PND as ConveyorPanel).GetInPosition(bd);
                            
                            Debugger.Assert(bd != null, "bd is null!!");
                            Debugger.Assert(lastPiece != null, "lastPiece is null!!");
                            Debug.Log("ConveyorPump bd : " + bd + ", lastPiece : " + lastPiece + ", PD : " + lastPiece.PD + ", inPos : " + inPos);


                            bd.Piece = new GamePiece(bd, lastPiece.PD, lastPiece.ColorIndex, lastPiece.Durability, lastPiece.FallBackTime);

                            // 평소에는 그냥 들어오지만, 낙하도 처리시에는 Z값을 변경해야한다.
                            bd.Piece.FallBackTime = lastPiece.FallBackTime;
                            bd.Piece.Position = inPos;

                            // 위치 변경에 따른 Zorder 수정
                            Vector3 pos = bd.Piece.GO.transform.localPosition;

                            // z is forced to -3 so the incoming piece is drawn at a fixed depth
                            // while it slides in.
                            pos.z = -3f;
                            bd.Piece.GO.transform.localPosition = pos;

                            bd.Panel[BoardPanel.TYPE.BACK].GetComponent<Conveyor>().IsLightIsOn = true;
                        }
                    }
					else
						bd.Piece = lastPiece;
				} else if (j == list.Count-1) {
					lastPiece = bd.Piece;
					bd.Piece = prevBd.Piece;

					// At an END, the outgoing piece is reset to z = -3 and sent toward
					// GetOutPosition. MovePieceAndRemove returns it to the pool and calls back at
					// once, so this increment is balanced within the same call.
					if (info.Type == ConveyorPanel.TYPE.END && lastPiece != null && lastPiece.GO != null) {
						// reset z order
						Vector3 pos1 = lastPiece.GO.transform.localPosition;
						pos1.z = -3f;
						lastPiece.GO.transform.localPosition = pos1;

						Vector3 outPos = (bd.Panel.PND as ConveyorPanel).GetOutPosition (bd);
						outPos.z = lastPiece.GO.transform.position.z;
						moveCount ++;
						MovePieceAndRemove (lastPiece.GO, outPos, delegate() {
							moveCount --;
						});
					}
				} else {
					bd.Piece = prevBd.Piece;
				}

				// Each filled board is set to SWAP and tweened to its centre, keeping the piece's
				// current z. On completion it snaps to the exact position, is marked for a match
				// check, turns its light off and becomes STABLE again.
				if (bd.IsFilled) {	// adjust position
					Vector3 pos = bd.Position;
					pos.z = bd.Piece.GO.transform.position.z;
					bd.State = Board.STATE.SWAP;
					moveCount ++;

                    // Before the move starts, tweens with the id (piece instance ID + 1) are
                    // completed and tweens with the id (piece instance ID + 2) are killed.
                    if(DOTween.IsTweening(bd.Piece.GO.GetInstanceID() + 1))
                        DOTween.Complete(bd.Piece.GO.GetInstanceID() + 1);

                    if(DOTween.IsTweening(bd.Piece.GO.GetInstanceID() + 2))
                        DOTween.Kill(bd.Piece.GO.GetInstanceID() + 2);

					MovePieceToBoardCenter (bd, pos, delegate(Board _bd) {
						if (_bd.IsFilled) {
							_bd.Piece.GO.transform.position = _bd.Position;
							_bd.IsNeedMatchCheck = true;
						}
						_bd.State = Board.STATE.STABLE;

						_bd.Panel[BoardPanel.TYPE.BACK].GetComponent<Conveyor>().IsLightIsOn = false;

						moveCount--;
					});
				}

				// Every board on the chain gets Move(1f) on its back-layer Conveyor, whether or
				// not it holds a piece.
				bd.Panel [BoardPanel.TYPE.BACK].GetComponent<Conveyor> ().Move (1f);
			}
		}

		if (moveCount > 0) {
			moved = true;
			return this;
		}
		return GM.chameleonPump;    
	}

	public override void ResetPump ()
	{
		moveCount = 0;
		moved = false;
		conveyors.Clear ();
		UpdateConveyors ();
	}

	/// <summary>
	/// Chains starting at MINE boards are built first. They are extended through GetNext until it
	/// returns null, and no scanned check is made while they are extended. Any conveyor board still
	/// unscanned then starts its own chain, which stops at null or at a board already scanned, so a
	/// closed loop becomes one chain. For example, in a loop A→B→C→A entered at A, the chain is [A,
	/// B, C].
	/// </summary>
	void UpdateConveyors ()
    {
		conveyors.Clear ();

		List<Board> scanedBoards = new List<Board> ();

		foreach (var bd in GM.Boards)
        {
			if (!(bd.PND is ConveyorPanel))
				continue;

			ConveyorPanel.TYPE type = (bd.PND as ConveyorPanel).GetType (bd.Panel);

			if (type == ConveyorPanel.TYPE.MINE)
            {
				List<Board> list = new List<Board> ();
				list.Add (bd);

				scanedBoards.Add (bd);
				conveyors.Add (list);
			}

		}
			
		for (int i=0; i<conveyors.Count; ++i) {
			List<Board> conveyor = conveyors [i];
			Board bd = conveyor[0];
			Board nextBd = (bd.PND as ConveyorPanel).GetNext (bd);

			while (nextBd != null) {
				conveyor.Add (nextBd);
				scanedBoards.Add (nextBd);

				nextBd = (nextBd.Panel.PND as ConveyorPanel).GetNext (nextBd);
			}

		}

		foreach (var bd in GM.Boards) {
			if (scanedBoards.Contains (bd))
				continue;

			if (!(bd.Panel.PND is ConveyorPanel))
				continue;
			
			List<Board> list = new List<Board> ();
			list.Add (bd);
			scanedBoards.Add (bd);
			conveyors.Add (list);

			Board nextBd = (bd.Panel.PND as ConveyorPanel).GetNext (bd);
			while (nextBd != null) {
				if (scanedBoards.Contains (nextBd))
					break;
				
				list.Add (nextBd);
				scanedBoards.Add (nextBd);

				nextBd = (nextBd.Panel.PND as ConveyorPanel).GetNext (nextBd);
			}
		}
	}

	/// <summary>
	/// pos is not used: the object goes straight to BMPool.Abandon, and onComplete is called
	/// synchronously.
	/// </summary>
	void MovePieceAndRemove (GameObject go, Vector3 pos, System.Action onComplete)
    {
		BMPool.Abandon (go);
		if (onComplete != null)
			onComplete ();
	}

	/// <summary>
	/// The move is linear and lasts 0.2s, and the board is passed back to the callback.
	/// </summary>
	void MovePieceToBoardCenter (Board bd, Vector3 pos, System.Action<Board> onComplete)
    {
		bd.Piece.GO.transform.DOMove (pos, 0.2f).SetEase (Ease.Linear).OnComplete (delegate() {
			if (onComplete != null)
				onComplete (bd);
		});
	}
}
