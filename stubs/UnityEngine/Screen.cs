// Stand-in for Unity's Screen: a 720 x 1280 portrait screen.
namespace UnityEngine
{
	public static class Screen
	{
		public static int width { get { return 720; } }
		public static int height { get { return 1280; } }
	}
}
