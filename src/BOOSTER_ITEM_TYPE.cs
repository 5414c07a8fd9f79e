// The start boosters; the lower-cased name is the wallet key.
public enum BOOSTER_ITEM_TYPE
{
	BOMB,
	RAINBOW,
	MOVE
}
