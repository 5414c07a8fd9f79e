// The item the player has picked up to use on the board.
public enum GAME_ITEM
{
	NONE,
	HAMMER,
	H_MISSILE,
	V_MISSILE,
	MAGIC_WAND,
	SWAP,
}
