// Stand-in for Unity's AudioSource: plays for the clip's length of game time, or on while looping.
namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		bool m_Playing;
		float m_Start;

		public AudioClip clip { get; set; }
		public bool loop { get; set; }
		public float volume { get; set; } = 1f;

		public bool isPlaying
		{
			get
			{
				if (!m_Playing || clip == null) return false;
				return loop || Time.unscaledTime - m_Start < clip.length;
			}
		}

		public void Play() { PlayDelayed(0f); }
		public void PlayDelayed(float delay)
		{
			m_Playing = true;
			m_Start = Time.unscaledTime + delay;
		}
		public void Stop() { m_Playing = false; }
	}
}
