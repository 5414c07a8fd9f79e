/// <summary>
/// One of two outcomes a purchase reports: BUY or CANCLE.
/// </summary>
public enum BUY_RESULT
{
	BUY,
	CANCLE
}
