/// <summary>
/// What FailPopup closes with: play the level again, or leave.
/// </summary>
public enum FAIL_RESULT
{
	REPLAY,
	CLOSE
}
