using System;
using UnityEngine;

namespace Data
{
	/// <summary>
	/// Base of the saved records: their values are kept as "v0,v1,..." under one PlayerPrefs key.
	/// </summary>
	public abstract class Record
	{
		readonly string key;

		protected Record(string key)
		{
			this.key = key;
			string saved = PlayerPrefs.GetString(key, string.Empty);
			if (saved.Length > 0)
			{
				Values = Array.ConvertAll(saved.Split(','), int.Parse);
			}
		}

		protected abstract int[] Values { get; set; }

		public void SaveContext()
		{
			PlayerPrefs.SetString(key, string.Join(",", Values));
		}
	}
}
