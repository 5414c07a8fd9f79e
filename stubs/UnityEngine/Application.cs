// Stand-in for Unity's Application.
using System;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		public static string dataPath { get { return Path.Combine(AppContext.BaseDirectory, "Assets"); } }
		/// <summary>
		/// Always reports a local network here, where Unity reports the device's actual connection
		/// state.
		/// </summary>
		public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }

		public static void Quit() { EngineHost.QuitRequested = true; }
	}
}
