// Assertions that log instead of throwing.
using UnityEngine;

namespace PriveLio.Diagnostics
{
	public static class Debugger
	{
		public static void Assert(bool condition, string message = null)
		{
			if( !condition ) {
				Debug.LogError("Assert failed: " + message);
			}
		}
	}
}
