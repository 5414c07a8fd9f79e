// A portal cell: pieces go in at an IN cell and come out at the OUT cell of the same index.
public enum PORTAL_TYPE
{
	NONE = 0,
	IN = 1,
	OUT = 2,
}
