// Stand-in for Unity's Material: a blank asset.
namespace UnityEngine
{
	public class Material : Object
	{
	}
}
