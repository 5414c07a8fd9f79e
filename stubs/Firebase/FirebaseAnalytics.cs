// Stand-in for Firebase's FirebaseAnalytics: writes each event to standard error.
using System;

namespace Firebase.Analytics
{
	public static class FirebaseAnalytics
	{
		public static void LogEvent(string name, params Parameter[] parameters)
		{
			Console.Error.WriteLine("FirebaseAnalytics.LogEvent " + name + " " + string.Join(", ", Array.ConvertAll(parameters, p => p.name + "=" + p.value)));
		}
	}
}
