// Stand-in for Unity's AudioClip: a named clip of a given length.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public float length { get; set; } = 1f;
	}
}
