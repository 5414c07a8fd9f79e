/*
 * Makes well panels throw drops onto random boards, then hands control to the special offer pump.
 * On a fresh call, Next gathers filled, destroyable normal-piece boards as candidates and finds
 * the wells still flagged for a check. For each well it picks up to blockSpreaderCount random
 * targets and starts one tween per target. throwCount tracks drops still in flight, and thrown
 * marks that throws were started. Later calls return this pump until every landing callback has
 * run, then clear thrown and move on.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class WellPump : GamePump
{
	private int throwCount = 0;
	private bool thrown = false;
	
	#region Implementation of GamePump
	public override PUMP_STATE State
	{
		get { return PUMP_STATE.WELL; }
	}
	
	public override GamePump Next()
	{
		// Stay on this pump until every drop's landing callback has decremented the count.
		if (this.throwCount > 0)
			return this;

		// Set only when throws were started, so the call after they land moves on instead of
		// throwing again.
		if (this.thrown == true)
		{
			this.thrown = false;
			return GM.specialOfferpump;
		}
		
		//	우물에서 물 방울 만들기
		var	candidates = new List<Board>();									//	물방울 보낼 후보지
		var targetBoards = new List<Board>();								//	최종 물방울 보낼곳
		var wellBoards = new List<Board>();									//	우물 보드들...
		
		var	createCount = GM.CurrentLevel.blockSpreaderCount;
		
		// A well with nothing to throw is done too, or idle would come back here every frame.
		if (createCount <= 0)
		{
			foreach (var bd in GM.Boards)
				bd.IsNeedWaterDropCreateCheck = false;
			return GM.specialOfferpump;
		}

		foreach (var bd in GM.Boards)
		{
			if (!bd.IsFilled)
				continue;

			if (!(bd.PD is NormalPiece))
				continue;

			if (!bd.Panel.IsDestroyablePiece())
				continue;

			candidates.Add(bd);
		}

		//	우물을 찾아 순환
		foreach (var bd in GM.Boards)
		{
			if (bd.PND is WellPanel && bd.IsNeedWaterDropCreateCheck)
			{
				wellBoards.Add(bd);
			}
		}

		//	우물을 찾아 순환
		for (var i = 0; i < wellBoards.Count; i++)
		{
			// Reset for each well because the pick callback below counts it down to zero. With a
			// count of 3 and two wells, each well gets up to 3 targets.
			createCount = GM.CurrentLevel.blockSpreaderCount;

			targetBoards.Clear();
			var bdWell = wellBoards[i];

			if (TutorialOverlayHandler.IsActive() && GM.CurrentLevel.GlobalIndex == 66)
			{
				targetBoards.Add(GM[1, 1]);
				targetBoards.Add(GM[1, 2]);
				targetBoards.Add(GM[1, 4]);
				targetBoards.Add(GM[1, 5]);
			}
			else
			{
				//	createCount만큼 물방울을 보낼 위치의 후보(candidate) 중 랜덤으로 고름
				BMCommon.BMTool.ExecuteForEachRandomIndex (0, candidates.Count - 1,
				                                                    index => 
					{
						targetBoards.Add(candidates[index]);
						return --createCount > 0;
					});
			}

			// A well with no targets is unflagged here, since no landing callback will do it.
			if (targetBoards.Count == 0)
				bdWell.IsNeedWaterDropCreateCheck = false;

			for (var j = 0; j < targetBoards.Count; j++)
			{
				var bd = targetBoards[j];

				var waterDrop = BMPool.GetItem("WaterDrop", GM.transform);

				// Counted before the tween starts, so a call to Next that comes before the landing
				// still waits.
				++this.throwCount;

				//	물방울 던지기
				this.ThrowWaterDrop(waterDrop, bd, bdWell.Position,
					_bd =>
					{
						bd.ResetPiece(GM.GetPieceType<NormalPiece>(), 6, -1, 0);
						BMPool.Abandon(waterDrop);

						//	낙서 제거 용이 우물 그리기 체크..지우면 절때 안됩니다.
						bdWell.IsNeedWaterDropCreateCheck = false;

						--this.throwCount;

					});
			}
		}
		
		if (this.throwCount > 0)
		{
			this.thrown = true;
			return this;
		}
		
		return GM.specialOfferpump;
	}
	
	public override void ResetPump()
	{
		this.throwCount = 0;
		this.thrown = false;
	}
	#endregion Implementation of GamePump

	
	private void ThrowWaterDrop(GameObject wdp, Board target, Vector3 pos, Action<Board> onComplete)
	{
		PriveLio.Diagnostics.Debugger.Assert(wdp != null, "GameManager.ThrowWaterDrop : WaterDrop is null.");
		PriveLio.Diagnostics.Debugger.Assert(target != null, "GameManager.ThrowWaterDrop : Board is null.");

		// The drop starts at the well's position with z forced to -50, then tweens to the target
		// piece's position over 0.5 seconds with an ease-out.
		pos.z = -50.0f;
		wdp.transform.position = pos;

		var parms = new Holoville.HOTween.TweenParms();
		parms.Prop ("position", target.Piece.Position)
			.Ease (Holoville.HOTween.EaseType.EaseOutQuad)
			.OnComplete (
				() =>
				{
					if(onComplete != null)
						onComplete (target);
				});

		Holoville.HOTween.HOTween.To(wdp.transform, 0.5f, parms);
	}
}
