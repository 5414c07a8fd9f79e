// Why a level was lost.
public enum FAIL_REASON
{
	NONE,
}
