// How hard a level plays, by the number of colours in it.
public enum JMF_DIFFICULT
{
	EASY,
	NORMAL,
	HARD,
}
