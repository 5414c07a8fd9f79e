// Stand-in for the JPMosqWrapper namespace, which the game imports without using a type of it.
namespace JPMosqWrapper
{
	internal static class NamespaceMarker
	{
	}
}
