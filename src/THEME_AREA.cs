/// <summary>
/// Three values in declaration order: ONE is 0, TWO 1, THREE 2.
/// </summary>
public enum THEME_AREA
{
	ONE,
	TWO,
	THREE
}
