// Stand-in for Unity's Input: keys come only from EngineHost.PressKey; no mouse or touch.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		static readonly HashSet<KeyCode> s_Pending = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> s_Down = new HashSet<KeyCode>();

		public static bool GetKeyDown(KeyCode key) { return s_Down.Contains(key); }

		internal static void Press(KeyCode key) { s_Pending.Add(key); }

		internal static void BeginFrame()
		{
			s_Down.Clear();
			s_Down.UnionWith(s_Pending);
			s_Pending.Clear();
		}

		internal static void Reset()
		{
			s_Pending.Clear();
			s_Down.Clear();
		}
	}
}
