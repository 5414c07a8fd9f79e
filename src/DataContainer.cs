using System.IO;
using System.Reflection;
using UnityEngine;
using JsonFx.Json;

namespace Data
{
	/// <summary>
	/// Reads the data file named after T from the current data set's folder (Assets/Data/text/A
	/// or B) on first use, and keeps it.
	/// </summary>
	public static class DataContainer<T> where T : class
	{
		static T data;

		public static T Data
		{
			get
			{
				if (data == null)
				{
					string text = File.ReadAllText(Application.dataPath + "/Data/text/" + GetPostfix() + "/" + typeof(T).Name + ".txt");
					data = JsonReader.Deserialize<T>(text);
					MethodInfo initialize = typeof(T).GetMethod("Initialize", System.Type.EmptyTypes);
					if (initialize != null)
					{
						initialize.Invoke(data, null);
					}
				}
				return data;
			}
		}

		public static string GetPostfix()
		{
			return PlayerPrefs.GetString("DataSet", "A");
		}

		/// <summary>
		/// Switches the data set; the next read of Data loads the files of that set.
		/// </summary>
		public static void SetPostfix(string postfix)
		{
			PlayerPrefs.SetString("DataSet", postfix);
			data = null;
		}
	}
}
