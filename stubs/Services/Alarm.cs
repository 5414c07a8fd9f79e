// Stand-in for the device's local notifications: keeps the ids of the alarms that are registered.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Alarm
{
	static readonly List<string> s_Registered = new List<string>();

	static Alarm()
	{
		EngineHost.OnReset += s_Registered.Clear;
	}

	public static IList<string> Registered { get { return s_Registered.AsReadOnly(); } }

	public static void Register(string id, DateTime when, string text)
	{
		s_Registered.Remove(id);
		s_Registered.Add(id);
		Console.Error.WriteLine("Alarm.Register " + id + " " + when.ToString("yyyy-MM-dd HH:mm:ss") + " " + text);
	}

	public static void AllUnregister()
	{
		s_Registered.Clear();
	}
}
