/*
 * Runs the game-loop phases as a chain of pumps: each Next call does one step and returns the pump
 * to run next, or itself to keep waiting. GetNextPhaseOfEnd is the shared decision made once a
 * phase settles. IdlePump, WaitStablePump and ShufflePump route between the drop, match, well,
 * special-offer, shuffle, clear and fail pumps held by the game manager.
 */
using UnityEngine;


public abstract class GamePump
{
	protected GameManager GM
	{
		get { return JMFUtils.GM; }
	}

	public static bool NeedReplayPump{ get; protected set; }

	public abstract PUMP_STATE State { get; }
	public abstract GamePump Next();

	public virtual void ResetPump() {}

	/// <summary>
	/// Order matters here. Treasure collection or a pending replay sends play back to dropping
	/// before any combo events fire. Clear is tested before fail, so a level meeting both counts as
	/// cleared.
	/// </summary>
	protected GamePump GetNextPhaseOfEnd()
	{
		if (GM.CollectTreasure())
			return GM.dropPump;

		if (NeedReplayPump)
		{
			NeedReplayPump = false;
			return GM.dropPump;
		}

		if ( GM.State == JMF_GAMESTATE.PLAY )
		{
			JMFRelay.FireOnBoardStable();
			// The combo count starts at 1, so the finished combo is reported as one less before
			// the reset.
			JMFRelay.FireOnFinishCombo( GM.ComboCount - 1 );

			GM.ComboCount = 1;
		}

		if ( GM.IsClearedLevel( GM.CurrentLevel ) )
		{
			return GM.clearPump;
		}
		
		if ( GM.IsFailLevel() )
		{
			return GM.failPump;
		}

		return GM.idlePump;
	}
}

public class IdlePump : GamePump
{
	float idleTime = 0;

	public override PUMP_STATE State { get { return PUMP_STATE.IDLE; } }

	public override GamePump Next()
	{
		if ( GM.State == JMF_GAMESTATE.OVER )
		{
			return this;
		}

		if ( !GM.IsAllBoardStable )
		{
			return this;
		}

		GM.IsStable = true;
		
		bool bswap = false;
		bool bdrop = false;
		bool bmatch = false;
		bool bwatercreate = false;

		// A flag on any single board is enough. Priority is swap (keep waiting), then drop, then
		// match, then well creation.
		foreach ( var board in GM.Boards )
		{
			if ( board.State == Board.STATE.SWAP )
			{
				bswap = true;
			}
			if ( board.IsNeedDropCheck )
			{
				bdrop = true;
			}
			if ( board.IsNeedMatchCheck )
			{
				bmatch = true;
			}
			if ( board.IsNeedWaterDropCreateCheck  )
			{
				bwatercreate = true;
			}
		}

		if ( bswap || bdrop || bmatch )
		{
			GM.IsStable = false;
			idleTime = GM.suggestionTimer;
		}

		if ( bswap )
		{
			return this;
		}

		if ( bdrop )
		{
			return GM.dropPump;
		}

		if ( bmatch )
		{
			return GM.matchPump;
		}

		if (bwatercreate)
		{
			return GM.wellPump;
		}

		if (GM.CurrentLevel.isSpecialItemOfferGame && 
			GM.CurrentLevel.howManyTargetBlockForSpecialOffer <= SpecialOfferManager.SO.currentCollectingBlockNumberForSpecialOffer)
		{
				return GM.specialOfferpump;
		}

		EffectManager.EM.ShowDoubleBoosterHighlight();
		GM.ComboCount = 1;

		if ( GM.State != JMF_GAMESTATE.PLAY )
		{
			return this;
		}

		// Time runs out while the board waits for a move.
		if ( GM.IsFailLevel() )
		{
			return GM.failPump;
		}

		var _boardForSuggestion = GM.GetSuggestablePieces();

		if ( _boardForSuggestion.Count <= 0 )
		{
			return GM.shufflePump;
		}

		// Counts down each frame. Because idleTime starts at 0, the first settled pass suggests at
		// once unless a swap, drop or match restarted the timer. If no hint can be given, the
		// board is shuffled.
		idleTime -= Time.deltaTime;
		if (idleTime < 0)
		{
			idleTime = GM.suggestionTimer;
			if (!GM.SuggestPiece())
			{
				return GM.shufflePump;
			}
		}
		return this;
	}
}

public class WaitStablePump : GamePump
{
	public float MinWaitTime { get; set; }

	public override PUMP_STATE State { get { return PUMP_STATE.WAIT; } }

	float elapsedTime = 0;

	public override GamePump Next()
	{
		elapsedTime += Time.deltaTime;

		// Stays for at least MinWaitTime seconds and until every board is STABLE, then clears the
		// timer.
		if ( elapsedTime <= MinWaitTime )
		{
			return this;
		}

		foreach ( var board in GM.Boards )
		{
			if ( board.State != Board.STATE.STABLE )
			{
				return this;
			}
		}

		elapsedTime = 0;
		return GM.idlePump;
	}

	public override void ResetPump()
	{
		elapsedTime = 0f;
	}
}

public class ShufflePump : GamePump
{
	bool shuffled = false;

	public override PUMP_STATE State { get { return PUMP_STATE.SHUFFLE; } }

	public override GamePump Next()
	{
		// Works in two passes. The first pass calls Shuffle and stays; once the game leaves the
		// SHUFFLE state, the next pass clears the flag and returns to idle.
		if ( GM.State == JMF_GAMESTATE.SHUFFLE )
		{
			return this;
		}

		if ( shuffled )
		{
			shuffled = false;
			return GM.idlePump;
		}

		GM.Shuffle();
		shuffled = true;
		return this;
	}

	public override void ResetPump()
	{
		shuffled = false;
	}
}
