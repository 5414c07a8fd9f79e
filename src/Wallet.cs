using System;
using UnityEngine;

namespace PriveLio
{
	/// <summary>
	/// The player's coins and items (coin, move, bomb, rainbow, hammer, swap, hmissile, vmissile,
	/// magicwand), kept in PlayerPrefs. itemChangedCallback gets the item and the change.
	/// </summary>
	public static class Wallet
	{
		public static Action<InventoryItem, int> itemChangedCallback;

		public static int GetItemCount(string key)
		{
			return PlayerPrefs.GetInt("Wallet." + key, 0);
		}

		public static void Gain(string key, int n, string reason = null)
		{
			Change(key, n);
		}

		public static void Use(string key, int n = 1)
		{
			Change(key, -n);
		}

		public static void Save()
		{
			PlayerPrefs.Save();
		}

		static void Change(string key, int n)
		{
			int count = GetItemCount(key) + n;
			PlayerPrefs.SetInt("Wallet." + key, count);
			if (itemChangedCallback != null)
				itemChangedCallback(new InventoryItem(key, count), n);
		}
	}
}
