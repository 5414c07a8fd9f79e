using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;
using Data;

/// <summary>
/// Base of every piece type, one component per type on the GameManager's piece definition field.
/// DefaultValueSetter fills the fields; GamePiece, Board and MatchPump call the hooks.
/// </summary>
public abstract class PieceDefinition : MonoBehaviour
{
	public int createScore;
	public int destroyScore;
	public bool isFallable;
	public bool isMatchable;
	public bool ignoreShuffle;
	public bool isDestroyable;
	public bool isSlidableSide;
	public bool isSplashHitable;
	public bool hasMatchCondition;
	public bool hasPerformPower;
	public float retainmentTime;
	public float destroyStartDelay;
	public float startDelay;
	public float sequenceDelay;
	public float effectTime;
	public string[] imageNames = new string[0];

	protected GameManager GM { get { return JMFUtils.GM; } }

	/// <summary>
	/// linkX and linkY hold the same-coloured boards left/right and below/above bd (bd itself not
	/// included, fewer than 2 means none). On a match the definition hits bd and returns true.
	/// </summary>
	public virtual bool Match(ref Board bd, List<Board> linkX, List<Board> linkY, out int score)
	{
		score = 0;
		return false;
	}

	public virtual List<Board> GetMatchedBoards(List<Board> linkX, List<Board> linkY)
	{
		return new List<Board>();
	}

	public virtual bool IsCombinable(GamePiece gp, GamePiece other)
	{
		return false;
	}

	/// <summary>
	/// Returns how long the board waits before it checks for stability again.
	/// </summary>
	public virtual float PerformCombinationPower(Board from, Board to, GamePiece gp, GamePiece other)
	{
		return 0f;
	}

	public virtual void PerformPower(GamePiece gp)
	{
	}

	public virtual float ShowHitEffect(GamePiece gp)
	{
		return 0f;
	}

	public virtual float ShowDestroyEffect(GamePiece gp)
	{
		return effectTime;
	}

	public virtual int GetColorIndex()
	{
		return GM.GetRandomColorIndex();
	}

	public virtual PieceDefinition GetSpawnableDefinition(Point pt)
	{
		return null;
	}

	public virtual bool IsChanceOfSpawn()
	{
		return false;
	}

	protected virtual void OnPieceCreate(GamePiece gp)
	{
	}

	/// <summary>
	/// Returns the score of the destroyed piece.
	/// </summary>
	protected virtual int OnPieceDestroy(GamePiece gp, bool isByMatch)
	{
		return destroyScore;
	}

	protected virtual void OnPieceClick(GamePiece gp)
	{
	}

	protected virtual void OnHit(GamePiece gp)
	{
	}

	public void FireOnPieceCreate(GamePiece gp)
	{
		OnPieceCreate(gp);
	}

	public int FireOnPieceDestroy(GamePiece gp, bool isByMatch)
	{
		return OnPieceDestroy(gp, isByMatch);
	}

	public void FireOnPieceClick(GamePiece gp)
	{
		OnPieceClick(gp);
	}

	/// <summary>
	/// For every hit that reaches the piece, before it is destroyed.
	/// </summary>
	public void FireOnHit(GamePiece gp)
	{
		OnHit(gp);
	}

	/// <summary>
	/// A special is not made on a frog: a plain board of the run takes bd's place, and bd goes into
	/// the run to be hit with it.
	/// </summary>
	protected void SwapFrogPiece(ref Board bd, List<Board> linkX, List<Board> linkY)
	{
		if (bd.PD is FrogPiece)
			SwapSpawnBoard(ref bd, linkX, linkY);
	}

	protected void SwapMysteryPiece(ref Board bd, List<Board> linkX, List<Board> linkY)
	{
		if (bd.PD is MysteryPiece)
			SwapSpawnBoard(ref bd, linkX, linkY);
	}

	void SwapSpawnBoard(ref Board bd, List<Board> linkX, List<Board> linkY)
	{
		foreach (List<Board> link in new List<Board>[] { linkX, linkY })
		{
			for (int i = 0; i < link.Count; i++)
			{
				if (link[i].PD is FrogPiece || link[i].PD is MysteryPiece)
					continue;
				Board old = bd;
				bd = link[i];
				link[i] = old;
				return;
			}
		}
	}

	/// <summary>
	/// The frog among bd and its run, or null.
	/// </summary>
	protected Board FindFrogBoard(Board bd, List<Board> linkX, List<Board> linkY)
	{
		if (bd.PD is FrogPiece)
			return bd;
		Board frog = FindFrogBoard(linkX);
		return frog != null ? frog : FindFrogBoard(linkY);
	}

	protected Board FindFrogBoard(List<Board> boards)
	{
		foreach (Board b in boards)
		{
			if (b.PD is FrogPiece)
				return b;
		}
		return null;
	}

	/// <summary>
	/// Only the frog's gulp; callers have already raised its EatingCount.
	/// </summary>
	protected void FeedToFrog(Board frog, List<Board> boards)
	{
		Transform tf = frog.Piece.GO.transform;
		tf.DOScale(tf.localScale * 1.2f, 0.1f).SetLoops(2, LoopType.Yoyo);
	}

	/// <summary>
	/// Whether the board's piece is left out of the merge effect.
	/// </summary>
	protected bool IsMergeEffect(Board bd)
	{
		return !bd.IsFilled || bd.PD is FrogPiece;
	}

	/// <summary>
	/// For a run that makes this special: a frog in the run eats it, bd is hit and, once its piece
	/// is gone, gets this special. Returns createScore plus the hit's score.
	/// </summary>
	protected int SpawnByMatch(ref Board bd, List<Board> linkX, List<Board> linkY, int colorIndex)
	{
		SwapFrogPiece(ref bd, linkX, linkY);
		Board frogBoard = FindFrogBoard(bd, linkX, linkY);
		if (frogBoard != null)
		{
			BMSoundHelper.Play("bird_hit");
			List<Board> eaten = new List<Board>(linkX);
			eaten.AddRange(linkY);
			frogBoard.Piece.GO.GetComponent<Frog>().EatingCount += eaten.Count;
			FeedToFrog(frogBoard, eaten);
		}
		SwapMysteryPiece(ref bd, linkX, linkY);

		Board spawnBoard = bd;
		PieceDefinition definition = bd.PD;
		if (colorIndex < 0)
			colorIndex = bd.ColorIndex;
		return createScore + bd.Hit(true, true, () =>
		{
			if (!(definition is MysteryPiece))
				spawnBoard.ResetPiece(this, colorIndex, -1, 0);
		});
	}

	/// <summary>
	/// Clears the row (horizontal) or the column through bd, outward from bd, each board
	/// sequenceDelay after the one before.
	/// </summary>
	protected void PerformLinePower(Board bd, bool horizontal, int colorIndex, bool isHoneySplash)
	{
		if (horizontal)
			EffectManager.EM.PlayHorizontalEffect(bd.Position, colorIndex);
		else
			EffectManager.EM.PlayVerticalEffect(bd.Position, colorIndex);
		DestroyBySequencial(bd.GetBoardsInDirection(horizontal ? JMF_DIRECTION.LEFT : JMF_DIRECTION.UP), startDelay, sequenceDelay, true, 1, isHoneySplash);
		DestroyBySequencial(bd.GetBoardsInDirection(horizontal ? JMF_DIRECTION.RIGHT : JMF_DIRECTION.DOWN), startDelay, sequenceDelay, true, 1, isHoneySplash);
		BMSoundHelper.Play("special_line_blast");
	}

	/// <summary>
	/// Two line pieces swapped together: both go, and the row and the column through 'to' clear.
	/// </summary>
	protected float PerformCrossPower(Board from, Board to, GamePiece gp, GamePiece other)
	{
		int score = gp.PD.destroyScore + other.PD.destroyScore;
		int colorIndex = other.ColorIndex;
		bool isHoney = from.IsHoney || to.IsHoney;
		CollectBooster(SJ_COMBINE_TYPE.L, gp);
		CollectBooster(SJ_COMBINE_TYPE.L, other);
		CollectBooster(SJ_COMBINE_TYPE.LL, gp);

		from.RemovePiece(startDelay);
		to.RemovePiece(startDelay);
		PerformLinePower(to, true, colorIndex, isHoney);
		PerformLinePower(to, false, colorIndex, isHoney);

		if (to.ShadedDurability >= 0)
			to.ShadedDurability--;
		GM.IncreaseScore(score, to.PT, colorIndex);
		return startDelay;
	}

	/// <summary>
	/// Hits boards[ignoreCount..] at startDelay + sequenceDelay * i, spreads honey, and feeds a frog
	/// in the list the boards of its colour. A line (isLiner) stops after a star-fruit tree or a
	/// macaroon outside a locked chest.
	/// </summary>
	protected void DestroyBySequencial(List<Board> boards, float _startDelay, float _sequenceDelay, bool isLiner, int ignoreCount, bool isHoneySplash = false)
	{
		Board frogBoard = FindFrogBoard(boards);
		List<Board> eatingBoards = new List<Board>();
		for (int i = ignoreCount; i < boards.Count; i++)
		{
			bool stop = isLiner && (boards[i].PND is StarFruitTreePanel || (!(boards[i].PND is LockedChestPanel) && boards[i].PD is RaspberryMacaroonPiece));

			boards[i].Hit(_startDelay + _sequenceDelay * i);

			if (isHoneySplash && boards[i].Panel.IsFillable())
				boards[i].IsHoney = true;

			if (frogBoard != null && frogBoard != boards[i] && frogBoard.ColorIndex == boards[i].ColorIndex)
				eatingBoards.Add(boards[i]);

			if (stop)
				break;
		}

		if (eatingBoards.Count > 0)
		{
			Frog frog = frogBoard.Piece.GO.GetComponent<Frog>();
			if (frog.EnableEating)
			{
				frog.EatingCount += eatingBoards.Count;
				FeedToFrog(frogBoard, eatingBoards);
			}
		}
	}

	/// <summary>
	/// What destroying a special does: a ball at the yeti (for a type the ball can show), one step
	/// off the shade, one more collected fruit.
	/// </summary>
	protected int OnSpecialDestroy(GamePiece gp, PIECES ballType)
	{
		if (ballType != PIECES.NONE && GM.CurrentLevel.iscaveBossGame && gp.ColorIndex >= 0 &&
			GM.CurrentLevel.bossAttackBlocks[gp.ColorIndex] && Yeti.Current != null)
		{
			YetiAttackBall ball = BMPool.GetItem<YetiAttackBall>("YetiAttackBall", GM.transform);
			ball.SetSprite(ballType, PANELS.NONE, gp.ColorIndex);
			ball.transform.position = gp.Owner.Position;
			ball.Play(gp.GO.transform.localScale);
		}

		if (gp.Owner.ShadedDurability >= 0)
			gp.Owner.ShadedDurability--;

		DataContainer<Root>.Data.gameData.record.CollectedFruitsCount++;
		return destroyScore;
	}

	protected void CollectBooster(SJ_COMBINE_TYPE type, GamePiece gp)
	{
		MissionCollectManager.ins.CollectBoosterBlock(type, gp, gp.PD, gp.GO, gp.ColorIndex);
	}
}
