// Piece colours; the index is the colour index, the lower-cased name is part of sprite names.
public enum COLOR_TYPE
{
	RED,
	YELLOW,
	GREEN,
	BLUE,
	PURPLE,
	ORANGE,
	SKYBLUE,
}
