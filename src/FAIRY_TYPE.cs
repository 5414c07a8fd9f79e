// Fairy shapes; level.puzzleTypes holds the index.
public enum FAIRY_TYPE
{
	S1,
	S2,
	S3,
	L1,
	L2,
	L3,
}
