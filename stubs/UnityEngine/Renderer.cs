// Stand-in for Unity's Renderer: holds the values the game sets.
namespace UnityEngine
{
	public class Renderer : Component
	{
		public bool enabled { get; set; } = true;
		public string sortingLayerName { get; set; } = "Default";
		public Material material { get; set; }
	}
}
