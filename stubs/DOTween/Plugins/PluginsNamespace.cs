// Stand-in for DOTween's DG.Tweening.Plugins namespace, which the game imports without using a type of it.
namespace DG.Tweening.Plugins
{
	internal static class PluginsNamespace
	{
	}
}
