// The six kinds of treasure that sink to the goal cells.
public enum SINKER_TYPE
{
	SINKER_1,
	SINKER_2,
	SINKER_3,
	SINKER_4,
	SINKER_5,
	SINKER_6,
}
