/*
 * Builds the row of up to four goal slots for the current level and updates each slot as its
 * remaining count changes. UpdateMission removes old handlers and checks the level's goal flags in
 * a fixed order. For each goal it calls SetMissionInfo, which appends a mode name to targetMode
 * and fills the next multiTargets slot, and it subscribes the matching JMFRelay handler.
 * SettingTargetObject then lays out the filled slots, and since targetMode and multiTargets are
 * parallel, each slot lookup turns a mode name into a slot by its list index. The handlers work
 * out the new count and completion and pass them through SetComletedTarget, which rewrites the
 * text, pulses it with a sound and shows the complete icon once.
 */
using UnityEngine;
using System.Collections.Generic;
using PriveLio.Diagnostics;

public class MultiMission : MonoBehaviour 
{
	/// <summary>
	/// Slot objects, each needing children named Icon, Count and CompleteIcon; slot i shows the
	/// goal stored at targetMode[i].
	/// </summary>
	public GameObject[] multiTargets;
	
	/// <summary>
	/// Upper limit on the number of goals shown; SetMissionInfo drops every goal beyond it.
	/// </summary>
	private const int	MAX_COUNT = 4;
	/// <summary>
	/// Number of slots filled in the current UpdateMission pass; it grows with targetMode, so it
	/// always equals targetMode.Count.
	/// </summary>
	private int			count = 0;
	
	/// <summary>
	/// Mode names of the shown goals, such as "ICE", "SINKER_1" or "BOOSTER_BLOCK_2", in slot
	/// order; the handlers and lookups find their slot by searching this list.
	/// </summary>
	private List<string>	targetMode = new List<string>();


	public MultiMission()
    {
    }

    /// <summary>
    /// Rebuilds every slot from the current level's flags. The order of the checks decides which
    /// goals get the leftmost slots, and a goal that finds all four slots taken is dropped. It may
    /// be called again, because it starts by unsubscribing and clearing.
    /// </summary>
    public void UpdateMission()
	{
		// 졸업 방식이 여러개라면 mulitMission gameObject를 활성활 하고 미션명을 지정해서 관리하자.
		// 현재 활성화된 목적 오브젝트 중 가장 왼쪽으로 부터 최대 4개까지...

		DeleteEvent();
		
		// Unsubscribing first keeps a repeat call from adding each handler twice. Resetting
		// targetMode and count together keeps slot i paired with targetMode[i].
		targetMode.Clear();
		
		// Passed as the target count for yeti entries; -1 makes SetTargetInfo hide the count text.
		int  scoreRow = -1;
		bool isScoreLabel = false;
		
		count = 0;
		
		// For single-entry goals the handler is subscribed even when SetMissionInfo dropped the
		// goal; its updates then find no slot in SetComletedTarget and do nothing.
		if ( JMFUtils.GM.CurrentLevel.isClearUnderLayerGame )
			{SetMissionInfo("ICE", "mission_bgice", JMFUtils.GM.ShadedCount); JMFRelay.OnChangeRemainShadeForDisplay += OnChangeRemainShade;}

		if ( JMFUtils.GM.CurrentLevel.isClearIncreaserGame )
			{SetMissionInfo("SNOWMAN", "mission_virus", Panel.TotalCount_Increaser); JMFRelay.OnChangeRemainSnowman += OnChangeRemainSnowman;}

		if ( JMFUtils.GM.CurrentLevel.isEffectAbsorberGame )
			{SetMissionInfo("SPIRALSNOW", "mission_chestunut", JMFUtils.GM.CurrentLevel.effectAbsorberTargetCount); JMFRelay.OnChangeRemainSpiralSnow += OnChangeRemainSpiralSnow;}

		if ( JMFUtils.GM.CurrentLevel.isClearCageGame )
			{SetMissionInfo("CAGE", "mission_cage", CagePanel.TotalCount); JMFRelay.OnChangeRemainCage += OnChangeRemainCage;}

		if ( JMFUtils.GM.CurrentLevel.isClearFixedMultiBlocker )
			{SetMissionInfo("SNOW", "mission_mushrooms", SnowPanel.TotalCount); JMFRelay.OnChangeRemainSnow += OnChangeRemainSnow;}
		
		// Normal 블럭 
		if ( JMFUtils.GM.CurrentLevel.isClearNormalBlockGame )
		{
			// All four slots are taken, so the layout is finished here and every later goal,
			// including score, is skipped.
			if ( count >= MAX_COUNT )
				{SettingTargetObject(isScoreLabel); return;}
			
			int eachCount = 0;
			int colorIndex = 0;
			
			// colorIndex rises on every pass, so it always equals i. A color with a target of zero
			// or less takes no slot. Example: numToGet {0, 5, 3} adds two modes, "NORMAL_" plus
			// the COLOR_TYPE names for values 1 and 2, with counts 5 and 3.
			for ( int i = 0; i < JMFUtils.GM.CurrentLevel.numToGet.Length; ++ i )
			{
				if ( JMFUtils.GM.CurrentLevel.numToGet[i] <= 0 )
				{
					colorIndex ++;
					continue;
				}
				
				// OnCollectJewel rebuilds this same name from its index argument, so the name must
				// stay in step with that handler.
				SetMissionInfo("NORMAL_" + (COLOR_TYPE) colorIndex, Mission.GetBlockName(i), JMFUtils.GM.CurrentLevel.numToGet[i]);
				++ eachCount;
				++ colorIndex;
				
				if ( count >= MAX_COUNT )
					break;
			}
			
			// OnCollectJewel is subscribed only if at least one color got a slot.
			if ( eachCount > 0 )
				JMFRelay.OnCollectJewel += OnCollectJewel;
		}
		
		// 소인배 과자 블럭
		if ( JMFUtils.GM.CurrentLevel.isCollectSinkerGame  )
		{
			if ( count >= MAX_COUNT )
				{SettingTargetObject(isScoreLabel); return;}
			
			int colorIndex = 0;
			// Each sinker kind with a positive target takes a slot under its PIECES name.
			// OnCollectTreasureForDisplay finds that slot by joining "SINKER" and a "_n" suffix.
			int	sinker1 = JMFUtils.GM.CurrentLevel.sinker1;
			
			if ( sinker1 > 0 )
			{
				SetMissionInfo(PIECES.SINKER_1.ToString(), "sinker_1", sinker1);
				++ colorIndex;
			}
			
			if ( count >= MAX_COUNT )
			{
				// The handler is added only while the event has no subscribers at all, so the
				// repeated checks in this block add it at most once per pass.
				if ( JMFRelay.OnCollectTreasureForDisplay == null )
					JMFRelay.OnCollectTreasureForDisplay += OnCollectTreasureForDisplay;

				SettingTargetObject(isScoreLabel); 
				return;
			}
			
			int	sinker2 = JMFUtils.GM.CurrentLevel.sinker2;
			
			if ( sinker2 > 0 )
			{
				SetMissionInfo(PIECES.SINKER_2.ToString(), "sinker_2", sinker2);
				++ colorIndex;
			}
			
			if ( count >= MAX_COUNT )
			{
				if ( JMFRelay.OnCollectTreasureForDisplay == null )
					JMFRelay.OnCollectTreasureForDisplay += OnCollectTreasureForDisplay;

				SettingTargetObject(isScoreLabel); 
				return;
			}
			
			int	sinker3 = JMFUtils.GM.CurrentLevel.sinker3;
			
			if ( sinker3 > 0 )
			{
				SetMissionInfo(PIECES.SINKER_3.ToString(), "sinker_3", sinker3);
				++ colorIndex;
			}
			
			if ( count >= MAX_COUNT )
			{
				if ( JMFRelay.OnCollectTreasureForDisplay == null )
					JMFRelay.OnCollectTreasureForDisplay += OnCollectTreasureForDisplay;

				SettingTargetObject(isScoreLabel); 
				return;
			}
			
			int	sinker4 = JMFUtils.GM.CurrentLevel.sinker4;

			if ( sinker4 > 0 )
			{
				SetMissionInfo(PIECES.SINKER_4.ToString(), "sinker_4", sinker4);
				++ colorIndex;
			}

			// From here on there are no early returns. SetMissionInfo itself drops sinkers 5 and 6
			// when the slots are full, and the handler is subscribed even when no sinker got a
			// slot.
			if ( JMFRelay.OnCollectTreasureForDisplay == null )
				JMFRelay.OnCollectTreasureForDisplay += OnCollectTreasureForDisplay;
			
			int	sinker5 = JMFUtils.GM.CurrentLevel.sinker5;

			if ( sinker5 > 0 )
			{
				SetMissionInfo(PIECES.SINKER_5.ToString(), "sinker_5", sinker5);
				++ colorIndex;
			}

			if ( JMFRelay.OnCollectTreasureForDisplay == null )
				JMFRelay.OnCollectTreasureForDisplay += OnCollectTreasureForDisplay;

			int	sinker6 = JMFUtils.GM.CurrentLevel.sinker6;

			if ( sinker6 > 0 )
			{
				SetMissionInfo(PIECES.SINKER_6.ToString(), "sinker_6", sinker6);
				++ colorIndex;
			}

			if ( JMFRelay.OnCollectTreasureForDisplay == null )
				JMFRelay.OnCollectTreasureForDisplay += OnCollectTreasureForDisplay;
		}
		
		// 특수젤리 GRBPOC
		if ( JMFUtils.GM.CurrentLevel.isCollectBoosterGame )
		{
			// Same full-row exit as for normal blocks.
			if ( count >= MAX_COUNT )
				{SettingTargetObject(isScoreLabel); return;}
			
			int eachCount = 0;
			int colorIndex = 0;
			
			// As with normal blocks, colorIndex equals i, and entries of zero or less are skipped.
			for ( int i = 0; i < JMFUtils.GM.CurrentLevel.specialPieces.Length; ++ i )
			{
				if ( JMFUtils.GM.CurrentLevel.specialPieces[i] <= 0 )
				{
					colorIndex ++;
					continue;
				}
				
				// Booster modes end in the plain integer index. OnCollectSpecialJewel rebuilds the
				// name by casting its SJ_COMBINE_TYPE to int, so its updates reach this slot only
				// when that value equals i.
				SetMissionInfo("BOOSTER_BLOCK_" + colorIndex, Mission.GetSJName(i), JMFUtils.GM.CurrentLevel.specialPieces[i]);
				++ eachCount;
				++ colorIndex;
				
				if ( count >= MAX_COUNT )
					break;
			}
			
			// OnCollectSpecialJewel is subscribed only if at least one booster got a slot.
			if ( eachCount > 0 )
				JMFRelay.OnCollectSpecialJewel += OnCollectSpecialJewel;
		}
		
		// 펭귄
		if ( JMFUtils.GM.CurrentLevel.isClearClimberGame )
			{SetMissionInfo("PENGUIN", "mission_mouse", JMFUtils.GM.CurrentLevel.climberTargetCount); JMFRelay.OnChangeRemainPenguinForDisplay += OnChangeRemainPenguinForDisplay; }

		// 예티
		if ( JMFUtils.GM.CurrentLevel.iscaveBossGame )
		{
			// Same full-row exit as the other multi-entry goals.
			if ( count >= MAX_COUNT )
				{SettingTargetObject(isScoreLabel); return;}
			
			int eachCount = 0;
			int colorIndex = 0;
		
			// Each enabled attack block type gets a slot named "YETI" plus its index, with an icon
			// from GetYetiAttackBlockSpriteName and no count text. No handler is subscribed for
			// these slots.
			for ( int i = 0; i < JMFUtils.GM.CurrentLevel.bossAttackBlocks.Length; ++ i )
			{
				if ( !JMFUtils.GM.CurrentLevel.bossAttackBlocks[i] )
				{
					colorIndex ++;
					continue;
				}
				
				scoreRow = -1;
				SetMissionInfo("YETI" + colorIndex, GetYetiAttackBlockSpriteName((YETI_ATTACK_BLOCK_TYPE)i), scoreRow);
				++ eachCount;
				++ colorIndex;
				
				if ( count >= MAX_COUNT )
					break;
			}
		}
		
			 // 블루베리 푸딩
		if ( JMFUtils.GM.CurrentLevel.isClearBoosterEffectAbsorberGame )
			{SetMissionInfo("BLUEBERRYPUDDING", "mission_chestunut",  BlueberryPuddingPiece.TotalCount); JMFRelay.OnChangeRemainBlueberryPudding += OnChangeRemainBlueberryPudding;}

		// 케이크
		if ( JMFUtils.GM.CurrentLevel.isClearBigBlokcerGame )
			{SetMissionInfo("CAKE", "mission_cake", CakePanel.TotalCount); JMFRelay.OnChangeRemainCake += OnChangeRemainCake;}
		
		// 컬러블럭
		if ( JMFUtils.GM.CurrentLevel.isClearColorMatchningBlockerGame )
			{SetMissionInfo("COLORBLOCK", "mission_colorblock", JMFUtils.GM.CurrentLevel.colorMatchBlockerTargetCount); JMFRelay.OnChangeRemainColorBlock += OnChangeRemainColorBlock;}
		
		// 스타프루트 나무
		if ( JMFUtils.GM.CurrentLevel.isClearBoosterAffectedBlockerGame )
			{SetMissionInfo("STARFRUITTREE", "mission_starfruit_tree", StarFruitTreePanel.TotalCount); JMFRelay.OnChangeRemainStarFruitTree += OnChangeRemainStarFruitTree;}

		// 라즈배리 마카롱
		if ( JMFUtils.GM.CurrentLevel.isClearBoosterEffectAbsorber2Game )
			{SetMissionInfo("RASPBERRYMACAROON", "mission_raspberry_macaroon", JMFUtils.GM.CurrentLevel.effectAbsorber3TargetNumber); JMFRelay.OnChangeRemainRaspberryMacaroon += OnChangeRemainRaspberryMacaroon;}
		
		// 피자
		if ( JMFUtils.GM.CurrentLevel.isClearBigBurstBlockerGame )
			{SetMissionInfo("PIZZA", "mission_fruits_pizza", FruitsPizzaPanel.TotalCount); JMFRelay.OnChangeRemainPizza += OnChangeRemainPizza;}
		
		// 황금열매
		if ( JMFUtils.GM.CurrentLevel.isClearHiddenGame )
			{SetMissionInfo("GOLD", "mission_goldseed", PayDirtPanel.TotalCount); JMFRelay.OnChangeRemainGold += OnChangeRemainGold;}
		
		// 꿀
		if ( JMFUtils.GM.CurrentLevel.isSpreaderGame )
			{SetMissionInfo("HONEY", "mission_spreader", JMFUtils.GM.HoneyCount, true); JMFRelay.OnChangeRemainHoney += OnChangeRemainHoney;}
		
		// 요정
		if ( JMFUtils.GM.CurrentLevel.isClearPuzzleGame )
			{SetMissionInfo("FAIRY", "mission_fairy", JMFUtils.GM.CurrentLevel.puzzleTargetNumber); JMFRelay.OnChangeRemainFairy += OnChangeRemainFairy;}
		
		// The score slot is checked last, so it appears only when fewer than four other goals were
		// added. Its empty icon name hides the icon, and the count shows scoreToReach[0].
		if ( Mission.IsBasicMode(JMFUtils.GM.CurrentLevel) )
		{
			if ( JMFUtils.GM.CurrentLevel.isTimerGame || JMFUtils.GM.CurrentLevel.isMaxMovesGame )
			{
				SetMissionInfo("SCORE", string.Empty, JMFUtils.GM.CurrentLevel.scoreToReach[0]);
				isScoreLabel = true;
			}
		}
		
		// Reached only when no early return fired; lays out however many slots were filled.
		SettingTargetObject(isScoreLabel);
	}
	
	/// <summary>
	/// Resets one slot for a new goal. Find fails on a slot without Icon, Count or CompleteIcon
	/// children. An empty icon name hides the icon; otherwise the sprite is set and its scale reset
	/// to one.
	/// </summary>
	public void SetTargetInfo(GameObject target, string iconName, int targetCount, bool isHoneyGame)
	{
		Debugger.Assert(target != null, "MultiMission.SetTargetInfo target is null");
		Debugger.Assert(iconName != null, "MultiMission.SetTargetInfo iconName is null");
		
		tk2dSprite		icon		= target.transform.Find("Icon").GetComponent<tk2dSprite>();
		
		if ( iconName != string.Empty )
		{
			icon.SetSprite(iconName);
			icon.gameObject.SetActive(true);
			icon.transform.localScale = Vector3.one;
		}
		else
		{
			icon.gameObject.SetActive(false);
		}
			
		tk2dTextMesh	countText	= target.transform.Find("Count").GetComponent<tk2dTextMesh>();

		// A count of zero or less hides the count text. Goals with a zero or negative target, and
		// the -1 used above, therefore show no number; honey always shows its "filled/fillable".
		if ( targetCount > 0 || isHoneyGame )
		{
			countText.gameObject.SetActive(true);
			
			if ( isHoneyGame )
				countText.text = string.Format("{0}/{1}", targetCount, JMFUtils.GM.FillableHoneyCount);
			else
				countText.text = targetCount.ToString();
			// The count text goes to the same fixed local position in the slot each time it is
			// shown.
			countText.transform.localPosition = new Vector3(0.24f, -0.32f, -1.1f);
		}
		else
			countText.gameObject.SetActive(false);
		
		// Hiding the complete icon re-arms the one-time completion animation that
		// SetTargetAnimation plays for this slot.
		GameObject		completeIcon	= target.transform.Find("CompleteIcon").gameObject;
		
		completeIcon.SetActive(false);
	}
	
	private float GetIconScaleByName(string iconName)
	{
		Debugger.Assert(iconName != null, "MultiMission.GetIconScaleByName iconName is null");
		
		if ( iconName == "mission_bgice" ) return 0.8f;
		if ( iconName == "mission_virus" ) return 0.8f;
		if ( iconName == "mission_cage" ) return 0.8f;
		if ( iconName == "mission_mushrooms" ) return 0.8f;		
		
		if ( iconName == "sinker_1" ) return 0.88f;
		if ( iconName == "sinker_2" ) return 0.88f;
		if ( iconName == "sinker_3" ) return 0.88f;
		if ( iconName == "sinker_4" ) return 0.88f;
		if ( iconName == "mission_mouse" ) return 0.8f;
		if ( iconName == "mission_colorblock" ) return 0.9f;
		if ( iconName == "sinker_5" ) return 0.88f;
		if ( iconName == "sinker_6" ) return 0.88f;
		
		return 1.0f;
	}
	
	/// <summary>
	/// Maps an item name to its slot and returns the world position of that slot's Icon child. For
	/// "NORMAL" and "BOOSTER_BLOCK" the index names the color or booster; sinkers are matched by
	/// their PIECES names. An unmatched name, or a goal with no slot, leaves target null, and the
	/// Find call below then throws a NullReferenceException.
	/// </summary>
	public Vector3 GetTargetPosition(string itemName, int index = -1)
	{
		Debugger.Assert(itemName != null, "MultiMission.GetTargetPosition itemName is null");
		
		Vector3		position	= Vector3.zero;
		GameObject	target		= null;
		
		// Example: index 2 gives "NORMAL_" plus the COLOR_TYPE name for 2, the same string
		// UpdateMission built for numToGet[2].
		if 		( itemName == PIECES.NORMAL.ToString() ) 	target = GetTargetObject("NORMAL_" + (COLOR_TYPE)index);
		else if ( itemName == PIECES.SINKER_1.ToString() ) 	target = GetTargetObject(PIECES.SINKER_1.ToString());
		else if ( itemName == PIECES.SINKER_2.ToString() ) 	target = GetTargetObject(PIECES.SINKER_2.ToString());
		else if ( itemName == PIECES.SINKER_3.ToString() ) 	target = GetTargetObject(PIECES.SINKER_3.ToString());
		else if ( itemName == PIECES.SINKER_4.ToString() )  target = GetTargetObject(PIECES.SINKER_4.ToString());
		else if ( itemName == PIECES.SINKER_5.ToString() )  target = GetTargetObject(PIECES.SINKER_5.ToString());
		else if ( itemName == PIECES.SINKER_6.ToString() )  target = GetTargetObject(PIECES.SINKER_6.ToString());
		else if ( itemName == "Penguin" ) 	target = GetTargetObject("PENGUIN");
		else if ( itemName == "Shaded" ) 	target = GetTargetObject("ICE");
		else if ( itemName == "BOOSTER_BLOCK" ) 	    target = GetTargetObject("BOOSTER_BLOCK_" +index);
		else if ( itemName == "SpiralSnow" ) target = GetTargetObject("SPIRALSNOW"); 
		else if ( itemName == "Snowman" ) target	= GetTargetObject("SNOWMAN");
		else if ( itemName == "Cage" ) target	= GetTargetObject("CAGE"); 
		else if ( itemName == "Snow" ) target	= GetTargetObject("SNOW"); 
		else if ( itemName == "BlueberryPudding" ) target	= GetTargetObject("BLUEBERRYPUDDING"); 
		else if ( itemName == "Cake" ) target	= GetTargetObject("CAKE"); 
		else if ( itemName == "ColorBlock" ) target	= GetTargetObject("COLORBLOCK");
		else if ( itemName == "StarFruitTree" ) target	= GetTargetObject("STARFRUITTREE");
		else if ( itemName == "RaspberryMacaroon" ) target	= GetTargetObject("RASPBERRYMACAROON");
		else if ( itemName == "Pizza" ) target	= GetTargetObject("PIZZA"); 
		else if ( itemName == "Gold" ) target	= GetTargetObject("GOLD");
		else if ( itemName == "Honey" ) target	= GetTargetObject("HONEY"); 
		else if ( itemName == "Fairy" ) target	= GetTargetObject("FAIRY"); 
		else {}
		
		tk2dSprite	icon = target.transform.Find("Icon").GetComponent<tk2dSprite>();
		position = icon.transform.position;
		
		return position;
	}
	
	/// <summary>
	/// Does the same lookup as GetTargetPosition, except that the booster name here is
	/// "SpecialJewel". It returns the slot's Icon GameObject and throws the same way when no slot
	/// matches.
	/// </summary>
	public GameObject GetTargetScale(string itemName, int index = -1)
	{
		Debugger.Assert(itemName != null, "MultiMission.GetTargetPosition itemName is null");
		
		GameObject	target		= null;
		
		if 		( itemName == "Penguin" ) 	target = GetTargetObject("PENGUIN");
		else if ( itemName == PIECES.SINKER_1.ToString() ) 	target = GetTargetObject(PIECES.SINKER_1.ToString());
		else if ( itemName == PIECES.SINKER_2.ToString() ) 	target = GetTargetObject(PIECES.SINKER_2.ToString());
		else if ( itemName == PIECES.SINKER_3.ToString() ) 	target = GetTargetObject(PIECES.SINKER_3.ToString());
		else if ( itemName == PIECES.SINKER_4.ToString() )  target = GetTargetObject(PIECES.SINKER_4.ToString());
		else if ( itemName == "Shaded" ) 	target = GetTargetObject("ICE");
		else if ( itemName == PIECES.NORMAL.ToString() ) 	target = GetTargetObject("NORMAL_" + (COLOR_TYPE)index);
		else if ( itemName == "SpecialJewel" ) 	    target = GetTargetObject("BOOSTER_BLOCK_" +index);
		else if ( itemName == "SpiralSnow" ) target = GetTargetObject("SPIRALSNOW");
		else if ( itemName == "Snowman" ) target	= GetTargetObject("SNOWMAN");
		else if ( itemName == "Cage" ) target	= GetTargetObject("CAGE"); 
		else if ( itemName == "Snow" ) target	= GetTargetObject("SNOW"); 
		else if ( itemName == "BlueberryPudding" ) target	= GetTargetObject("BLUEBERRYPUDDING"); 
		else if ( itemName == "Cake" ) target	= GetTargetObject("CAKE"); 
		else if ( itemName == "ColorBlock" ) target	= GetTargetObject("COLORBLOCK");
		else if ( itemName == "StarFruitTree" ) target	= GetTargetObject("STARFRUITTREE");
		else if ( itemName == "RaspberryMacaroon" ) target	= GetTargetObject("RASPBERRYMACAROON");
		else if ( itemName == PIECES.SINKER_5.ToString() )  target = GetTargetObject(PIECES.SINKER_5.ToString());
		else if ( itemName == PIECES.SINKER_6.ToString() )  target = GetTargetObject(PIECES.SINKER_6.ToString());
		else if ( itemName == "Pizza" ) target	= GetTargetObject("PIZZA"); 
		else if ( itemName == "Gold" ) target	= GetTargetObject("GOLD");
		else if ( itemName == "Honey" ) target	= GetTargetObject("HONEY"); 
		else if ( itemName == "Fairy" ) target	= GetTargetObject("FAIRY"); 		
		else {}
		
		tk2dSprite	icon = target.transform.Find("Icon").GetComponent<tk2dSprite>();
		
		return icon.gameObject;
	}
	
	/// <summary>
	/// True only when the named goal got one of the slots in the last UpdateMission; a goal dropped
	/// past four slots gives false.
	/// </summary>
	public bool IsContainTarget(string itemName, int index = -1)
	{
		Debugger.Assert(itemName != null, "MultiMission.IsContainTarget itemName is null");
		
		string modeName = ChangeTargetName(itemName, index);
		return targetMode.Contains(modeName);
	}
	
	/// <summary>
	/// Turns item names into the mode names stored in targetMode. Here sinkers go by item names
	/// such as "IcePop" or "ToyCar", not by PIECES names. Any unlisted name is returned unchanged,
	/// so a mode name itself, such as "SCORE" or "SINKER_1", also matches.
	/// </summary>
	private string ChangeTargetName(string itemName, int index)
	{
		Debugger.Assert(itemName != null, "MultiMission.ChangeTargetName itemName is null");
		
		if 		( itemName == "Penguin" ) 	itemName = "PENGUIN";
		else if ( itemName == "IcePop" ) 	itemName = PIECES.SINKER_1.ToString();
		else if ( itemName == "IcecreamCone" )  itemName = PIECES.SINKER_2.ToString();
		else if ( itemName == "TeddyBear" ) 	itemName = PIECES.SINKER_3.ToString();
		else if ( itemName == "Tube" )  itemName = PIECES.SINKER_4.ToString();
		else if ( itemName == "Shaded" ) 	itemName = "ICE";
		else if ( itemName == PIECES.NORMAL.ToString() ) 	itemName = "NORMAL_" + (COLOR_TYPE) index;
		else if ( itemName == "BOOSTER_BLOCK" ) 	    itemName = "BOOSTER_BLOCK_" +index;
		else if ( itemName == "SpiralSnow" ) itemName = "SPIRALSNOW";
		else if ( itemName == "Snowman" ) itemName = "SNOWMAN";
		else if ( itemName == "Cage" ) itemName = "CAGE";
		else if ( itemName == "Snow" ) itemName = "SNOW";
		else if ( itemName == "BlueberryPudding" ) itemName = "BLUEBERRYPUDDING";
		else if ( itemName == "Cake" ) itemName = "CAKE";
		else if ( itemName == "ColorBlock" ) itemName = "COLORBLOCK";
		else if ( itemName == "StarFruitTree" ) itemName = "STARFRUITTREE";
		else if ( itemName == "RaspberryMacaroon" ) itemName = "RASPBERRYMACAROON";
		else if ( itemName == "Sandbox" )  itemName = PIECES.SINKER_5.ToString();
		else if ( itemName == "ToyCar" )  itemName = PIECES.SINKER_6.ToString();
		else if ( itemName == "Pizza" ) itemName = "PIZZA";
		else if ( itemName == "Gold" ) itemName = "GOLD";
		else if ( itemName == "Honey" ) itemName = "HONEY";
		else if ( itemName == "Fairy" ) itemName = "FAIRY";
		
		return itemName;
	}
	
	/// <summary>
	/// Removes each handler that UpdateMission may have added; each null check skips an event that
	/// has no subscribers. UpdateMission calls this first, so handlers from an earlier call are not
	/// doubled.
	/// </summary>
	public void DeleteEvent()
	{
		if ( JMFRelay.OnChangeRemainShadeForDisplay != null )
			JMFRelay.OnChangeRemainShadeForDisplay -= OnChangeRemainShade;
		
		if ( JMFRelay.OnChangeRemainSnowman != null )
			JMFRelay.OnChangeRemainSnowman -= OnChangeRemainSnowman;
		
		if ( JMFRelay.OnChangeRemainSpiralSnow != null )
			JMFRelay.OnChangeRemainSpiralSnow -= OnChangeRemainSpiralSnow;
			
		if ( JMFRelay.OnChangeRemainCage != null )
			JMFRelay.OnChangeRemainCage -= OnChangeRemainCage;
			
		if ( JMFRelay.OnChangeRemainSnow != null )
			JMFRelay.OnChangeRemainSnow -= OnChangeRemainSnow;
		
		if ( JMFRelay.OnCollectJewel != null )
			JMFRelay.OnCollectJewel -= OnCollectJewel;
		
		if ( JMFRelay.OnCollectTreasureForDisplay != null )
			JMFRelay.OnCollectTreasureForDisplay -= OnCollectTreasureForDisplay;
		
		if ( JMFRelay.OnCollectSpecialJewel != null )
			JMFRelay.OnCollectSpecialJewel -= OnCollectSpecialJewel;
		
		if ( JMFRelay.OnChangeRemainPenguinForDisplay != null )
			JMFRelay.OnChangeRemainPenguinForDisplay -= OnChangeRemainPenguinForDisplay;
		
		if ( JMFRelay.OnChangeRemainBlueberryPudding != null )
			JMFRelay.OnChangeRemainBlueberryPudding -= OnChangeRemainBlueberryPudding;
		
		if ( JMFRelay.OnChangeRemainCake != null ) 
			JMFRelay.OnChangeRemainCake -= OnChangeRemainCake;

		if ( JMFRelay.OnChangeRemainColorBlock != null )
			JMFRelay.OnChangeRemainColorBlock -= OnChangeRemainColorBlock;
		
		if ( JMFRelay.OnChangeRemainStarFruitTree != null ) 
			JMFRelay.OnChangeRemainStarFruitTree -= OnChangeRemainStarFruitTree;

		if ( JMFRelay.OnChangeRemainRaspberryMacaroon != null ) 
			JMFRelay.OnChangeRemainRaspberryMacaroon -= OnChangeRemainRaspberryMacaroon;
		
		if ( JMFRelay.OnChangeRemainPizza != null ) 
			JMFRelay.OnChangeRemainPizza -= OnChangeRemainPizza;
		
		if ( JMFRelay.OnChangeRemainGold != null )
			JMFRelay.OnChangeRemainGold -= OnChangeRemainGold;
		
		if ( JMFRelay.OnChangeRemainHoney != null )
			JMFRelay.OnChangeRemainHoney -= OnChangeRemainHoney;
		
		if ( JMFRelay.OnChangeRemainFairy != null )
			JMFRelay.OnChangeRemainFairy -= OnChangeRemainFairy;
	}
	
	/// <summary>
	/// Ignores any argument and reads GM.ShadedCount directly; a count of zero or less marks the
	/// ICE goal done.
	/// </summary>
	private void OnChangeRemainShade()
	{
		int shadedCount = JMFUtils.GM.ShadedCount;
		bool isCompleted = shadedCount <= 0 ? true : false;
		SetComletedTarget("ICE", shadedCount.ToString(), isCompleted);
	}
	
	/// <summary>
	/// The remaining count arrives as the argument; zero or less marks the goal done. The CAGE,
	/// SNOW, PENGUIN, CAKE and PIZZA handlers follow the same rule.
	/// </summary>
	private void OnChangeRemainSnowman(int snowmanCount)
	{
		bool isCompleted = snowmanCount <= 0 ? true : false;
		SetComletedTarget("SNOWMAN", snowmanCount.ToString(), isCompleted);
	}
	
	/// <summary>
	/// Ignores its argument and shows target minus collected. Example: target 10 with 7 collected
	/// shows "3" and is not done; with 10 collected it is done.
	/// </summary>
	private void OnChangeRemainSpiralSnow(int spiralSnowCount)
	{
		bool isCompleted = JMFUtils.GM.SpiralSnowCollectCount >= JMFUtils.GM.CurrentLevel.effectAbsorberTargetCount ? true : false;
		string countText = (JMFUtils.GM.CurrentLevel.effectAbsorberTargetCount - JMFUtils.GM.SpiralSnowCollectCount).ToString();
		SetComletedTarget("SPIRALSNOW", countText, isCompleted);
	}
	
	private void OnChangeRemainCage(int cageCount)
	{
		bool isCompleted = cageCount <= 0 ? true : false;
		SetComletedTarget("CAGE", cageCount.ToString(), isCompleted);
	}
	
	private void OnChangeRemainSnow(int snowCount)
	{
		bool isCompleted = snowCount <= 0 ? true : false;
		SetComletedTarget("SNOW", snowCount.ToString(), isCompleted);
	}
	
	/// <summary>
	/// Uses the same target-minus-collected rule as the spiral snow handler, with
	/// effectAbsorber3TargetNumber as the target.
	/// </summary>
	private void OnChangeRemainRaspberryMacaroon(int macaroonCount)
	{
		bool		isCompleted = JMFUtils.GM.RaspberryMacaroonCollectCount >= JMFUtils.GM.CurrentLevel.effectAbsorber3TargetNumber ? true : false;
		string		countText	= (JMFUtils.GM.CurrentLevel.effectAbsorber3TargetNumber - JMFUtils.GM.RaspberryMacaroonCollectCount).ToString();
		SetComletedTarget("RASPBERRYMACAROON", countText, isCompleted);
	}
	
	/// <summary>
	/// Clamps the count at zero, so a count of -2 shows "0" and marks that color done. The index is
	/// cast to COLOR_TYPE to rebuild the mode name.
	/// </summary>
	private void OnCollectJewel(int index, int remainCount)
	{
		remainCount = Mathf.Max(0, remainCount);
		bool 	isCompleted = remainCount <= 0 ? true : false;
		SetComletedTarget("NORMAL_" + (COLOR_TYPE) index, remainCount.ToString(), isCompleted);
	}
	
	/// <summary>
	/// Turns the sinker type into the "_n" suffix. A type not listed leaves the suffix empty, and
	/// the name "SINKER" then matches no slot, so nothing happens.
	/// </summary>
	private void OnCollectTreasureForDisplay(SINKER_TYPE type, int remainCount)
	{
		string countName = string.Empty;
		
		switch( type )
		{
			case SINKER_TYPE.SINKER_1: countName = "_1"; break;
			case SINKER_TYPE.SINKER_2: countName = "_2"; break;
			case SINKER_TYPE.SINKER_3: countName = "_3"; break;
			case SINKER_TYPE.SINKER_4: countName = "_4"; break;
			case SINKER_TYPE.SINKER_5: countName = "_5"; break;
			case SINKER_TYPE.SINKER_6: countName = "_6"; break;
		}		
		
		bool 	isCompleted = remainCount <= 0 ? true : false;
		
		SetComletedTarget("SINKER" + countName, remainCount.ToString(), isCompleted);
	}
	
	/// <summary>
	/// Rebuilds "BOOSTER_BLOCK_" plus the enum's integer value and clamps the count at zero, like
	/// OnCollectJewel.
	/// </summary>
	private void OnCollectSpecialJewel(SJ_COMBINE_TYPE type, int remainCount)
	{
		int colorIndex = (int) type;
		
		remainCount = Mathf.Max(0, remainCount);
		bool 	isCompleted = remainCount <= 0 ? true : false;
		SetComletedTarget("BOOSTER_BLOCK_" + colorIndex, remainCount.ToString(), isCompleted);
	}
	
	private void OnChangeRemainPenguinForDisplay(int remainCount)
	{
		bool 	isCompleted = remainCount <= 0 ? true : false;
		SetComletedTarget("PENGUIN", remainCount.ToString(), isCompleted);
	}
	
	private void OnChangeYetiHealth(int health)
	{
		GameObject 	target = GetTargetObject("YETI");
		Debugger.Assert(target != null);
		
		if ( target == null )
			return;
		
		AnimateGain(target);
	}
	
	private void OnCollectJewelWithAnimation(int index, int remainCount)
	{
		remainCount = Mathf.Max(0, remainCount);
		bool 	isCompleted = remainCount <= 0 ? true : false;
		SetComletedTarget("NORMAL_" + (COLOR_TYPE)index, remainCount.ToString(), isCompleted);
	}
	
	/// <summary>
	/// Ignores its argument and shows BlueberryPuddingPiece.TotalCount; the goal is done when that
	/// total reaches zero or less.
	/// </summary>
	private void OnChangeRemainBlueberryPudding(int blueberryPuddingCount)
	{
		string countText	= BlueberryPuddingPiece.TotalCount.ToString();
		bool	isCompleted = BlueberryPuddingPiece.TotalCount <= 0 ? true : false;
		SetComletedTarget("BLUEBERRYPUDDING", countText, isCompleted);
	}
	
	private void OnChangeRemainCake(int cakeCount)
	{
		bool 	isCompleted = cakeCount <= 0 ? true : false;
		SetComletedTarget("CAKE", cakeCount.ToString(), isCompleted);
	}
	
	/// <summary>
	/// Shows the target minus ColorBlockCollectCount; the goal is done once the collected count
	/// reaches the target.
	/// </summary>
	private void OnChangeRemainColorBlock(int blockCount)
	{
		string	countText 	= (JMFUtils.GM.CurrentLevel.colorMatchBlockerTargetCount - JMFUtils.GM.ColorBlockCollectCount).ToString();
		bool 	isCompleted = JMFUtils.GM.ColorBlockCollectCount >= JMFUtils.GM.CurrentLevel.colorMatchBlockerTargetCount ? true : false;
		
		SetComletedTarget("COLORBLOCK", countText, isCompleted);
	}
	
	/// <summary>
	/// Shows boosterAffectedBlockerTargetNumber minus StarFruitTreeCollectCount; the goal is done
	/// once the collected count reaches that number.
	/// </summary>
	private void OnChangeRemainStarFruitTree(int treeCount)
	{
		string	countText 	= (JMFUtils.GM.CurrentLevel.boosterAffectedBlockerTargetNumber - JMFUtils.GM.StarFruitTreeCollectCount).ToString();
		bool 	isCompleted = JMFUtils.GM.StarFruitTreeCollectCount >= JMFUtils.GM.CurrentLevel.boosterAffectedBlockerTargetNumber ? true : false;
		
		SetComletedTarget("STARFRUITTREE", countText, isCompleted);
	}
	
	private void OnChangeRemainPizza(int pizzaCount)
	{
		bool 	isCompleted = pizzaCount <= 0 ? true : false;
		SetComletedTarget("PIZZA", pizzaCount.ToString(), isCompleted);
	}
	
	/// <summary>
	/// Shows the level's GoldCount minus GoldCollectCount; the goal is done once the collected
	/// count reaches GoldCount.
	/// </summary>
	private void OnChangeRemainGold(int goldCount)
	{
		string	countText 	= (JMFUtils.GM.CurrentLevel.GoldCount - JMFUtils.GM.GoldCollectCount).ToString();
		bool 	isCompleted = JMFUtils.GM.GoldCollectCount >= JMFUtils.GM.CurrentLevel.GoldCount ? true : false;
		
		SetComletedTarget("GOLD", countText, isCompleted);
	}
	
	/// <summary>
	/// Shows the filled honey count. The goal is done only when it equals FillableHoneyCount
	/// exactly, not when it goes past it.
	/// </summary>
	private void OnChangeRemainHoney()
	{
		string	countText 	= JMFUtils.GM.HoneyCount.ToString();
		bool	isCompleted = JMFUtils.GM.FillableHoneyCount == JMFUtils.GM.HoneyCount ? true : false;
		
		SetComletedTarget("HONEY", countText, isCompleted);
	}
	
	/// <summary>
	/// Shows puzzleTargetNumber minus FairyRescueCount; the goal is done once the rescue count
	/// reaches the target.
	/// </summary>
	private void OnChangeRemainFairy()
	{
		string	countText 	= (JMFUtils.GM.CurrentLevel.puzzleTargetNumber - JMFUtils.GM.FairyRescueCount).ToString();
		bool	isCompleted = JMFUtils.GM.FairyRescueCount >= JMFUtils.GM.CurrentLevel.puzzleTargetNumber ? true : false;
		
		SetComletedTarget("FAIRY", countText, isCompleted);
	}
	
	/// <summary>
	/// All the handlers end here. It looks up the slot by mode name and returns quietly when the
	/// goal has no slot this level. Only the HONEY slot keeps the filled/fillable text format.
	/// </summary>
	private void SetComletedTarget(string objectName, string targetText, bool isCompleted)
	{
		Debugger.Assert(objectName != null, "MultiMission.SetComletedTarget objectName is null");
		Debugger.Assert(targetText != null, "MultiMission.SetComletedTarget targetText is null");
		
		GameObject target = GetTargetObject(objectName);
		
		if ( target == null )
			return;
		
		bool	isHoneyGame = objectName == "HONEY" ? true : false;
		
		SetTargetAnimation(target, targetText, isCompleted, isHoneyGame);
	}
	
	/// <summary>
	/// Rewrites the count and pulses it only when the shown number changes. It then plays the
	/// completion once, because the completion step runs only while the complete icon is still
	/// hidden.
	/// </summary>
	private void SetTargetAnimation(GameObject target, string countText, bool isCompleted, bool isHoneyGame)
	{
		Debugger.Assert(target != null, "MultiMission.SetTargetAnimation target is null");
		Debugger.Assert(countText != null, "MultiMission.SetTargetAnimation countText is null");
		
		tk2dTextMesh	targetCount		= target.transform.Find("Count").GetComponent<tk2dTextMesh>();
		GameObject		completeIcon	= target.transform.Find("CompleteIcon").gameObject;
		
		if ( countText != targetCount.text )
		{
			if ( isHoneyGame )
			{
				// Honey text looks like "3/10", which never equals a bare count, so only the part
				// before the slash is compared. Example: "4" turns "3/10" into "4/10" with a
				// pulse, while "3" leaves the text unchanged.
				string[] countTexts = targetCount.text.Split('/');
				
				if ( countText != countTexts[0] )
				{
					targetCount.text = string.Format("{0}/{1}", countText, JMFUtils.GM.FillableHoneyCount);
					AnimateGain(targetCount.gameObject);
				}
			}
			else
			{
				// For other goals any change of text replaces the number and pulses it.
				targetCount.text = countText;
				AnimateGain(targetCount.gameObject);
			}
		}
		
		// 다 채웠다. 미션완료! 하고 띄우고 '성공' 사운드 난다.
		if ( isCompleted && !completeIcon.gameObject.activeSelf )
			SetCompleteAnimation(completeIcon, targetCount);
	}
	
	/// <summary>
	/// Swaps the count text for the complete icon and pulses the icon with the completion sound.
	/// SetTargetInfo later undoes this for the slot's next goal.
	/// </summary>
	private void SetCompleteAnimation(GameObject completeIcon, tk2dTextMesh textMesh)
	{
		Debugger.Assert(completeIcon != null, "MultiMission.SetCompleteAnimation completeIcon is null");
		Debugger.Assert(textMesh != null, "MultiMission.SetCompleteAnimation textMesh is null");
		
		completeIcon.gameObject.SetActive(true);
		textMesh.gameObject.SetActive(false);
		
		AnimateGain(completeIcon.gameObject, true);
	}
	
	/// <summary>
	/// A type with no case here returns an empty name, and SetTargetInfo then hides that slot's
	/// icon.
	/// </summary>
	private string GetYetiAttackBlockSpriteName(YETI_ATTACK_BLOCK_TYPE type)
	{
		string	spriteName = string.Empty;
		
		switch( type )
		{
			case YETI_ATTACK_BLOCK_TYPE.RED: 			spriteName = "block_red"; 			break;
			case YETI_ATTACK_BLOCK_TYPE.YELLOW: 		spriteName = "block_yellow"; 		break;
			case YETI_ATTACK_BLOCK_TYPE.GREEN: 			spriteName = "block_green"; 		break;
			case YETI_ATTACK_BLOCK_TYPE.BLUE: 			spriteName = "block_blue"; 			break;
			case YETI_ATTACK_BLOCK_TYPE.PURPLE: 		spriteName = "block_purple"; 		break;
			case YETI_ATTACK_BLOCK_TYPE.ORANGE: 		spriteName = "block_orange"; 		break;
			case YETI_ATTACK_BLOCK_TYPE.SKYBLUE: 	 	spriteName = "block_skyblue"; 		break;
			case YETI_ATTACK_BLOCK_TYPE.SPIRALSNOW: 	spriteName = "mission_chestunut";		break;
			case YETI_ATTACK_BLOCK_TYPE.CAGE: 			spriteName = "mission_cage";			break;
			case YETI_ATTACK_BLOCK_TYPE.SNOW: 			spriteName = "mission_mushrooms";		break;
			case YETI_ATTACK_BLOCK_TYPE.SNOWMAN: 		spriteName = "mission_virus";		break;
			case YETI_ATTACK_BLOCK_TYPE.BLUEBERRYPUDDING: 	spriteName = "mission_chestunut";	break;
			case YETI_ATTACK_BLOCK_TYPE.COLORBLOCK: 	spriteName = "mission_colorblock";		break;
			case YETI_ATTACK_BLOCK_TYPE.RASPBERRYMACAROON: 	spriteName = "mission_raspberry_macaroon";	break;
		}
		
		return spriteName;
	}
	
	/// <summary>
	/// Returns null when the mode is not in targetMode or its index has no slot in multiTargets.
	/// </summary>
	private GameObject GetTargetObject(string mode)
	{
		Debugger.Assert(mode != null, "MultiMission.GetTargetObject mode is null");
		
		int	index = GetTargetIndexByMode(mode);
		
		if ( index == -1 || index > multiTargets.Length - 1 )
			return null;
		
		return multiTargets[index];
	}
	
	/// <summary>
	/// Searches in slot order and returns the first match, or -1 when the mode is absent.
	/// </summary>
	private int GetTargetIndexByMode(string mode)
	{
		Debugger.Assert(mode != null, "MultiMission.GetTargetIndexByMode mode is null");
		
		for ( int i = 0; i < targetMode.Count; ++ i )
		{
			if ( targetMode[i] == mode )
				return i;
		}
		
		return -1;
	}
	
	/// <summary>
	/// Hides every slot, then shows and places the first targetMode.Count slots so the row stays
	/// centered for that count. Any slot past the count stays hidden.
	/// </summary>
	private void SettingTargetObject(bool isScoreLabel)
	{
		// 타겟 오브젝트 비활성화(대기시킨다)
		for ( int i = 0; i < multiTargets.Length; ++ i )
			multiTargets[i].SetActive(false);
		
		// 타겟 오브젝트 활성화 및 위치 조정
		int	targetCount = targetMode.Count;
		
		switch( targetCount )
		{
			case 1:
				multiTargets[0].transform.localPosition = new Vector3(0.00f, 0.0f, 0.00f);
				multiTargets[0].SetActive(true);
				break;
			case 2:
				multiTargets[0].transform.localPosition = new Vector3(-0.85f, 0.0f, 0.00f);
				multiTargets[0].SetActive(true);
				multiTargets[1].transform.localPosition = new Vector3(0.85f, 0.0f, 0.00f);
				multiTargets[1].SetActive(true);
				break;
			case 3:
				multiTargets[0].transform.localPosition = new Vector3(-1.50f, 0.0f, 0.00f);
				multiTargets[0].SetActive(true);
				multiTargets[1].transform.localPosition = new Vector3(0.0f, 0.0f, 0.00f);
				multiTargets[1].SetActive(true);
				multiTargets[2].transform.localPosition = new Vector3(1.50f, 0.0f, 0.00f);
				multiTargets[2].SetActive(true);
				break;
			case 4:
				multiTargets[0].transform.localPosition = new Vector3(-2.346f, 0.0f, 0.00f);
				multiTargets[0].SetActive(true);
				multiTargets[1].transform.localPosition = new Vector3(-0.833f, 0.0f, 0.00f);
				multiTargets[1].SetActive(true);
				multiTargets[2].transform.localPosition = new Vector3(0.790f, 0.0f, 0.00f);
				multiTargets[2].SetActive(true);
				multiTargets[3].transform.localPosition = new Vector3(2.302f, 0.0f, 0.00f);
				multiTargets[3].SetActive(true);
				break;
			// Since SetMissionInfo caps the count at four, only zero goals reaches here; the
			// assert then fires and every slot stays hidden.
			default:
				Debugger.Assert(targetCount > 0 && targetCount <= MAX_COUNT);
				break;
		}
	}
	
	/// <summary>
	/// Plays the goal or completion sound, then pulses the object's scale; the tween's id is the
	/// object's instance id.
	/// </summary>
	private Holoville.HOTween.Tweener AnimateGain(GameObject go, bool isCompleted = false)
	{			
		Debugger.Assert(go != null, "MultiMission.AnimateGain go is null");

		if ( isCompleted )
		{
			BMSoundHelper.Play("goal_complete");
		}
		else
		{
			BMSoundHelper.Play("goal_get");
		}		
		
		
		// Finishing any running tween with this id first snaps it to its end, so quick repeated
		// updates restart the pulse instead of stacking tweens.
		Holoville.HOTween.HOTween.Complete(go.GetInstanceID());
		
		// Two Yoyo loops of 0.2 seconds each scale the object to an absolute 1.5 and back, about
		// 0.4 seconds in all. The scale is fixed, not relative to the current one.
		var parms = new Holoville.HOTween.TweenParms()
							.Prop("localScale", Vector3.one * 1.5f)
							.IntId(go.GetInstanceID())
							.Loops(2, Holoville.HOTween.LoopType.Yoyo)
							.Ease(Holoville.HOTween.EaseType.EaseInOutQuad);
		return Holoville.HOTween.HOTween.To(go.transform, 0.2f, parms);
	}
	
	/// <summary>
	/// Fills the next free slot with one goal. Every goal UpdateMission shows passes through here,
	/// so this is where the four-slot limit is kept.
	/// </summary>
	private void SetMissionInfo(string mode, string iconName, int targetCount, bool isHoneyGame = false)
	{
		Debugger.Assert(mode != null, "MultiMission.SetMissionInfo mode is null");
		Debugger.Assert(iconName != null, "MultiMission.SetMissionInfo iconName is null");
		
		// Once four slots are filled, later goals are dropped without notice, though the caller
		// may still subscribe their handlers.
		if ( count >= MAX_COUNT )
			return;
		
		targetMode.Add(mode);
		// The slot index equals the new entry's index in targetMode, which is what
		// GetTargetIndexByMode depends on.
		SetTargetInfo(multiTargets[count], iconName, targetCount, isHoneyGame);
		
		++ count;
	}

}
