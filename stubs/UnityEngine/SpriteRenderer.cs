// Stand-in for Unity's SpriteRenderer.
namespace UnityEngine
{
	public class SpriteRenderer : Renderer
	{
		public Color color { get; set; } = Color.white;
	}
}
