// The quit popup's answer; CONTINUE and CANCEL are the same answer: stay.
public enum QUIT_RESULT
{
	QUIT,
	CONTINUE,
	CANCEL = CONTINUE
}
