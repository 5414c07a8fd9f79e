// Stand-in for UnitySteer2D's namespace, which the game imports without using a type of it.
namespace UnitySteer2D
{
	internal static class NamespaceMarker
	{
	}
}
