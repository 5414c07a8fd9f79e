// One cell of the board: its place and neighbours, its panel and piece, hits, and the gravity that fills it.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using DG.Tweening;

public class Board
{
	public enum STATE
	{
		STABLE = 0,
		SWAP,
		DROP,
		WAIT_DESTROY,
	}

	static readonly JMF_DIRECTION[] directions = {
		JMF_DIRECTION.UP, JMF_DIRECTION.DOWN, JMF_DIRECTION.LEFT, JMF_DIRECTION.RIGHT,
		JMF_DIRECTION.UPLEFT, JMF_DIRECTION.UPRIGHT, JMF_DIRECTION.DOWNLEFT, JMF_DIRECTION.DOWNRIGHT
	};
	static readonly int[] dx = { 0, 0, -1, 1, -1, 1, -1, 1 };
	static readonly int[] dy = { 1, -1, 0, 0, 1, 1, -1, -1 };

	STATE state = STATE.STABLE;
	GamePiece piece;
	int shadedDurability = -1;
	bool isHoney;
	int waitCount = 0;
	GamePiece lastSpawned;

	public Board(GameManager gm, Point pt, Vector3 localPosition)
	{
		GM = gm;
		PT = pt;
		LocalPosition = localPosition;
	}

	#region Geometry
	public GameManager GM { get; private set; }
	public Point PT { get; private set; }
	public int X { get { return PT.X; } }
	public int Y { get { return PT.Y; } }
	public Vector3 LocalPosition { get; private set; }
	public Vector3 Position { get { return GM.transform.TransformPoint(LocalPosition); } }

	public Board Top { get; private set; }
	public Board Bottom { get; private set; }
	public Board Left { get; private set; }
	public Board Right { get; private set; }

	public IEnumerable<Board> Neighbours
	{
		get
		{
			if (Top != null) yield return Top;
			if (Bottom != null) yield return Bottom;
			if (Left != null) yield return Left;
			if (Right != null) yield return Right;
		}
	}

	public Board this[JMF_DIRECTION direction]
	{
		get
		{
			int i = Array.IndexOf(directions, direction);
			return i < 0 ? null : GM[X + dx[i], Y + dy[i]];
		}
	}

	public void UpdateNeighbours()
	{
		Top = this[JMF_DIRECTION.UP];
		Bottom = this[JMF_DIRECTION.DOWN];
		Left = this[JMF_DIRECTION.LEFT];
		Right = this[JMF_DIRECTION.RIGHT];
	}

	public JMF_DIRECTION GetNeighborDirection(Board bd)
	{
		for (int i = 0; i < directions.Length; i++) {
			if (bd.X - X == dx[i] && bd.Y - Y == dy[i])
				return directions[i];
		}
		return JMF_DIRECTION.NONE;
	}

	/// <summary>
	/// The square rings from distance from to distance to, inner ring first; ring 0 is this board.
	/// </summary>
	public List<Board> GetBoardsFromArea(int from, int to)
	{
		List<Board> res = new List<Board>();
		for (int d = from; d <= to; d++)
			res.AddRange(GetBoardsFromDistance(d));
		return res;
	}

	public List<Board> GetBoardsFromDistance(int distance)
	{
		List<Board> res = new List<Board>();
		for (int y = Y - distance; y <= Y + distance; y++) {
			for (int x = X - distance; x <= X + distance; x++) {
				if (Mathf.Max(Mathf.Abs(x - X), Mathf.Abs(y - Y)) == distance && GM[x, y] != null)
					res.Add(GM[x, y]);
			}
		}
		return res;
	}

	/// <summary>
	/// This board first, then each board further in that direction up to the edge.
	/// </summary>
	public List<Board> GetBoardsInDirection(JMF_DIRECTION direction)
	{
		List<Board> res = new List<Board>();
		for (Board bd = this; bd != null; bd = bd[direction])
			res.Add(bd);
		return res;
	}
	#endregion

	#region State and contents
	public STATE State
	{
		get { return state; }
		set
		{
			state = value;
			GM.OnChangeBoardState(this, value);
		}
	}

	public bool IsStable { get { return State == STATE.STABLE; } }

	public GamePiece Piece
	{
		get { return piece; }
		set
		{
			piece = value;
			if (piece != null)
				piece.Owner = this;
		}
	}

	public PieceDefinition PD { get { return piece == null ? null : piece.PD; } }
	public BoardPanel Panel { get; private set; }
	public PanelDefinition PND { get { return Panel == null ? null : Panel.PND; } }

	/// <summary>
	/// A destroyed piece stays here with no definition, so the cell counts as empty while its
	/// colour can still be read.
	/// </summary>
	public bool IsFilled { get { return piece != null && piece.PD != null; } }
	public int ColorIndex { get { return piece == null ? -1 : piece.ColorIndex; } }
	public bool IsMatchable { get { return IsFilled && piece.IsMatchable() && Panel.IsMatchable(); } }
	public bool IsStealable { get { return IsFilled && piece.IsFallable() && Panel.IsStealable(); } }

	public bool IsNeedMatchCheck { get; set; }
	public bool IsNeedDropCheck { get; set; }
	public bool IsNeedWaterDropCreateCheck { get; set; }
	public bool IsStealed { get; set; }
	public bool IsHoney
	{
		get { return isHoney; }
		set
		{
			bool spread = value && !isHoney;
			isHoney = value;
			if (spread)
				JMFRelay.FireOnChangeRemainHoney();
		}
	}
	public int BlockerDirection { get; set; }

	/// <summary>
	/// -1 is no underlay; clearing the last layer shows the gain on the mission board, and frees
	/// the fairy of a puzzle group whose cells are all clear.
	/// </summary>
	public int ShadedDurability
	{
		get { return shadedDurability; }
		set
		{
			bool cleared = shadedDurability >= 0 && value < 0;
			shadedDurability = Mathf.Max(-1, value);
			if (cleared)
				MissionCollectManager.ins.AnimateGainShaded(this);
			if (cleared && FairyGroupNumber >= 0 && GM.Boards.All(bd => bd.FairyGroupNumber != FairyGroupNumber || bd.ShadedDurability < 0))
				GM.IncreaseFairyRescue(Panel, Panel[BoardPanel.TYPE.DEFAULT]);
		}
	}

	public bool IsPortal { get; private set; }
	public PORTAL_TYPE PortalType { get; private set; }
	public int PortalIndex { get; private set; }
	public FAIRY_TYPE FairyType { get; private set; }
	public int FairyGroupNumber { get; private set; }
	#endregion

	#region Setup
	public void ResetBoard()
	{
		RemovePiece();
		piece = null;
		lastSpawned = null;
		waitCount = 0;
		State = STATE.STABLE;
		IsNeedMatchCheck = false;
		IsNeedDropCheck = false;
		IsNeedWaterDropCreateCheck = false;
		IsStealed = false;
		IsHoney = false;
		shadedDurability = -1;
		BlockerDirection = 0;
		SetupPortal(PORTAL_TYPE.NONE, 0);
		FairyType = default(FAIRY_TYPE);
		FairyGroupNumber = -1;
	}

	public void ResetPanel(PanelDefinition pnd, int durability, object info = null, int color = -1)
	{
		if (Panel == null)
			Panel = new BoardPanel(this);
		Panel.Reset(pnd, durability, info, color);
	}

	public void ResetPiece(PieceDefinition pd, int color, int durability = -1, int fallBackTime = 0)
	{
		if (piece == null)
			Piece = new GamePiece(this, pd, color, durability, fallBackTime);
		else
			piece.Reset(pd, color, durability, fallBackTime);
		IsNeedMatchCheck = true;
	}

	public void SetupPortal(PORTAL_TYPE type, int index)
	{
		IsPortal = type != PORTAL_TYPE.NONE;
		PortalType = type;
		PortalIndex = index;
	}

	public void SetupFairy(FAIRY_TYPE type, int group, bool isRoot)
	{
		FairyType = type;
		FairyGroupNumber = group;
	}

	public void SetupBlocker(int direction)
	{
		BlockerDirection = direction;
	}
	#endregion

	#region Actions
	/// <summary>
	/// A destroyable panel takes the hit when it is in front, holds no piece or shields its piece;
	/// otherwise the piece does, and the cell waits in WAIT_DESTROY until its destroy effect is
	/// over. onComplete runs once, after that. Returns the score of a destroyed piece.
	/// </summary>
	public int Hit(bool isByMatch = false, bool explosion = false, Action onComplete = null)
	{
		if (Panel.IsDestroyable() && (PND.isFront || !IsFilled || !Panel.IsDestroyablePiece())) {
			Panel.Destroy(isByMatch, false, -1, null);
			if (onComplete != null)
				onComplete();
			return 0;
		}
		if (!IsFilled || !Panel.IsDestroyablePiece()) {
			if (onComplete != null)
				onComplete();
			return 0;
		}
		PD.FireOnHit(piece);
		if (!piece.IsDestroyable()) {
			if (onComplete != null)
				onComplete();
			return 0;
		}
		BeginWait();
		StopFalling();
		int score = piece.Destroy(isByMatch, true, false, explosion, () => {
			EndWait();
			if (onComplete != null)
				onComplete();
		});
		if (!IsFilled)
			IsNeedDropCheck = true;
		return score;
	}

	/// <summary>
	/// A hit after delay seconds; the cell waits in WAIT_DESTROY until then.
	/// </summary>
	public void Hit(float delay, Action onComplete = null)
	{
		BeginWait();
		Sequence s = DOTween.Sequence();
		s.AppendInterval(delay);
		s.AppendCallback(() => {
			EndWait();
			Hit(false, false, onComplete);
		});
	}

	/// <summary>
	/// The hit a match gives its side neighbours: only splash-hitable panels and pieces take it.
	/// </summary>
	public void SplashHit(int matchColor)
	{
		if (Panel.IsSplashHitable())
			Panel.Destroy(false, false, matchColor, null);
		else if (IsFilled && piece.IsSplashHitable() && Panel.IsDestroyablePiece())
			Hit();
	}

	/// <summary>
	/// Takes the piece off with no score or power; its object goes back to the pool after delay.
	/// </summary>
	public void RemovePiece(float delay = 0f)
	{
		if (!IsFilled)
			return;
		StopFalling();
		piece.Remove(delay, null);
		IsNeedDropCheck = true;
	}

	/// <summary>
	/// One gravity step for this cell, then for the cell above it (through a portal from OUT to
	/// IN). An empty fillable cell takes the nearest falling piece above it, passing empty cells;
	/// under a side-slidable piece it takes one from a diagonal; at the top of its column, or
	/// under a creator, a new piece is spawned above the column and dropped in.
	/// </summary>
	public void StealPiece()
	{
		if (IsStealed)
			return;
		IsStealed = true;

		if (IsFilled || !Panel.IsFillable())
			IsNeedDropCheck = false;
		else if (IsStable && !Fill() && GM.IsAllBoardStable)
			IsNeedDropCheck = false;

		Board next = IsOutPortal ? GM.GetPortalOfTheOtherSide(this) : Top;
		if (next != null)
			next.StealPiece();
	}
	#endregion

	bool IsOutPortal { get { return IsPortal && PortalType == PORTAL_TYPE.OUT; } }
	bool CanGive { get { return IsStealable && IsStable; } }

	bool Fill()
	{
		Board last = this;
		while (true) {
			Board from;
			if (last.IsOutPortal)
				from = GM.GetPortalOfTheOtherSide(last);
			else if (last.Top != null && last.Top.IsPortal && last.Top.PortalType == PORTAL_TYPE.IN)
				return false;
			else
				from = last.Top;

			if (from == null || from.PND is CreatorPanel) {
				Spawn(last, from);
				return true;
			}
			if (from.IsFilled) {
				if (from.CanGive) {
					Take(from, false);
					return true;
				}
				return from == Top && from.piece.IsSlidableSide() && Slide();
			}
			if (!from.IsStable || (!from.Panel.IsFillable() && !from.Panel.IsFallable()))
				return false;
			last = from;
		}
	}

	bool Slide()
	{
		foreach (Board side in new Board[] { Top.Left, Top.Right }) {
			if (side == null || !side.CanGive)
				continue;
			if (side.Bottom.Panel.IsFillable() && !side.Bottom.IsFilled)
				continue;
			Take(side, true);
			return true;
		}
		return false;
	}

	void Take(Board from, bool fromSide)
	{
		GamePiece gp = from.piece;
		from.piece = null;
		from.IsNeedDropCheck = true;
		Piece = gp;
		Drop(fromSide);
	}

	/// <summary>
	/// Spawns over top, the highest cell of the column under creator (null at the board's edge);
	/// a piece still falling from there keeps the new one a cell above it.
	/// </summary>
	void Spawn(Board top, Board creator)
	{
		PieceDefinition pd = null;
		foreach (PieceDefinition type in GM.PieceTypes) {
			if (type is NormalPiece || !CreatorPanel.IsSpawnableFrom(creator, type))
				continue;
			pd = type.GetSpawnableDefinition(PT);
			if (pd != null)
				break;
		}
		if (pd == null)
			pd = GM.GetPieceType<NormalPiece>();
		else if (creator != null)
			creator.Panel[BoardPanel.TYPE.DEFAULT].GetComponent<Panel>().Spin();
		ResetPiece(pd, pd.GetColorIndex());

		Vector3 pos = top.Position + Vector3.up * GM.Size;
		GamePiece prev = top.lastSpawned;
		if (prev != null && prev != piece && prev.GO != null && !prev.IsStable)
			pos.y = Mathf.Max(pos.y, prev.Position.y + GM.Size);
		piece.Position = pos;
		top.lastSpawned = piece;
		Drop(false);
	}

	void Drop(bool fromSide)
	{
		State = STATE.DROP;
		IsNeedDropCheck = false;
		bool isEnd = Bottom == null || Bottom.IsFilled || !Bottom.Panel.IsFillable();
		piece.Drop(isEnd, fromSide, () => {
			if (State == STATE.DROP)
				State = STATE.STABLE;
			IsNeedMatchCheck = true;
		});
	}

	/// <summary>
	/// A piece taken off while it falls stops where it is, without its landing.
	/// </summary>
	void StopFalling()
	{
		if (piece.IsStable)
			return;
		DOTween.Kill(piece.GO.GetInstanceID());
		if (State == STATE.DROP)
			State = STATE.STABLE;
	}

	void BeginWait()
	{
		waitCount++;
		State = STATE.WAIT_DESTROY;
	}

	void EndWait()
	{
		if (waitCount > 0 && --waitCount == 0)
			State = STATE.STABLE;
	}

	public override string ToString()
	{
		return "Board" + PT;
	}
}
