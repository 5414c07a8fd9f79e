// Words shown on combos, shuffles and the bonus; the order follows WordEffect.WORDS.
public enum WORD_TYPE
{
	YUMMY,
	TASTY,
	DELICIOUS,
	HEAVENLY,
	SHUFFLE,
	BONUS,
}
