// What BuyPopup sells: (int) indexes its 8-entry tables, the lower-cased name is the wallet key.
public enum BUY_ITEM_TYPE
{
	MOVE,
	BOMB,
	RAINBOW,
	HAMMER,
	SWAP,
	HMISSILE,
	VMISSILE,
	MAGICWAND,
	NONE
}
