// Whether a block of the falling-block board rests or falls.
public enum JPM_BLOCK_STATE
{
	STABLE,
	DROPPING
}
