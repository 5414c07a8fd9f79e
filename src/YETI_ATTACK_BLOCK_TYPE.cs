// Blocks a Yeti attack ball can carry; the index is the slot in Level.bossAttackBlocks.
public enum YETI_ATTACK_BLOCK_TYPE
{
	RED,
	YELLOW,
	GREEN,
	BLUE,
	PURPLE,
	ORANGE,
	SPIRALSNOW,
	CAGE,
	SNOW,
	SNOWMAN,
	BLUEBERRYPUDDING,
	COLORBLOCK,
	RASPBERRYMACAROON,
	SKYBLUE,
}
