// Holds the state kept across scenes; MainSceneHandler creates it once as "1.Director".
using System;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using PriveLio.Diagnostics;

public class Director : MonoBehaviour
{
	public static bool IsDataSetChanged;
	public static bool isBoosterGaugeVersion;
	public static bool IsSawDailySpinPopup;
	public static int currentClearedLevelIndex = -1;
	public static int currentClearedThemeIndex = -1;

	void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}

	// Asserts that every public engine-object field of the handler is set.
	public static void InspectPublicField(object handler)
	{
		foreach( FieldInfo field in handler.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance) ) {
			if( typeof(UnityEngine.Object).IsAssignableFrom(field.FieldType) ) {
				Debugger.Assert((field.GetValue(handler) as UnityEngine.Object) != null, handler.GetType().Name + "." + field.Name + " is not set");
			}
		}
	}

	public static string GetWorldSceneName(int i)
	{
		return "World" + (i + 1).ToString("00");
	}

	public static Data.Theme GetCurrentTheme()
	{
		Data.Root root = Data.DataContainer<Data.Root>.Data;
		if( root.currentTheme != null ) {
			return root.currentTheme;
		}
		Data.Theme last = root.themes[0];
		foreach( Data.Theme theme in root.themes ) {
			if( theme.record.IsOpened ) {
				last = theme;
			}
		}
		return last;
	}

	// DailySpinPopupHandler stores the spin day as "yyyyMMdd000000", or "NONE" for a free spin.
	public static bool IsAvailableDailySpin()
	{
		string stored = PlayerPrefs.GetString("DAILY_SPIN_TIME", "NONE");
		DateTime spun;
		if( stored == "NONE" || !DateTime.TryParseExact(stored, "yyyyMMddHHmmss", CultureInfo.InvariantCulture, DateTimeStyles.None, out spun) ) {
			return true;
		}
		return spun < DateTime.Today;
	}
}
