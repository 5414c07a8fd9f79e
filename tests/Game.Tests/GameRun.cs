using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.IO;
using System.Linq;
using System.Reflection;
using PriveLio;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One run of the game through the host, on a PlayerPrefs file of its own; Restart starts the
/// program again on the same saved state.
/// </summary>
public sealed class GameRun
{
	public Player Player { get; private set; }
	public string Started { get; private set; }
	public readonly string PrefsFile = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid() + ".json");

	/// <summary>What the game wrote to standard error (Debug.Log and the stand-ins' logs).</summary>
	public readonly StringWriter Log = new StringWriter();

	/// <param name="before">Runs on the fresh state before the start, e.g. to change a level.</param>
	public GameRun(string start = "Main", string cheat = null, Action before = null)
	{
		Environment.SetEnvironmentVariable("GAME_CHEAT", cheat);
		Restart(start, before);
	}

	public GameRun Restart(string start, Action before = null)
	{
		Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", PrefsFile);
		Console.SetError(Log);
		EngineHost.Reset();
		ResetStatics();
		Player = new Player();
		if(before != null) before();
		Started = Player.Start(start);
		return this;
	}

	/// <summary>A swipe the board offers: a move that makes a match.</summary>
	public static string AnySwipe()
	{
		KeyValuePair<Board, List<Board>> s = JMFUtils.GM.GetSuggestablePieces().First();
		return "swipe " + s.Key.X + " " + s.Key.Y + " " + s.Value[0].X + " " + s.Value[0].Y;
	}

	/// <summary>Makes matching moves until a popup shows (the level ends).</summary>
	public void PlayUntilPopup()
	{
		for(int i = 0; i < 40 && Scene.Popups.Length == 0; i++) Do(AnySwipe());
	}

	/// <summary>Runs the commands in order and returns the last answer.</summary>
	public string Do(params string[] commands)
	{
		string answer = null;
		foreach(string c in commands) answer = Player.Run(c);
		return answer;
	}

	/// <summary>
	/// The game's static state as a new process has it: every static field of the game goes back
	/// to the value it held once its type was first set up; collections get their first contents.
	/// </summary>
	static void ResetStatics()
	{
		if(firstValues == null) {
			firstValues = new List<(FieldInfo, object)>();
			List<Type> types = new List<Type>(typeof(MainSceneHandler).Assembly.GetTypes());
			types.Add(typeof(Data.DataContainer<Data.Root>));
			foreach(Type t in types) {
				if(t.ContainsGenericParameters || t.IsEnum || t.IsInterface) continue;
				RuntimeHelpers.RunClassConstructor(t.TypeHandle);
				foreach(FieldInfo f in t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if(!f.IsLiteral) firstValues.Add((f, Copy(f.GetValue(null))));
			}
		}
		foreach((FieldInfo f, object first) in firstValues) {
			object now = f.GetValue(null);
			if(f.IsInitOnly) {
				if(now is Array array) Array.Copy((Array)first, array, array.Length);
				else if(now is IList list) { list.Clear(); foreach(object o in (IList)first) list.Add(o); }
				else if(now is IDictionary map) { map.Clear(); foreach(DictionaryEntry e in (IDictionary)first) map.Add(e.Key, e.Value); }
			} else {
				f.SetValue(null, Copy(first));
			}
		}
	}

	static List<(FieldInfo, object)> firstValues;

	static object Copy(object value)
	{
		if(value is Array array) return array.Clone();
		if(value is IList || value is IDictionary)
			foreach(ConstructorInfo c in value.GetType().GetConstructors()) {
				ParameterInfo[] ps = c.GetParameters();
				if(ps.Length == 1 && ps[0].ParameterType != typeof(int) && ps[0].ParameterType.IsInstanceOfType(value)) return c.Invoke(new[] { value });
			}
		return value;
	}
}
