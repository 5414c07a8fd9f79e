// Stand-in for Unity's ParticleSystem: play state and settings only; it comes with its renderer.
namespace UnityEngine
{
	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public float duration { get; set; } = 5f;
		public float startLifetime { get; set; } = 5f;
		public Color startColor { get; set; } = Color.white;

		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }

		internal override void OnAdded()
		{
			if (gameObject.GetComponent<ParticleSystemRenderer>() == null) gameObject.AddComponent<ParticleSystemRenderer>();
		}
	}
}
