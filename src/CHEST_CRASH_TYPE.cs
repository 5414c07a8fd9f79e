// The material of a locked chest crash; a negative value shows none.
public enum CHEST_CRASH_TYPE
{
	NONE = -1,
}
