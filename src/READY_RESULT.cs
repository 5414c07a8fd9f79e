/// <summary>
/// Two values in declaration order: PLAY is 0, CLOSE is 1.
/// </summary>
public enum READY_RESULT
{
	PLAY,
	CLOSE
}
