using UnityEngine;

/// <summary>
/// A piece the refill brings in as ChestKeyPiece does: once SpawnInterval moves have passed, and
/// while fewer than SpawnMax are on the board, up to SpawnCount a turn; below SpawnMin always.
/// </summary>
public abstract class IntervalSpawnPiece : PieceDefinition
{
	bool spawned;
	bool destroyedThisTurn;
	int moves;
	int spawnableCount;

	protected abstract bool SpawnEnable { get; }
	protected abstract int SpawnInterval { get; }
	protected abstract int SpawnMin { get; }
	protected abstract int SpawnMax { get; }
	protected abstract int SpawnCount { get; }

	/// <summary>
	/// The columns listed (-1 is an unused slot); with none listed, every column.
	/// </summary>
	public static bool IsListedColumn(int[] columns, int x)
	{
		if (columns == null || System.Array.TrueForAll(columns, c => c < 0))
			return true;
		return System.Array.IndexOf(columns, x) >= 0;
	}

	protected virtual bool IsSpawnColumn(int x)
	{
		return true;
	}

	void OnEnable()
	{
		JMFRelay.OnGameReady += OnGameReady;
		JMFRelay.OnPlayerMove += OnPlayerMove;
		JMFRelay.OnBoardStable += OnBoardStable;
	}

	void OnDisable()
	{
		JMFRelay.OnGameReady -= OnGameReady;
		JMFRelay.OnPlayerMove -= OnPlayerMove;
		JMFRelay.OnBoardStable -= OnBoardStable;
	}

	void OnGameReady()
	{
		spawned = false;
		destroyedThisTurn = false;
		moves = 0;
		spawnableCount = Mathf.Max(1, SpawnCount);
	}

	protected virtual void OnPlayerMove()
	{
		if (CountOnBoard() < SpawnMax)
			moves++;
	}

	void OnBoardStable()
	{
		destroyedThisTurn = false;
		spawnableCount = Mathf.Max(1, SpawnCount);
		if (spawned)
		{
			moves = 0;
			spawned = false;
		}
	}

	protected int CountOnBoard()
	{
		int count = 0;
		foreach (Board bd in GM.Boards)
		{
			if (bd.PD == this)
				count++;
		}
		return count;
	}

	protected override int OnPieceDestroy(GamePiece gp, bool isByMatch)
	{
		destroyedThisTurn = true;
		return destroyScore;
	}

	public override PieceDefinition GetSpawnableDefinition(Point pt)
	{
		return SpawnEnable && IsSpawnColumn(pt.X) && IsChanceOfSpawn() ? this : null;
	}

	/// <summary>
	/// A true answer uses up allowance, so ask only when placing a piece.
	/// </summary>
	public override bool IsChanceOfSpawn()
	{
		if (destroyedThisTurn || moves < SpawnInterval)
			return false;
		int count = CountOnBoard();
		if (count >= Mathf.Max(1, SpawnMax))
			return false;
		if (count >= Mathf.Max(1, SpawnMin) && spawnableCount <= 0)
			return false;
		spawnableCount--;
		spawned = true;
		return true;
	}
}
