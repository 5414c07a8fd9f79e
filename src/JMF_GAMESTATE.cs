// The state of a played level.
public enum JMF_GAMESTATE
{
	PENDING,
	PLAY,
	PAUSE,
	SHUFFLE,
	BONUS,
	FINAL,
	OVER,
}
