// Build settings read from the environment.
using System;

namespace PriveLio
{
	public static class Profile
	{
		// GAME_CHEAT=1 turns the cheat tools on.
		public static bool IsEnableCheat
		{
			get { return Environment.GetEnvironmentVariable("GAME_CHEAT") == "1"; }
		}
	}
}
