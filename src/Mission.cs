/// <summary>
/// Goal helpers shared by the goal displays: icon names and whether a level's only goal is score.
/// </summary>
public static class Mission
{
	/// <summary>
	/// The normal block of colour index i, e.g. "block_red".
	/// </summary>
	public static string GetBlockName(int i)
	{
		return "block_" + ((COLOR_TYPE)i).ToString().ToLower();
	}

	/// <summary>
	/// The icon of special-piece goal i, indexed as SJ_COMBINE_TYPE (the level's specialPieces order).
	/// </summary>
	public static string GetSJName(int i)
	{
		switch ((SJ_COMBINE_TYPE)i)
		{
			case SJ_COMBINE_TYPE.L: return "mission_l";
			case SJ_COMBINE_TYPE.LL: return "mission_l_l";
			case SJ_COMBINE_TYPE.LB: return "mission_b_l";
			case SJ_COMBINE_TYPE.LR: return "mission_l";
			case SJ_COMBINE_TYPE.B: return "mission_b";
			case SJ_COMBINE_TYPE.BB: return "mission_b_b";
			case SJ_COMBINE_TYPE.BR: return "mission_b";
			case SJ_COMBINE_TYPE.R: return "rainbow";
			case SJ_COMBINE_TYPE.RR: return "mission_rb_rb";
			case SJ_COMBINE_TYPE.X: return "mission_x";
		}
		return string.Empty;
	}

	/// <summary>
	/// True when the level has none of the goals GameManager.IsBasicMode checks, so score is its goal.
	/// </summary>
	public static bool IsBasicMode(Data.Level level)
	{
		return !(level.isClearUnderLayerGame || level.isClearIncreaserGame || level.isEffectAbsorberGame
			|| level.isClearCageGame || level.isClearFixedMultiBlocker || level.isClearNormalBlockGame
			|| level.isCollectSinkerGame || level.isCollectBoosterGame || level.isClearClimberGame
			|| level.iscaveBossGame || level.isClearBoosterEffectAbsorberGame || level.isClearBigBlokcerGame
			|| level.isClearColorMatchningBlockerGame || level.isClearBoosterAffectedBlockerGame
			|| level.isClearBigBurstBlockerGame);
	}
}
