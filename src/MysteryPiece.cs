using DG.Tweening;

/// <summary>
/// Coloured piece that, when hit, changes into a piece drawn by randomchangerConvertProbability
/// (weights by piece type index; none given, a normal piece); never the place a special is made.
/// The randomchanger* settings bring more in with the refill.
/// </summary>
public class MysteryPiece : IntervalSpawnPiece
{
	protected override bool SpawnEnable { get { return GM.CurrentLevel.randomchangerEnable; } }
	protected override int SpawnInterval { get { return GM.CurrentLevel.randomchangerGenerateInterval; } }
	protected override int SpawnMin { get { return GM.CurrentLevel.randomchangerMinNumber; } }
	protected override int SpawnMax { get { return GM.CurrentLevel.randomchangerMaxNumber; } }
	protected override int SpawnCount { get { return GM.CurrentLevel.randomChangerGenerateCount; } }

	/// <summary>
	/// The new piece comes while the cell still waits for the old one's effect, so the refill
	/// does not take the cell first.
	/// </summary>
	protected override int OnPieceDestroy(GamePiece gp, bool isByMatch)
	{
		Board bd = gp.Owner;
		int colorIndex = gp.ColorIndex;
		PieceDefinition pd = GetConvertDefinition();
		DOTween.Sequence().AppendInterval(effectTime * 0.5f).AppendCallback(() => {
			if (!bd.IsFilled && bd.Panel.IsFillable())
				bd.ResetPiece(pd, pd.isMatchable ? colorIndex : 0, -1, 0);
		});
		return base.OnPieceDestroy(gp, isByMatch);
	}

	PieceDefinition GetConvertDefinition()
	{
		int[] weights = GM.CurrentLevel.randomchangerConvertProbability;
		int sum = 0;
		if (weights != null)
		{
			for (int i = 0; i < weights.Length && i < GM.PieceTypes.Length; i++)
				sum += weights[i];
		}
		if (sum <= 0)
			return GM.GetPieceType<NormalPiece>();
		int random = BMCommon.BMTool.Rand(0, sum);
		for (int i = 0; ; i++)
		{
			random -= weights[i];
			if (random < 0)
				return GM.PieceTypes[i];
		}
	}
}
