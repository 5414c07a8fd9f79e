// Schedules the game's device notifications through the Alarm stand-in.
using System;
using UnityEngine;

public static class JPMAlarm
{
	public static bool ReceiveNoti
	{
		// Defaults to 1, on, when the player has never set it.
		get { return PlayerPrefs.GetInt("RECEIVE_NOTI", 1) == 1; }
		set {
			PlayerPrefs.SetInt("RECEIVE_NOTI", value ? 1 : 0);
			PlayerPrefs.Save();
		}
	}

	public static void RegisterDailyAlarm()
	{
		if( ReceiveNoti ) {
			// DateTime.Today is the local date at midnight, so this asks for the start of
			// tomorrow, whatever the time of the call.
			Alarm.Register("DAILY", DateTime.Today.AddDays(1), "A new daily spin is waiting!");
		}
	}

	public static void RegisterDay7RewardAlarm()
	{
		if( ReceiveNoti && !IsExpiredSevenDaysDailyReward() ) {
			Alarm.Register("DAY7_REWARD", DateTime.Today.AddDays(1), "Your daily reward is ready!");
		}
	}

	// WorldSceneHandler stores REWARD_START as DateTime.Now.ToString().
	public static bool IsExpiredSevenDaysDailyReward()
	{
		string start = PlayerPrefs.GetString("REWARD_START", "NONE");
		// A start of NONE means never started, which counts as not expired. Days counts whole days
		// only, so a start 6 days 23 hours ago gives 6, which is not expired. A stored string that
		// DateTime.Parse cannot read throws FormatException.
		return start != "NONE" && (DateTime.Now - DateTime.Parse(start)).Days >= 7;
	}
}
