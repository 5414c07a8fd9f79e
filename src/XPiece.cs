/*
 * Defines the X special piece. It is created from a crossing match where each run holds 2 or 3
 * boards and one run reaches past the crossing on both sides. When it fires alone, it hits every
 * board along the four diagonals from its board. When it is combined with a horizontal, vertical,
 * bomb or X piece, it also hits the full row and column. Pieces of the frog's colour on the hit
 * lines are fed to a frog found among them. Activations and combinations are also reported to
 * MissionCollectManager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Holoville.HOTween;
using Data;

public class XPiece : PieceDefinition
{
	public ParticleSystem particle;

	/// <summary>
	/// The creation sound plays only while the game state is PLAY.
	/// </summary>
	protected override void OnPieceCreate (GamePiece gp)
	{
		if (JMFUtils.GM.State == JMF_GAMESTATE.PLAY) {
			BMSoundHelper.Play("special_x", false, 1f);
		}
	}

	/// <summary>
	/// Returns destroyScore. ShadedDurability on the owner board is lowered only when it is 0 or
	/// more, so 1 becomes 0, 0 becomes -1, and negative values stay as they are.
	/// </summary>
	protected override int OnPieceDestroy (GamePiece gp, bool isByMatch)
	{
		int score = destroyScore;

		if (gp.Owner.ShadedDurability >= 0) {
			gp.Owner.ShadedDurability--;
		}
		//Add One in CollectedFruits (immediate Updates)
		if (Data.DataContainer<Data.Root>.Data.gameData.record.CollectedFruitsCount + 1 <= int.MaxValue)
			Data.DataContainer<Data.Root>.Data.gameData.record.CollectedFruitsCount += 1;
		
		return score;
	}

	/// <summary>
	/// Returns both runs joined only when each has 2 or 3 boards; in any other case it returns an
	/// empty list.
	/// </summary>
	public override List<Board> GetMatchedBoards (List<Board> linkX, List<Board> linkY)
	{
		List<Board> ret = new List<Board>();

		if (2 <= linkX.Count && linkX.Count < 4 && 2 <= linkY.Count && linkY.Count < 4) {
			ret.AddRange (linkX);
			ret.AddRange (linkY);
		}

		return ret;
	}

	public override bool Match (ref Board bd, List<Board> linkX, List<Board> linkY, out int score)
	{
		// Uses the same 2–3 length window as GetMatchedBoards.
		if (linkX.Count < 2 || linkY.Count < 2 || linkX.Count >= 4 || linkY.Count >= 4) {
			score = 0;
			return false;
		}

		// The row of the horizontal run and the column of the vertical run give the point where
		// the two runs cross.
		int y = linkX[0].Y;
		int x = linkY[0].X;
		bool isCrossLine = false;
		bool isLeft = false;
		int max = linkX.Count;
		// isLeft is set when some horizontal board lies left of the crossing column, and
		// isCrossLine when some lies right of it. Both set means the run passes through the
		// crossing instead of ending at it.
		for (int i = 0; i < max; i++) {
			if (linkX[i].X < x) {
				isLeft = true;
			}
			if (linkX[i].X > x) {
				isCrossLine = true;
			}
		}
		// If the horizontal run does not span the crossing, the same test is made on the vertical
		// run against the row, reusing the two flags for below and above.
		if (isLeft == false || isCrossLine == false) {
			isCrossLine = false;
			isLeft = false;
			max = linkY.Count;
			for (int i = 0; i < max; i++) {
				if (linkY[i].Y < y) {
					isLeft = true;
				}
				if (linkY[i].Y > y) {
					isCrossLine = true;
				}
			}
		}
		// An L shape, where both runs end at the corner, fails here with score 0. For example,
		// horizontal boards in columns 1 and 3 around crossing column 2 pass the test.
		if (isCrossLine == false || isLeft == false) {
			score = 0;
			return false;
		}

		SwapFrogPiece (ref bd, linkX, linkY);
		Board frogBoard = FindFrogBoard(bd, linkX, linkY);
		if (frogBoard != null)
		{
            BMSoundHelper.Play("bird_hit", false, 1f);
            Frog frogScr = frogBoard.Piece.GO.GetComponent<Frog> ();
			List<Board> addBoards = new List<Board> ();
			addBoards.AddRange (linkX);
			addBoards.AddRange (linkY);
			// The frog's count grows by the total length of both runs, and all of their boards are
			// passed to FeedToFrog.
			frogScr.EatingCount += linkX.Count;
            frogScr.EatingCount += linkY.Count;
            FeedToFrog (frogBoard, addBoards);
		}
		SwapMysteryPiece (ref bd, linkX, linkY);

		// A ref parameter cannot be used inside a lambda, so bd is copied. Its definition and
		// colour are read before Hit so that the callback uses the values the board had when it
		// matched.
		Board _bd = bd;
		PieceDefinition _pd = bd.PD;
		int colorIndex = bd.ColorIndex;
		// The returned score is createScore plus whatever Hit returns.
		score = createScore;
		score += bd.Hit (true, true, () => {
				// Unless the matched piece was a MysteryPiece, the callback turns the board's
				// piece into this X piece in its old colour and plays the conversion animation.
				if (!(_pd is MysteryPiece))
				{
					_bd.ResetPiece(this, colorIndex, -1);
					AnimationNormalToSpecial(_bd);
				}

		});
		return true;
	}

	void ShowCreateEffect (Board bd, List<Board> linkX, List<Board> linkY)
	{
		var scale = bd.Piece.GO.transform.localScale;
		var p1 = bd.Piece.GO.transform.position;
		GameObject effectObj = BMPool.GetItem(bd.Piece.GO.name);
		effectObj.transform.parent = GM.gameObject.transform;
		effectObj.transform.position = p1;
		Sequence seq = new Sequence (new SequenceParms ().OnComplete (()=> {
			BMPool.Abandon(effectObj);
		}));
		TweenParms parms = new TweenParms ().Prop ("localScale", scale * 1.5f).Ease (EaseType.Linear);
		seq.Insert (0f, HOTween.To (effectObj.transform, 0.15f, parms));
		parms = new TweenParms ().Prop ("localScale", scale).Ease (EaseType.Linear);
		seq.Insert (0.3f, HOTween.To (effectObj.transform, 0.05f, parms));
		seq.Play ();

		// 흩어지고 생성시키는 Effect
		foreach (Board b in linkX) {
			if(IsMergeEffect(b))
				continue;
			GameObject eObj = BMPool.GetItem(b.Piece.GO.name);
			if( b.Piece.PD is ChameleonPiece )
			{
				Block cp = eObj.GetComponent<Block>();
				cp.ChangeColor(b.Piece.ColorIndex);
			}
			eObj.transform.parent = GM.gameObject.transform;
			eObj.transform.position = b.Piece.GO.transform.position;
			seq = new Sequence (new SequenceParms ().OnComplete (()=>{
					BMPool.Abandon(eObj);
				}));
			parms = new TweenParms ().Prop ("localScale", scale * 1.5f).Ease (EaseType.Linear);
			seq.Insert(0f, HOTween.To(eObj.transform, 0.15f, parms));
			parms = new TweenParms().Prop("position", p1).Ease (EaseType.Linear);
			seq.Insert(0.3f, HOTween.To (eObj.transform, 0.2f, parms));
			parms = new TweenParms().Prop ("localScale", scale).Ease (EaseType.Linear);
			seq.Insert (0.3f, HOTween.To (eObj.transform, 0.05f, parms));
			seq.Play ();
		}
		foreach (Board b in linkY) {
			if(IsMergeEffect(b))
				continue;
			GameObject eObj = BMPool.GetItem(b.Piece.GO.name);
			if( b.Piece.PD is ChameleonPiece )
			{
				Block cp = eObj.GetComponent<Block>();
				cp.ChangeColor(b.Piece.ColorIndex);
			}
			eObj.transform.parent = GM.gameObject.transform;
			eObj.transform.position = b.Piece.GO.transform.position;
			seq = new Sequence (new SequenceParms ().OnComplete (()=>{
				BMPool.Abandon(eObj);
			}));
			parms = new TweenParms ().Prop ("localScale", scale * 1.5f).Ease (EaseType.Linear);
			seq.Insert(0f, HOTween.To(eObj.transform, 0.15f, parms));
			parms = new TweenParms().Prop("position", p1).Ease (EaseType.Linear);
			seq.Insert(0.3f, HOTween.To (eObj.transform, 0.2f, parms));
			parms = new TweenParms().Prop ("localScale", scale).Ease (EaseType.Linear);
			seq.Insert (0.3f, HOTween.To (eObj.transform, 0.05f, parms));
			seq.Play ();
		}
	}

	/// <summary>
	/// Append plays the two tweens one after the other: the piece grows to 1.5× its scale over 0.2
	/// s, then shrinks back over 0.2 s. A pooled particle is played at the piece's local origin at
	/// the same time.
	/// </summary>
	void AnimationNormalToSpecial(Board bd)
	{
		Vector3 scale = bd.Piece.GO.transform.localScale;
		Sequence seq = new Sequence ();
		TweenParms parms = new TweenParms ().Prop ("localScale", scale * 1.5f).Ease (EaseType.Linear);
		seq.Append (HOTween.To (bd.Piece.GO.transform, 0.2f, parms));
		parms = new TweenParms ().Prop ("localScale", scale).Ease (EaseType.Linear);
		seq.Append (HOTween.To (bd.Piece.GO.transform, 0.2f, parms));
		seq.Play ();

		ParticlePlayer pp = BMPool.GetItem<ParticlePlayer>("ConvertToSpecial_02", bd.Piece.GO.transform);
		pp.transform.localPosition = Vector3.zero;
		pp.Play ();
	}

	/// <summary>
	/// Spawns no effect of its own; it only tells the caller how long to wait.
	/// </summary>
	public override float ShowDestroyEffect (GamePiece gp)
	{
		return effectTime;
	}

    public override void PerformPower(GamePiece gp)
    {
        BMSoundHelper.Play("special_line_blast", false, 1f);
        bool isHoneySplash = false;
        // The diagonal hits spread honey only when the activating piece sits on a honey board.
        if (gp.Owner.IsHoney)
        {
            isHoneySplash = true;
        }
        else
        {
            isHoneySplash = false;
        }
        PerformXPower(gp.Owner, true, isHoneySplash);
        MissionCollectManager.ins.CollectBoosterBlock(SJ_COMBINE_TYPE.X, gp, gp.PD, gp.GO, gp.ColorIndex);
    }

    /// <summary>
    /// Combines only with horizontal, vertical, bomb and X pieces; every other piece returns false.
    /// </summary>
    public override bool IsCombinable (GamePiece gp, GamePiece other)
	{
        if (other.PD is HorizontalPiece) return true;
        if (other.PD is VerticalPiece) return true;
        if (other.PD is BombPiece) return true;
        if (other.PD is XPiece) return true;

        return false;
	}

	/// <summary>
	/// All three branches start the same coroutine and differ only in the combine types they report
	/// to the mission tracker. For other piece types nothing runs. In every case startDelay is
	/// returned so the caller can wait that long.
	/// </summary>
	public override float PerformCombinationPower (Board from, Board to, GamePiece gp, GamePiece other)
	{
        GamePiece otherCollct = other;
        GameObject otherBlockObj = other.GO;
        PieceDefinition gpCollct = gp.PD;
        PieceDefinition otherPieceDefCollect = otherCollct.PD;
        GameObject gpObj = gp.GO;
        int otherBlockColorIndex = other.ColorIndex;

        if (other.PD is HorizontalPiece || other.PD is VerticalPiece )
        {
            StartCoroutine(CoPerformLineXPower(from, to, gp, other));

            //수집미션 정보넘김
            MissionCollectManager.ins.CollectBoosterBlock(SJ_COMBINE_TYPE.X, gp, gpCollct, gpObj, gp.ColorIndex);
            MissionCollectManager.ins.CollectBoosterBlock(SJ_COMBINE_TYPE.L, otherCollct, otherPieceDefCollect, otherBlockObj, otherBlockColorIndex);
            MissionCollectManager.ins.CollectBoosterBlock(SJ_COMBINE_TYPE.LX, otherCollct, otherPieceDefCollect, otherBlockObj, otherBlockColorIndex);
        }
        else if (other.PD is BombPiece)
        {
            StartCoroutine(CoPerformLineXPower(from, to, gp, other));

            //수집미션 정보넘김
            MissionCollectManager.ins.CollectBoosterBlock(SJ_COMBINE_TYPE.X, gp, gpCollct, gpObj, gp.ColorIndex);
            MissionCollectManager.ins.CollectBoosterBlock(SJ_COMBINE_TYPE.B, otherCollct, otherPieceDefCollect, otherBlockObj, otherBlockColorIndex);
            MissionCollectManager.ins.CollectBoosterBlock(SJ_COMBINE_TYPE.BX, otherCollct, gpCollct, otherBlockObj, otherBlockColorIndex);
        }
        else if (other.PD is XPiece)
        {
            StartCoroutine(CoPerformLineXPower(from, to, gp, other));

            //수집미션 정보넘김
            MissionCollectManager.ins.CollectBoosterBlock(SJ_COMBINE_TYPE.X, gp, gpCollct, gpObj, gp.ColorIndex);
            MissionCollectManager.ins.CollectBoosterBlock(SJ_COMBINE_TYPE.X, otherCollct, otherPieceDefCollect, otherBlockObj, otherBlockColorIndex);
            MissionCollectManager.ins.CollectBoosterBlock(SJ_COMBINE_TYPE.XX, gp, gpCollct, otherBlockObj, gp.ColorIndex);
        }
        return startDelay;
    }

	IEnumerator CoPerformLineXPower (Board from, Board to, GamePiece gp, GamePiece other)
	{
		// The score is added only after the delay, at the target board's position, using the other
		// piece's colour.
		int score = gp.PD.destroyScore + other.PD.destroyScore;

		// Both pieces are removed with startDelay, while the combined power below starts hitting
		// boards at once.
		from.RemovePiece(startDelay);
		to.RemovePiece (startDelay);

		bool isHoneySplash = false;
		// Honey spreads if either board of the swap is honey.
		if (from.IsHoney || to.IsHoney)
		{
			isHoneySplash = true;
		}
		else
		{
			isHoneySplash = false;
		}

		PerformLineXPower (to, isHoneySplash);
		yield return new WaitForSeconds (startDelay);

		if (to.ShadedDurability >= 0) {
			to.ShadedDurability--;
		}
		GM.IncreaseScore (score, to.PT, other.ColorIndex);
	}

	/// <summary>
	/// All four diagonals are hit together after startDelay, with no per-board delay. The lines are
	/// not marked linear, so they do not stop at blocking boards.
	/// </summary>
	void PerformXPower (Board bd, bool showEffect, bool isHoneySplash = false)
	{
		if (showEffect) {
			EffectManager.EM.PlayXEffect (bd.Position, bd.ColorIndex);
		}
		List<Board> rt = bd.GetBoardsInDirection (JMF_DIRECTION.UPRIGHT);
		List<Board> lt = bd.GetBoardsInDirection (JMF_DIRECTION.UPLEFT);
		List<Board> lb = bd.GetBoardsInDirection (JMF_DIRECTION.DOWNLEFT);
		List<Board> rb = bd.GetBoardsInDirection (JMF_DIRECTION.DOWNRIGHT);
		
		DestroyBySequencial (rt, startDelay, 0f, false, 0, isHoneySplash);
		DestroyBySequencial (lt, startDelay, 0f, false, 0, isHoneySplash);
		DestroyBySequencial (lb, startDelay, 0f, false, 0, isHoneySplash);
		DestroyBySequencial (rb, startDelay, 0f, false, 0, isHoneySplash);
	}

	/// <summary>
	/// Row and column hits ripple outward. Board i is hit at startDelay + sequenceDelay × i, and
	/// each line stops after a blocking board.
	/// </summary>
	void PerformHorizontalPower(Board bd, bool isHoneySplash)
	{
		List<Board> left = bd.GetBoardsInDirection (JMF_DIRECTION.LEFT);
		List<Board> right = bd.GetBoardsInDirection (JMF_DIRECTION.RIGHT);
		DestroyBySequencial (left, startDelay, sequenceDelay, true, 0, isHoneySplash);
		DestroyBySequencial (right, startDelay, sequenceDelay, true, 0, isHoneySplash);
	}
	
	void PerformVerticalPower(Board bd, bool isHoneySplash)
	{
		List<Board> up = bd.GetBoardsInDirection (JMF_DIRECTION.UP);
		List<Board> down = bd.GetBoardsInDirection (JMF_DIRECTION.DOWN);
		DestroyBySequencial (up, startDelay, sequenceDelay, true, 0, isHoneySplash);
		DestroyBySequencial (down, startDelay, sequenceDelay, true, 0, isHoneySplash);
	}

	void PerformLineXPower(Board bd, bool isHoneySplash)
	{
		// The diagonals pass showEffect false because the cross effect played here already covers
		// them.
		EffectManager.EM.PlayCrossLineXEffect (bd.Position, bd.ColorIndex);
		PerformXPower (bd, false, isHoneySplash);
		PerformHorizontalPower (bd, isHoneySplash);
		PerformVerticalPower (bd, isHoneySplash);
		BMSoundHelper.Play ("special_line_blast", false, 1f);
	}

	void DestroyBySequencial(List<Board> boards, float _startDelay, float _sequenceDelay, bool isLiner, int ignoreCount, bool isHoneySplash = false)
	{
		// The frog is looked up once per line. Only boards on that same line can feed it.
		Board frogBoard = FindFrogBoard (boards);
		List<Board> addBoards = new List<Board> ();
		bool enableEating = false;
		for (int i = 0; i < boards.Count; i++) {
			// Boards before ignoreCount are skipped; every caller shown passes 0.
			if( i < ignoreCount)
				continue;
			// Blockers are a StarFruitTreePanel, or a RaspberryMacaroonPiece that is not under a
			// LockedChestPanel.
			bool isLock = (boards [i].PND is StarFruitTreePanel);
			bool isSimpleFruit = (!(boards [i].PND is LockedChestPanel)) && (boards [i].PD is RaspberryMacaroonPiece);

			// For example, startDelay 0.2 and sequenceDelay 0.05 hit board 3 at 0.35 s.
			boards [i].Hit (_startDelay + _sequenceDelay * i);

			if (isHoneySplash)
			{
				// Honey is set only on boards whose panel is fillable.
				if (boards[i].Panel.IsFillable())
				{
					boards [i].IsHoney = true;
				}
			}
			// Collects boards of the frog's colour, leaving out the frog's own board.
			if (frogBoard!= null && frogBoard != boards [i] && frogBoard.ColorIndex == boards [i].ColorIndex)
			{
				addBoards.Add (boards [i]);
			}
			if (isLiner) {
				// The blocking board is still hit before the loop stops, so it is the last board
				// affected on this line.
				if(isLock || isSimpleFruit )
					break;
			}
		}
		if (frogBoard != null)
		{
			enableEating = frogBoard.Piece.GO.GetComponent<Frog> ().EnableEating;
		}

		// Feeding happens only when the frog's EnableEating is true and at least one board matched
		// its colour.
		if (enableEating && frogBoard != null && addBoards.Count > 0) {
			Frog frogScr = frogBoard.Piece.GO.GetComponent<Frog> ();
			frogScr.EatingCount += addBoards.Count;
			FeedToFrog (frogBoard, addBoards);
		}
	}
}
