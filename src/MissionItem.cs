using UnityEngine;

/// <summary>
/// Lays out up to MAX_COUNT (4) goal slots. Slot k uses missionIcons[k], missionTexts[k] and
/// missions[k], so all three arrays need at least four entries.
/// </summary>
public class MissionItem : MonoBehaviour {

	public GameObject[] missions;
	
	public tk2dSprite[] missionIcons;
	public tk2dTextMesh[] missionTexts;
	
	public TMPro.TextMeshPro missionBriefing;
	public tk2dSprite missionBriefingIcon;
	
	const float DEFAULT_SCALE = 1f;
	
	/// <summary>
	/// Slots filled by ArrangeMission. It is also the index of the next free slot.
	/// </summary>
	int missionCount;
	/// <summary>
	/// Slots filled by ArrangeMissionFail. It is kept apart from missionCount so the two fillings
	/// do not share a cursor.
	/// </summary>
	int failMissionCount;
	
	const int MAX_COUNT = 4;
	
	public float scale = 1f;
	
	/// <summary>
	/// The order of the checks below decides which goals get the four slots. Once four are filled,
	/// SetMissionInfo silently drops any later goal.
	/// </summary>
	public void ArrangeMission(Data.Level level, bool isPlayReady)
	{
		PriveLio.Diagnostics.Debugger.Assert(level != null, "PlayReadyPopupHandler.ArrangeMission : Level is null.");
		
		// Every call refills from slot 0, so nothing from a previous level survives.
		missionCount = 0;
		
		// Activate All
		for(int i=0;i<missionIcons.Length;i++)
		{
			// The boss and spreader branches hide these, so a previous call may have left them
			// off.
			missionIcons[i].gameObject.SetActive(true);
		}
		// Activate All
		for(int i=0;i<missionTexts.Length;i++)
		{
			missionTexts[i].gameObject.SetActive(true);
		}
		
		// The briefing stays hidden unless the boss or spreader branch turns it on.
		// missionBriefingIcon must be assigned whenever missionBriefing is.
		if(missionBriefing != null)
		{
			missionBriefing.gameObject.SetActive(false);
			missionBriefingIcon.gameObject.SetActive(false);
		}
		
		if(level.isClearUnderLayerGame)
		{
			SetMissionInfo("mission_bgice", scale, level.backlayersCount.ToString());
		}
		if(level.isClearIncreaserGame)
		{
			SetMissionInfo("mission_virus", scale, level.SnowmanCount.ToString());
		}
		
		if(level.isEffectAbsorberGame)
		{
			SetMissionInfo("mission_chestunut", 1f, level.effectAbsorberTargetCount.ToString());
		}
		
		if(level.isClearBoosterEffectAbsorberGame)
		{
			SetMissionInfo("mission_chestunut", 1f, level.BlueberryPuddingCount.ToString());
		}
		
		if(level.isClearCageGame)
		{
			SetMissionInfo("mission_cage", scale, level.CageCount.ToString());
		}
		
		if(level.isClearFixedMultiBlocker)
		{
			SetMissionInfo("mission_mushrooms", scale, level.SnowCount.ToString());
		}
		
		if(level.isClearNormalBlockGame)
		{
			for(int i = 0; i < level.numToGet.Length; i++)
			{
				// This uses continue, not break, so the loop simply runs out once the slots are
				// full.
				if(missionCount >= MAX_COUNT) continue;
				if(level.numToGet[i] <= 0) continue;
				
				SetMissionInfo(Mission.GetBlockName(i), 1f, level.numToGet[i].ToString());
			}
		}
		
		if(level.isCollectSinkerGame)
		{
			if(level.sinker1 > 0) SetMissionInfo("sinker_1", 1f, level.sinker1.ToString());
			if(level.sinker2 > 0) SetMissionInfo("sinker_2", 1f, level.sinker2.ToString());
			if(level.sinker3 > 0) SetMissionInfo("sinker_3", 1f, level.sinker3.ToString());
			if(level.sinker4 > 0) SetMissionInfo("sinker_4", 1f, level.sinker4.ToString());
			if(level.sinker5 > 0) SetMissionInfo("sinker_5", 1f, level.sinker5.ToString());
			if(level.sinker6 > 0) SetMissionInfo("sinker_6", 1f, level.sinker6.ToString());
		}
		
		if(level.isCollectBoosterGame)
		{
			for(int i = 0; i < level.specialPieces.Length; i++)
			{
				if(missionCount >= MAX_COUNT) continue;
				if(level.specialPieces[i] <= 0) continue;
				
				SetMissionInfo(Mission.GetSJName(i), 1f, level.specialPieces[i].ToString());
			}
		}
		
		if(level.isClearClimberGame)
		{
			SetMissionInfo("mission_mouse", scale, level.climberTargetCount.ToString());
		}
		
		if(level.iscaveBossGame)
		{
			if(missionBriefing != null)
			{
				missionBriefing.gameObject.SetActive(true);
				missionBriefingIcon.gameObject.SetActive(true);
				
				missionBriefingIcon.spriteName = "mission_boss";
				missionBriefing.text = "Defeat the\nGreedy Raccoon!";
			}
			else
			{
			}
			// This indexes missionTexts with missionIcons.Length, so missionTexts must be at least
			// as long. missionCount is not reset here. Goals added later still take slots, but
			// their icon and text stay hidden because SetMissionInfo never reactivates them.
			for(int i=0;i<missionIcons.Length;i++)
			{
				missionIcons[i].gameObject.SetActive(false);
				missionTexts[i].gameObject.SetActive(false);
			} 
		}
		
		if(level.isClearBigBlokcerGame)
		{
			SetMissionInfo("mission_cake", scale, level.CakeCount.ToString());
		}
		
		if(level.isClearColorMatchningBlockerGame)
		{
			SetMissionInfo("mission_colorblock", scale, level.colorMatchBlockerTargetCount.ToString());
		}
		
		if(level.isClearBoosterAffectedBlockerGame)
		{
			SetMissionInfo("mission_starfruit_tree", scale, level.boosterAffectedBlockerTargetNumber.ToString());
		}
		
		if(level.isClearBoosterEffectAbsorber2Game)
		{
			SetMissionInfo("mission_raspberry_macaroon", 1f, level.effectAbsorber3TargetNumber.ToString());
		}
		
		if(level.isClearBigBurstBlockerGame)
		{
			SetMissionInfo("mission_fruits_pizza", scale, level.FruitsPizzaCount.ToString());
		}
		
		if(level.isClearHiddenGame)
		{
			SetMissionInfo("mission_goldseed", scale, level.GoldCount.ToString());
		}
		
		if(level.isSpreaderGame)
		{
			if(missionBriefing != null)
			{
				missionBriefing.gameObject.SetActive(true);
				missionBriefingIcon.gameObject.SetActive(true);
				
				missionBriefingIcon.spriteName = "mission_spreader";
				missionBriefing.text = "Spread\nall the Honey!";
			}
			else
			{
			}
			for(int i=0;i<missionIcons.Length;i++)
			{
				missionIcons[i].gameObject.SetActive(false);
				missionTexts[i].gameObject.SetActive(false);
			} 
		}
		else
		{
		}
		
		if(level.isClearPuzzleGame)
		{
			SetMissionInfo("mission_fairy", scale, level.puzzleTargetNumber.ToString());
		}
		else
		{
		}
		
		// The score target takes the next slot with its icon hidden. This path has no MAX_COUNT
		// guard, so missionCount must be below the array lengths here.
		if(Mission.IsBasicMode(level))
		{
			if(level.isTimerGame || level.isMaxMovesGame)
			{
				missionIcons[missionCount].gameObject.SetActive(false);
				missionTexts[missionCount].text = level.scoreToReach[0].ToString();
				missionCount++;
				// The length is that of the score text. For example, "100000" (6 chars) gets 0.65
				// and "50000" gets 0.7.
				if(missionTexts[missionCount - 1].text.Length > 5)
				{
					missionTexts[missionCount - 1].scale = new Vector3(0.65f, 0.65f, 1f);
				}
				else
				{
					missionTexts[missionCount - 1].scale = new Vector3(0.7f, 0.7f, 1f);
				}
			}
		}
		
		// 세팅
		if(isPlayReady)
		{
			// The play-ready layout and the in-game layout use different x positions for the same
			// slot count.
			SettingPlayReadyMissionObject();
		}
		else
		{
			SettingMissionObject();
		}
	}
	
	/// <summary>
	/// Marks each goal of the current level as done or failed, using live counts from JMFUtils.GM.
	/// The goals come in ArrangeMission's order; the boss and honey goals, shown there as the
	/// briefing, take a slot of their own here.
	/// </summary>
	public void ArrangeMissionFail()
	{
		failMissionCount = 0;
		
		if(JMFUtils.GM.CurrentLevel.isClearUnderLayerGame)
		{
			bool isCompleted = JMFUtils.GM.ShadedCount <= 0 ? true : false;
			SetFailMissionInfo("mission_bgice", isCompleted);
		}
		else
		{
		}
		if(JMFUtils.GM.CurrentLevel.isClearIncreaserGame)
		{
			bool isCompleted = Panel.TotalCount_Increaser <= 0 ? true : false;
			SetFailMissionInfo("mission_virus", isCompleted);
		}
		else
		{
		}
		
		if(JMFUtils.GM.CurrentLevel.isEffectAbsorberGame)
		{
			bool isCompleted = JMFUtils.GM.SpiralSnowCollectCount >= JMFUtils.GM.CurrentLevel.effectAbsorberTargetCount ? true : false;
			SetFailMissionInfo("mission_chestunut", isCompleted);
		}
		else
		{
		}
		
		if(JMFUtils.GM.CurrentLevel.isClearBoosterEffectAbsorberGame)
		{
			bool isCompleted = BlueberryPuddingPiece.TotalCount <= 0 ? true : false;
			SetFailMissionInfo("mission_chestunut", isCompleted);
		}
		else
		{
		}
		
		if(JMFUtils.GM.CurrentLevel.isClearCageGame)
		{
			bool isCompleted = CagePanel.TotalCount <= 0 ? true : false;
			SetFailMissionInfo("mission_cage", isCompleted);
		}
		else
		{
		}
		
		if(JMFUtils.GM.CurrentLevel.isClearFixedMultiBlocker)
		{
			bool isCompleted = SnowPanel.TotalCount <= 0 ? true : false;
			SetFailMissionInfo("mission_mushrooms", isCompleted);
		}
		else
		{
		}
		
		// Every listed block colour shares the single flag IsCollectedAllJewel, so they all show
		// the same mark.
		if(JMFUtils.GM.CurrentLevel.isClearNormalBlockGame)
		{
			int needCount = 0;
			int questDisplayCount = 0;
			
			for(int i = 0; i < JMFUtils.GM.CurrentLevel.numToGet.Length; i++)
			{
				if(JMFUtils.GM.CurrentLevel.numToGet[i] <= 0)
				{
					questDisplayCount++;
					continue;
				}
				
				bool isCompleted = JMFUtils.GM.IsCollectedAllJewel ? true : false;
				SetFailMissionInfo(Mission.GetBlockName(i), isCompleted);
				needCount++;
				questDisplayCount++;
				
				// Stops once four marks are placed. SetFailMissionInfo would ignore any further
				// ones anyway.
				if(failMissionCount >= MAX_COUNT) break;
			}
		}
		else
		{
		}
		
		// Sinker
		if(JMFUtils.GM.CurrentLevel.isCollectSinkerGame)
		{
			int needCount = 0;
			
			int need = JMFUtils.GM.CurrentLevel.sinker1;
			if(need > 0)
			{
				// A sinker counts as done only when the collected count equals the need exactly.
				bool isCompleted = JMFUtils.GM.IcePopCollectCount == need ? true : false;
				SetFailMissionInfo("sinker_1", isCompleted);
				needCount++;
			}
			else
			{
			}
			need = JMFUtils.GM.CurrentLevel.sinker2;
			if(need > 0)
			{
				bool isCompleted = JMFUtils.GM.IcecreamConeCollectCount == need ? true : false;
				SetFailMissionInfo("sinker_2", isCompleted);
				needCount++;
			}
			else
			{
			}
			need = JMFUtils.GM.CurrentLevel.sinker3;
			if(need > 0)
			{
				bool isCompleted = JMFUtils.GM.TeddyBearCollectCount == need ? true : false;
				SetFailMissionInfo("sinker_3", isCompleted);
				needCount++;
			}
			else
			{
			}
			need = JMFUtils.GM.CurrentLevel.sinker4;
			if(need > 0)
			{
				bool isCompleted = JMFUtils.GM.TubeCollectCount == need ? true : false;
				SetFailMissionInfo("sinker_4", isCompleted);
				needCount++;
			}
			else
			{
			}
			need = JMFUtils.GM.CurrentLevel.sinker5;
			if(need > 0)
			{
				bool isCompleted = JMFUtils.GM.SandboxCollectCount == need ? true : false;
				SetFailMissionInfo("sinker_5", isCompleted);
				needCount++;
			}
			else
			{
			}
			need = JMFUtils.GM.CurrentLevel.sinker6;
			if(need > 0)
			{
				bool isCompleted = JMFUtils.GM.ToyCarCollectCount == need ? true : false;
				SetFailMissionInfo("sinker_6", isCompleted);
				needCount++;
			}
			else
			{
			}
		}
		else
		{
		}
		
		if(JMFUtils.GM.CurrentLevel.isCollectBoosterGame)
		{
			int needCount = 0;
			int questDisplayCount = 0;
			
			for(int i = 0; i < JMFUtils.GM.CurrentLevel.specialPieces.Length; i++)
			{
				if(JMFUtils.GM.CurrentLevel.specialPieces[i] <= 0)
				{
					questDisplayCount++;
					continue;
				}
				
				// As with blocks, every special piece shares one flag, IsCollectedAllSpecialJewel.
				bool isCompleted = JMFUtils.GM.IsCollectedAllSpecialJewel ? true : false;
				SetFailMissionInfo(Mission.GetSJName(i), isCompleted);
				needCount++;
				questDisplayCount++;
				
				if(failMissionCount >= MAX_COUNT) break;
			}
		}
		else
		{
		}
		
		if(JMFUtils.GM.CurrentLevel.isClearClimberGame)
		{
			bool isCompleted = JMFUtils.GM.PenguinMatchCount >= JMFUtils.GM.CurrentLevel.climberTargetCount ? true : false;
			SetFailMissionInfo("mission_mouse", isCompleted);
		}
		else
		{
		}
		
		if(JMFUtils.GM.CurrentLevel.iscaveBossGame)
		{
			// The boss is done once its health reaches zero or below.
			bool isCompleted = JMFUtils.GM.YetiHealth <= 0 ? true : false;
			SetFailMissionInfo("mission_boss", isCompleted);
		}
		else
		{
		}

		if(JMFUtils.GM.CurrentLevel.isClearBigBlokcerGame)
		{
			bool isCompleted = CakePanel.TotalCount <= 0 ? true : false;
			SetFailMissionInfo("mission_cake", isCompleted);
		}
		else
		{
		}

		if(JMFUtils.GM.CurrentLevel.isClearColorMatchningBlockerGame)
		{
			bool isCompleted = JMFUtils.GM.ColorBlockCollectCount >= JMFUtils.GM.CurrentLevel.colorMatchBlockerTargetCount ? true : false;
			SetFailMissionInfo("mission_colorblock", isCompleted);
		}
		else
		{
		}

		if(JMFUtils.GM.CurrentLevel.isClearBoosterAffectedBlockerGame)
		{
			bool isCompleted = StarFruitTreePanel.TotalCount <= 0 ? true : false;
			SetFailMissionInfo("mission_starfruit_tree", isCompleted);
		}
		else
		{
		}

		if(JMFUtils.GM.CurrentLevel.isClearBoosterEffectAbsorber2Game)
		{
			bool isCompleted = JMFUtils.GM.RaspberryMacaroonCollectCount >= JMFUtils.GM.CurrentLevel.effectAbsorber3TargetNumber ? true : false;
			SetFailMissionInfo("mission_raspberry_macaroon", isCompleted);
		}
		else
		{
		}

		if(JMFUtils.GM.CurrentLevel.isClearBigBurstBlockerGame)
		{
			bool isCompleted = FruitsPizzaPanel.TotalCount <= 0 ? true : false;
			SetFailMissionInfo("mission_fruits_pizza", isCompleted);
		}
		else
		{
		}

		if(JMFUtils.GM.CurrentLevel.isClearHiddenGame)
		{
			bool isCompleted = PayDirtPanel.TotalCount <= 0 ? true : false;
			SetFailMissionInfo("mission_goldseed", isCompleted);
		}
		else
		{
		}
		
		if(JMFUtils.GM.CurrentLevel.isSpreaderGame)
		{
			// Done only when every fillable honey cell is filled.
			bool isCompleted = JMFUtils.GM.FillableHoneyCount == JMFUtils.GM.HoneyCount ? true : false;
			SetFailMissionInfo("mission_spreader", isCompleted);
		}
		else
		{
		}
		
		if(JMFUtils.GM.CurrentLevel.isClearPuzzleGame)
		{
			bool isCompleted = JMFUtils.GM.FairyRescueCount >= JMFUtils.GM.CurrentLevel.puzzleTargetNumber ? true : false;
			SetFailMissionInfo("mission_fairy", isCompleted);
		}
		else
		{
		}
		
		// The basic-mode score goal is not marked here.
		SettingFailMissionObject();
	}
	
	public int GetMissionCount()
	{
		return missionCount;
	}
	
	void SettingMissionObject()
	{
		// Hides every slot first, so slots left over from a larger earlier count disappear.
		for(int i = 0; i < missions.Length; i++)
		{
			missions[i].SetActive(false);
		}
		
		switch(missionCount)
		{
		// No goals means no slots are shown.
		case 0:
			break;
		case 1:
			missions[0].transform.localPosition = new Vector3(0f, 0f, 0f);
			missions[0].SetActive(true);
			break;
		case 2:
			// Slots sit 2.2 units apart, centred near zero. For example, -1.22 + 2.2 = 0.98.
			missions[0].transform.localPosition = new Vector3(-1.22f, 0f, 0f);
			missions[0].SetActive(true);
			missions[1].transform.localPosition = new Vector3(0.98f, 0f, 0f);
			missions[1].SetActive(true);
			break;
		case 3:
			missions[0].transform.localPosition = new Vector3(-2.28f, 0f, 0f);
			missions[0].SetActive(true);
			missions[1].transform.localPosition = new Vector3(-0.08f, 0f, 0f);
			missions[1].SetActive(true);
			missions[2].transform.localPosition = new Vector3(2.12f, 0f, 0f);
			missions[2].SetActive(true);
			break;
		case 4:
			// Same 2.2 spacing: -3.57, -1.37, 0.83, 3.03.
			missions[0].transform.localPosition = new Vector3(-3.57f, 0f, 0f);
			missions[0].SetActive(true);
			missions[1].transform.localPosition = new Vector3(-1.37f, 0f, 0f);
			missions[1].SetActive(true);
			missions[2].transform.localPosition = new Vector3(0.83f, 0f, 0f);
			missions[2].SetActive(true);
			missions[3].transform.localPosition = new Vector3(3.03f, 0f, 0f);
			missions[3].SetActive(true);
			break;
		default :
			// Reached only for counts outside 0..4, where this assert always fails.
			PriveLio.Diagnostics.Debugger.Assert(missionCount > 0 && (missionCount <= MAX_COUNT));
			break;
		}
	}
	
	void SettingPlayReadyMissionObject()
	{
		for(int i = 0; i < missions.Length; i++)
		{
			missions[i].SetActive(false);
		}
		
		switch(missionCount)
		{
		case 0:
			break;
		case 1:
			// The play-ready popup places one slot at 0.27 rather than at 0.
			missions[0].transform.localPosition = new Vector3(0.27f, 0f, 0f);
			missions[0].SetActive(true);
			break;
		case 2:
			missions[0].transform.localPosition = new Vector3(-0.95f, 0f, 0f);
			missions[0].SetActive(true);
			missions[1].transform.localPosition = new Vector3(1.63f, 0f, 0f);
			missions[1].SetActive(true);
			break;
		case 3:
			missions[0].transform.localPosition = new Vector3(-2.31f, 0f, 0f);
			missions[0].SetActive(true);
			missions[1].transform.localPosition = new Vector3(0.27f, 0f, 0f);
			missions[1].SetActive(true);
			missions[2].transform.localPosition = new Vector3(2.5f, 0f, 0f);
			missions[2].SetActive(true);
			break;
		case 4:
			missions[0].transform.localPosition = new Vector3(-3.15f, 0f, 0f);
			missions[0].SetActive(true);
			missions[1].transform.localPosition = new Vector3(-0.96f, 0f, 0f);
			missions[1].SetActive(true);
			missions[2].transform.localPosition = new Vector3(1.244f, 0f, 0f);
			missions[2].SetActive(true);
			missions[3].transform.localPosition = new Vector3(3.64f, 0f, 0f);
			missions[3].SetActive(true);
			break;
		default :
			PriveLio.Diagnostics.Debugger.Assert(missionCount > 0 && (missionCount <= MAX_COUNT));
			break;
		}
	}
	
	void SettingFailMissionObject()
	{
		for(int i = 0; i < missions.Length; i++)
		{
			missions[i].SetActive(false);
		}
		
		switch(failMissionCount)
		{
		case 0:
			break;
		case 1:
			// The fail layout raises every slot by 0.14 on y.
			missions[0].transform.localPosition = new Vector3(0.38f, 0.14f, 0f);
			missions[0].SetActive(true);
			break;
		case 2:
			missions[0].transform.localPosition = new Vector3(-0.73f, 0.14f, 0f);
			missions[0].SetActive(true);
			missions[1].transform.localPosition = new Vector3(1.46f, 0.14f, 0f);
			missions[1].SetActive(true);
			break;
		case 3:
			missions[0].transform.localPosition = new Vector3(-2.06f, 0.14f, 0f);
			missions[0].SetActive(true);
			missions[1].transform.localPosition = new Vector3(0.13f, 0.14f, 0f);
			missions[1].SetActive(true);
			missions[2].transform.localPosition = new Vector3(2.33f, 0.14f, 0f);
			missions[2].SetActive(true);
			break;
		case 4:
			missions[0].transform.localPosition = new Vector3(-3.15f, 0.14f, 0f);
			missions[0].SetActive(true);
			missions[1].transform.localPosition = new Vector3(-0.96f, 0.14f, 0f);
			missions[1].SetActive(true);
			missions[2].transform.localPosition = new Vector3(1.244f, 0.14f, 0f);
			missions[2].SetActive(true);
			missions[3].transform.localPosition = new Vector3(3.64f, 0.14f, 0f);
			missions[3].SetActive(true);
			break;
		default :
			PriveLio.Diagnostics.Debugger.Assert(failMissionCount > 0 && (failMissionCount <= MAX_COUNT));
			break;
		}
	}
	
	void SetMissionInfo(string spriteName, float scale, string missionText)
	{
		PriveLio.Diagnostics.Debugger.Assert(null != spriteName, "MissionItem.SetMissionInfo spriteName is null");
		PriveLio.Diagnostics.Debugger.Assert(null != missionText, "MissionItem.SetMissionInfo missionText is null");
		
		// Goals beyond the fourth are dropped without notice.
		if(missionCount >= MAX_COUNT) return;
		
		missionIcons[missionCount].spriteName = spriteName;
		// Sets the icon to the given scale, replacing any an earlier use of this slot left on it.
		missionIcons[missionCount].gameObject.transform.localScale = new Vector3(scale, scale, 1f);
		missionTexts[missionCount].text = missionText;
		
		missionCount++;
	}
	
	void SetFailMissionInfo(string spriteName, bool isCompleted)
	{
		PriveLio.Diagnostics.Debugger.Assert(null != spriteName, "MissionItem.SetFailMissionInfo spriteName is null");
		
		if(failMissionCount >= MAX_COUNT) return;
		
		missionIcons[failMissionCount].spriteName = spriteName;
		// Each missions entry needs a child named "Check" carrying a tk2dSprite, or this throws.
		var icon = missions[failMissionCount].transform.Find("Check").GetComponent<tk2dSprite>();
		if(isCompleted)
		{
			icon.spriteName = "icon_check";
		}
		else
		{
			icon.spriteName = "icon_fail";
		}
		failMissionCount++;
	}
}
