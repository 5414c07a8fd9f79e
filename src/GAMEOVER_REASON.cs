// Why a played level ended.
public enum GAMEOVER_REASON
{
	NONE,
	MOVE,
	TIMER,
	TIMEBOMB,
	PENGUIN,
	NO_MORE_TO_MATCH,
	QUIT,
}
