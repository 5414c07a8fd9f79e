// What a cell of the falling-block board does.
public enum JPM_CELL_TYPE
{
	NORMAL,
	GENERATOR
}
