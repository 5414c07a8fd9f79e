// Stand-in for Unity's Collider: the enabled flag.
namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled { get; set; } = true;
	}
}
