// Special pieces and their combinations; the index is the slot in Level.specialPieces.
public enum SJ_COMBINE_TYPE
{
	L,
	LL,
	LB,
	LR,
	B,
	BB,
	BR,
	R,
	RR,
	X,
	LX,
	BX,
	XX,
}
