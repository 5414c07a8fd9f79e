/*
 * Runs the cave boss attack between turns and then hands control to the well pump. An attack
 * happens only if the level has a living boss and enough moves have passed since its last attack.
 * Next then picks a weighted attack type, a random count and one color, chooses random matchable
 * basic-panel boards, and throws an attack block from the boss to each one. Each throw's callback
 * converts its board for that attack type. throwCount and thrown make the pump return itself until
 * all callbacks have run, and the call after that moves on.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

public class YetiPump: GamePump
{
	/// <summary>
	/// These attack type numbers are indexes into the level's probability array. Any other index,
	/// including -1, takes the default case in both switches, which makes a snow panel and a
	/// multi-blocker panel.
	/// </summary>
	private const int ATTACK_SNOWMAN = 5;
	private const int ATTACK_PENGUIN = 6;
	private const int ATTACK_SPIRAL_SNOW = 7;
	private const int ATTACK_TIME_BOMB = 8;
	private const int ATTACK_BLUEBERRY_PUDDING = 9;
	private const int ATTACK_RASPBERRY_MACAROON = 10;
	private const int ATTACK_FROST_1 = 11;
	private const int ATTACK_FROST_2 = 12;

	private int throwCount = 0;
	private bool thrown = false;

	#region Implementation of GamePump
	public override PUMP_STATE State
	{
		get { return PUMP_STATE.YETI; }
	}

	public override GamePump Next()
	{
		if(this.throwCount > 0)
			return this;


		if (this.thrown == true)
		{
			this.thrown = false;
			return GM.wellPump;
		}
		
		if (!GM.CurrentLevel.iscaveBossGame)
			return (GM.wellPump);
		
		//	если йети уже убили
		if ((Yeti.Current == null) || (Yeti.Current.Dead == true))
			return GM.wellPump;
		
		//	атака в незапланированный ход (чтобы не было двойной атаки)
		int moveGap = GM.Moves - Yeti.Current.PrevAttackMove;
		if (moveGap < GM.CurrentLevel.cavebossAttackInterval)
			return GM.wellPump;
		
		//	подготовка к атаке
		int attackCount = BMCommon.BMTool.Rand(GM.CurrentLevel.cavebossAttackMinNumber, 
		                                                GM.CurrentLevel.cavebossAttackMaxNumber + 1);
		
		// A count of zero or less leaves before the attack move is recorded, so the boss can try
		// again on the next turn.
		if (attackCount <= 0)
			return GM.wellPump;
		
		//	공격 할때 무조건 수행되는 루틴
		Yeti.Current.PrevAttackMove = GM.Moves;

		if (true)
		{
			Yeti.Current.ShowAnimation("raccoon_attack");
			BMSoundHelper.Play("boss_attack");
		}
		
		//	공격 블록 결정
		int attackType = GetYetiAttackType();
		// One color is picked for the whole attack and passed to every block and board conversion.
		var index = GM.GetRandomColorIndex(-1);
		
		var	candidates = new List<Board>();
		var targetBoards = new List<Board>();

		//	공격 가능한 blockDataBase를 서치
		foreach(var bd in GM.Boards)
		{
			if( !(bd.PND is BasicPanel) )					continue;

			if (!bd.IsFilled)								continue;
			if (!bd.Piece.IsMatchable())					continue;
			// Attack types below 6, which covers the snowman, the default snow types and -1, skip
			// boards whose PND is a ConveyorPanel.
			if ((attackType < 6)
				&& (bd.PND is ConveyorPanel))
				continue;
			
			candidates.Add(bd);
		}

		
		//	attackCount만큼 공격할 돌을 후보(candidate) 랜덤으로 고름
		BMCommon.BMTool.ExecuteForEachRandomIndex (0, candidates.Count - 1,
			index2 => 
				{
					targetBoards.Add(candidates[index2]);
					return --attackCount > 0;
				});

		foreach(var bd in targetBoards)
		{
			// The thrown block is sized to match the target's default panel.
			var	block = this.GetAttackBlock(attackType, bd.Panel[BoardPanel.TYPE.DEFAULT].transform.localScale, index);
			
			++this.throwCount;

			this.ThrowBlock(block, bd,
				_bd =>
				{
					// The board changes only when the block lands, so the new piece or panel
					// appears at the end of the animation.
					this.ConvertBoard(_bd, attackType, index);

					// A time bomb placed by the conversion gets the level's default fall-back
					// time, or 9 if that is zero or less. It is then flagged for a match check.
					if ((true == _bd.IsFilled) && (_bd.PD is TimeBombPiece))
					{
						if(GM.CurrentLevel.defaultFallBackTime > 0)
						{
							_bd.Piece.FallBackTime = GM.CurrentLevel.defaultFallBackTime;
						}
						else
						{
							_bd.Piece.FallBackTime = 9;
						}
						
						_bd.IsNeedMatchCheck = true;
					}

					--this.throwCount;
				});

		}

		if (this.throwCount > 0)
		{
			this.thrown = true;
			return this;
		}
		
		return GM.wellPump;
	}

	public override void ResetPump()
	{
		this.throwCount = 0;
		this.thrown = false;
	}
	#endregion Implementation of GamePump
	
	/// <summary>
	/// The block starts one unit above the boss and one unit nearer on z, at half scale. It moves
	/// to the board over 0.5 s while growing back to full size, then pulses to 1.15x and back over
	/// 0.4 s. The whole throw takes 0.9 s, after which the block returns to the pool and the
	/// callback runs.
	/// </summary>
	private void ThrowBlock(GameObject block, Board target, Action<Board> onComplete)
	{
		PriveLio.Diagnostics.Debugger.Assert(block != null, "GameManager.ThrowBlock : Block is null.");
		PriveLio.Diagnostics.Debugger.Assert(target != null, "GameManager.ThrowBlock : Board is null.");
		
		var scale = block.transform.localScale;
		var	beginPos = Yeti.Current.transform.position;
		beginPos.y += 1;
		beginPos.z -= 1;

		block.transform.position = beginPos;
		block.transform.localScale = scale * 0.5f;

		var seq = DOTween.Sequence();

		seq.Append(block.transform.DOMove(target.Position, 0.5f).SetEase(Ease.InQuad));
		// Inserted at time 0 so the growth runs alongside the move instead of after it.
		seq.Insert(0, block.transform.DOScale(scale, 0.5f).SetEase(Ease.InQuad));

		seq.Append(block.transform.DOScale((scale * 1.15f), 0.2f).SetEase(Ease.OutQuad));
		seq.Append(block.transform.DOScale(scale, 0.2f).SetEase(Ease.InQuad));

		seq.OnComplete(() =>
		               {
			BMPool.Abandon(block);
			
			if (onComplete != null)
				onComplete(target);
		});
	}
	
	/// <summary>
	/// Weighted pick where the array index is the attack type. With weights {2, 0, 3}, sum1 is 5: a
	/// roll below 2 returns 0, a roll from 2 to 4 returns 2, and a zero weight is never chosen. A
	/// roll that reaches sum1 matches nothing and returns -1.
	/// </summary>
	private int GetYetiAttackType()
	{
		int		sum1 = 0, sum2 = 0;
		int[]	source = GM.CurrentLevel.cavebossAttackProbability;
		
		foreach(var i in source)
			sum1 += i;
		
		int		random = BMCommon.BMTool.Rand(0, sum1);

		for (int i = 0; i < source.Length; ++i)
		{
			sum2 += source[i];
			
			if (random < sum2)
				return i;
		}
		
		return -1;
	}
	
	/// <summary>
	/// The two frost types replace only the panel and keep the existing piece. Every other type
	/// removes the piece first.
	/// </summary>
	private void ConvertBoard(Board bd, int attackType, int index)
	{
		PriveLio.Diagnostics.Debugger.Assert(bd != null, "GameManager.ConvertBlockByYeti : Board is null.");
		
		switch (attackType)
		{
		case ATTACK_SNOWMAN:
			{
				bd.RemovePiece();
				bd.ResetPanel(GM.GetPanelType<SnowmanPanel>(), 0, null);
				break;
			}
			
		case ATTACK_PENGUIN:
			{
				bd.RemovePiece();
				bd.ResetPiece(GM.GetPieceType<PenguinPiece>(), index, -1, 0);
				break;
			}
			
		case ATTACK_SPIRAL_SNOW:
			{
				bd.RemovePiece();
				bd.ResetPiece(GM.GetPieceType<SpiralSnowPiece>(), 0, -1, 0);
				break;
			}
			
		case ATTACK_TIME_BOMB:
			{
				bd.RemovePiece();
				bd.ResetPiece(GM.GetPieceType<TimeBombPiece>(), index, -1, 0);
				break;
			}
			
		case ATTACK_BLUEBERRY_PUDDING:
			{
				bd.RemovePiece();
				bd.ResetPiece(GM.GetPieceType<BlueberryPuddingPiece>(), 0, 2, 0);
				break;
			}
			
		case ATTACK_RASPBERRY_MACAROON:
			{
				bd.RemovePiece();
				bd.ResetPiece(GM.GetPieceType<RaspberryMacaroonPiece>(), 0, -1, 0);
				break;
			}

		case ATTACK_FROST_1:
			{
				bd.ResetPanel(GM.GetPanelType<FrostPanel>(), 0, null);
				break;
			}
			
		case ATTACK_FROST_2:
			{
				bd.ResetPanel(GM.GetPanelType<FrostPanel>(), 1, null);
				break;
			}

		default:
			{
				bd.RemovePiece();
				// For types without a constant, the attack type number itself is passed as the
				// snow panel's second argument.
				bd.Panel.Reset(GM.GetPanelType<SnowPanel>(), attackType);
				
				break;
			}
		}
	}
	
	/// <summary>
	/// Takes a pooled Panel or Piece object for the attack type and initializes it for display
	/// only. The board itself is changed later by ConvertBoard when the block lands.
	/// </summary>
	private GameObject GetAttackBlock(int attackType, Vector3 scale, int index)
	{
		GameObject result;
		
		switch (attackType)
		{
		case ATTACK_SNOWMAN:
			{

				result = BMPool.GetItem("Panel", GM.transform);
				result.GetComponent<Panel>().Init(PANELS.INCREASER, 0, -1, null);
				break;
			}
			
		case ATTACK_PENGUIN:
			{
				result = BMPool.GetItem("Piece", GM.transform);
				result.GetComponent<Block>().Init(PIECES.CLIMBER, index, -1, 0);
				break;
			}

		case ATTACK_SPIRAL_SNOW:
			{
				result = BMPool.GetItem("Piece", GM.transform);
				result.GetComponent<Block>().Init(PIECES.BOOSTER_EFFECT_ABSORBER_1, index, -1, 0);
				break;
			}
			
		case ATTACK_TIME_BOMB:
			{
				result = BMPool.GetItem("Piece", GM.transform);
				result.GetComponent<Block>().Init(PIECES.MOVEBOMB, index, -1, 0);
				// Copies the level's default fall-back time even when it is zero. The landing
				// callback sets 9 on the board's piece in that case.
				result.GetComponent<Block>().MoveBombFallBackTime = GM.CurrentLevel.defaultFallBackTime;
				break;
			}
			
		case ATTACK_BLUEBERRY_PUDDING:
			{
				result = BMPool.GetItem("Piece", GM.transform);
				result.GetComponent<Block>().Init(PIECES.BOOSTER_EFFECT_ABSORBER_2, -1, 2, 0);
				break;
			}
			
		case ATTACK_RASPBERRY_MACAROON:
			{
				result = BMPool.GetItem("Piece", GM.transform);
				result.GetComponent<Block>().Init(PIECES.BOOSTER_EFFECT_ABSORBER_3, -1, -1, 0);
				break;
			}

		case ATTACK_FROST_1:
			{
				result = BMPool.GetItem("Panel", GM.transform);
				result.GetComponent<Panel>().Init(PANELS.COVERED_BLOCKER, 0, -1, null);
				break;
			}
			
		case ATTACK_FROST_2:
			{
				result = BMPool.GetItem("Panel", GM.transform);
				result.GetComponent<Panel>().Init(PANELS.COVERED_BLOCKER, 1, -1, null);
				break;
			}
			
		default:
			{
				result = BMPool.GetItem("Panel", GM.transform);
				result.GetComponent<Panel>().Init(PANELS.FIXED_MULTI_BLOCKER, attackType, -1, null);
				break;
			}
		}
		
		// Applied last, because ThrowBlock treats this as the full size and starts the flight at
		// half of it.
		result.transform.localScale = scale;
		return result;
	}
}
