/*
 * The kinds of level, as Level.Type derives them from its timer and hidden-goal flags.
 */
namespace Data
{
	public enum LEVEL_TYPE
	{
		NORMAL,
		TIME_LIMIT,
		HIDDEN
	}
}
