// Stand-in for Unity's Sprite: a blank asset.
namespace UnityEngine
{
	public class Sprite : Object
	{
	}
}
