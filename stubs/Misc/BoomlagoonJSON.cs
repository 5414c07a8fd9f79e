// Stand-in for Boomlagoon JSON's namespace, which the game imports without using a type of it.
namespace Boomlagoon.JSON
{
	internal static class NamespaceMarker
	{
	}
}
