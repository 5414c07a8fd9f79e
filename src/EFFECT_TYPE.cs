// The direction of a line effect.
public enum EFFECT_TYPE
{
	HORIZONTAL,
	VERTICAL,
}
