// Stand-in for Unity's PlayerPrefs: a key/value store kept in a JSON file (PLAYERPREFS_FILE).
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, object> s_Values;
		static string s_File;

		static PlayerPrefs() { Reload(); }

		internal static void Reload()
		{
			s_File = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE");
			if (string.IsNullOrEmpty(s_File))
				s_File = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".match3", "PlayerPrefs.json");
			s_Values = new Dictionary<string, object>();
			if (!File.Exists(s_File)) return;
			string text = File.ReadAllText(s_File);
			if (text.Trim().Length == 0) return;
			foreach (KeyValuePair<string, JToken> p in JObject.Parse(text))
			{
				JTokenType t = p.Value.Type;
				if (t == JTokenType.Integer) s_Values[p.Key] = (int)(long)p.Value;
				else if (t == JTokenType.Float) s_Values[p.Key] = (float)(double)p.Value;
				else if (t == JTokenType.String) s_Values[p.Key] = (string)p.Value;
			}
		}

		static void Set(string key, object value)
		{
			s_Values[key] = value;
			// Each set rewrites the whole file at once; Unity keeps changes in memory until Save
			// or quit.
			Save();
		}

		public static void SetInt(string key, int value) { Set(key, value); }
		public static void SetString(string key, string value) { Set(key, value ?? ""); }

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue)
		{
			object v;
			return s_Values.TryGetValue(key, out v) && v is int i ? i : defaultValue;
		}
		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue)
		{
			object v;
			return s_Values.TryGetValue(key, out v) && v is string s ? s : defaultValue;
		}

		public static bool HasKey(string key) { return s_Values.ContainsKey(key); }

		public static void Save()
		{
			string dir = Path.GetDirectoryName(Path.GetFullPath(s_File));
			Directory.CreateDirectory(dir);
			JObject o = new JObject();
			foreach (KeyValuePair<string, object> p in s_Values) o[p.Key] = JToken.FromObject(p.Value);
			File.WriteAllText(s_File, o.ToString(Formatting.Indented));
		}
	}
}
