// Stand-in for Unity's Time: a fixed-step frame clock advanced only by EngineHost.
namespace UnityEngine
{
	/// <summary>
	/// Time advances only when Advance is called, by the step it is given, rather than by the real
	/// clock as in Unity.
	/// </summary>
	public static class Time
	{
		static float s_TimeScale = 1f;
		static double s_Time;
		static double s_Unscaled;

		public static float time { get { return (float)s_Time; } }
		public static float unscaledTime { get { return (float)s_Unscaled; } }
		public static int frameCount { get; private set; }
		public static float deltaTime { get { return EngineHost.FrameTime * s_TimeScale; } }
		public static float timeScale { get { return s_TimeScale; } set { s_TimeScale = value < 0f ? 0f : value; } }

		internal static void Advance(float step)
		{
			frameCount++;
			s_Unscaled += step;
			s_Time += (double)step * s_TimeScale;
		}

		internal static void Reset()
		{
			s_Time = 0;
			s_Unscaled = 0;
			frameCount = 0;
			s_TimeScale = 1f;
		}
	}
}
