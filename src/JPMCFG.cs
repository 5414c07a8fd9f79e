// Sizes and gravity of the falling-block board.
public static class JPMCFG
{
	public const int Width = 9;
	public const int Height = 9;
	public const float CellSize = 1f;
	public const float CellPadding = 0.1f;
	public const float Gravity = 40f;
}
