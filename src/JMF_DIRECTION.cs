// A direction on the board; the four sides are distinct bits, so blocker walls can be combined.
public enum JMF_DIRECTION
{
	NONE = 0,
	UP = 1,
	DOWN = 2,
	LEFT = 4,
	RIGHT = 8,
	UPLEFT = 16,
	UPRIGHT = 32,
	DOWNLEFT = 64,
	DOWNRIGHT = 128,
}
