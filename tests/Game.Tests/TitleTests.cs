/*
 * Drives the title scene ("Main") and the "Menu" scene with GameRun commands, then checks the
 * screen dump, the log, the sound and notification flags, and the alarm registry. Each check
 * starts its own run. Restart reloads from the save, so any state checked after it must have been
 * persisted.
 */
using System.Linq;
using PriveLio;
using UnityEngine;
using Xunit;

public class TitleTests
{
	static Data.Root Root { get { return Data.DataContainer<Data.Root>.Data; } }

	[Fact]
	public void TitleShowsWithMusicOneDirectorAndQuestManagerAndScaledBackground()
	{
		GameRun run = new GameRun("Main");
		string screen = run.Do("show");
		Assert.Contains("scene: Main / MainScene", screen);
		Assert.Contains("intro_bgm", screen);
		// Exactly one Director and one QuestManager must exist after the title loads.
		Assert.Single(EngineHost.AllObjects().Where(o => o.GetComponent<Director>() != null));
		Assert.Single(EngineHost.AllObjects().Where(o => o.GetComponent<PriveLio.Quest.QuestManager>() != null));
		// 720 x 1280 is narrower than 0.7, so the background grows by 2 percent.
		Assert.Equal(1.02f, Object.FindObjectOfType<MainSceneHandler>().background.scale.x, 3);
	}

	[Fact]
	public void SettingsTurnedOffStayOffAfterRestart()
	{
		GameRun run = new GameRun("Main");
		// The three toggles are switched off and the run quits. The flags are then read after
		// Restart, so they must come from the save.
		run.Do("click OnClickSetting", "click OnToggleSFX off", "click OnToggleBGM off", "click OnToggleNoti off", "quit");
		run.Restart("Main");
		Assert.False(BMSoundHelper.EnableSFX);
		Assert.False(BMSoundHelper.EnableBGM);
		Assert.False(JPMAlarm.ReceiveNoti);
		// With BGM off, the title music no longer appears in the dump.
		Assert.DoesNotContain("intro_bgm", run.Do("show"));
	}

	[Fact]
	public void NotificationsOnRegisterTheAlarmsAndOffUnregistersAll()
	{
		GameRun run = new GameRun("Main");
		run.Do("click OnToggleNoti on");
		// Turning notifications on registers named alarms, and turning them off leaves none.
		Assert.Contains("DAILY", Alarm.Registered);
		Assert.Contains("DAY7_REWARD", Alarm.Registered);
		run.Do("click OnToggleNoti off");
		Assert.Empty(Alarm.Registered);
	}

	[Fact]
	public void StartOnANewSaveAsksForLevelOneAndWithItClearedForTheFirstWorld()
	{
		GameRun run = new GameRun("Main");
		run.Do("click OnClickStart");
		// Passes when either the current scene name or the log mentions the target.
		Assert.Contains("Play", EngineHost.CurrentSceneName + run.Log);
		Assert.Contains("PlayScene", (Scene.CurrentScene() != null ? Scene.CurrentScene().name : "") + run.Log);

		// This is the very first level: theme 0, episode 0, level 0.
		Data.Level first = Root.themes[0].episodes[0].levels[0];
		first.record.Cleared = true;
		first.SaveContext();
		run.Restart("Main");
		run.Do("click OnClickStart");
		// Once that level is cleared, Start leads to the first world map instead of play.
		Assert.Contains("World01", EngineHost.CurrentSceneName + run.Log);
	}

	[Fact]
	public void FeedbackReachesTheShareStandInAndBackKeyAsksToQuit()
	{
		GameRun run = new GameRun("Main");
		run.Do("click OnClickFeedback");
		Assert.Contains("Share.SendFeedback", run.Log.ToString());
		run.Do("back");
		// The back key opens only the quit popup. Cancelling closes it without asking the engine
		// to quit.
		Assert.Equal("QuitPopup", Scene.Popups.Single().name);
		run.Do("click OnClickCancel");
		Assert.Empty(Scene.Popups);
		Assert.False(EngineHost.QuitRequested);
	}

	[Fact]
	public void CheatDataSelectorSwitchesDataSetsAndKeepsTheChoice()
	{
		// The cheat flag shows a data set selector, and the switch to B survives Restart.
		GameRun run = new GameRun("Main", cheat: "1");
		Assert.Contains("Data Set : A", run.Do("show"));
		run.Do("click OnClickDataSelector");
		Assert.Contains("Data Set : B", run.Do("show"));
		run.Restart("Main");
		Assert.Contains("Data Set : B", run.Do("show"));
	}

	[Fact]
	public void MenuStartLogs()
	{
		// The Menu scene's start button only writes a log line.
		GameRun run = new GameRun("Menu");
		run.Do("click OnClickStart");
		Assert.Contains("Start!!!", run.Log.ToString());
	}
}
