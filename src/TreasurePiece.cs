/// <summary>
/// Base of the six treasures (sinkers): they fall to the level's goal cells and are collected there.
/// </summary>
public abstract class TreasurePiece : PieceDefinition
{
	public abstract SINKER_TYPE Type { get; }

	/// <summary>
	/// Whether another one may come onto the board: collected plus on board still below the goal.
	/// </summary>
	public abstract bool CanSpawn();

	public override PieceDefinition GetSpawnableDefinition(Point pt)
	{
		return IsChanceOfSpawn() ? this : null;
	}

	public override bool IsChanceOfSpawn()
	{
		return CanSpawn();
	}
}
