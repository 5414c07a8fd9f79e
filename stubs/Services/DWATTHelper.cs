// Stand-in for the DWATT analytics helper: writes each event to standard error.
using System;

public static class DWATTHelper
{
	public static void logEvent(string name, params object[] values)
	{
		Console.Error.WriteLine("DWATTHelper.logEvent " + name + " " + string.Join(", ", values));
	}

	public static void startStageEvent(string stage)
	{
		Console.Error.WriteLine("DWATTHelper.startStageEvent " + stage);
	}

	public static void endStageEvent(bool cleared, int value, float time)
	{
		Console.Error.WriteLine("DWATTHelper.endStageEvent " + cleared + " " + value + " " + time);
	}
}
