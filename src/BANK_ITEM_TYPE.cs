/// <summary>
/// The kinds of bank item; LIKE is its only value.
/// </summary>
public enum BANK_ITEM_TYPE
{
	LIKE
}
