/// <summary>
/// Offers a special item at the end of a turn when the level wants one. Levels without the offer,
/// or with too few collected target blocks, go on to the end phase. Otherwise the pump sets the
/// static processing flag, sends the offer, and returns itself while that flag stays set. ResetPump
/// leaves the flag untouched.
/// </summary>
public class SpecialOfferPump: GamePump
{
	public static bool processing = false;

	#region Implementation of GamePump
	public override PUMP_STATE State
	{
		get { return PUMP_STATE.SPECIAL_OFFER; }
	}

	public override void ResetPump()
	{
	}

	public override GamePump Next()
	{

		if (!GM.CurrentLevel.isSpecialItemOfferGame)
		{
			return this.GetNextPhaseOfEnd ();
		}

		//	스페셜 아이템 제안게임이었다...
		//	모스트 블록 수집.... 프로 메시 띄우기
		if (SpecialOfferPump.processing) return this;


		if (GM.CurrentLevel.howManyTargetBlockForSpecialOffer 
		    > SpecialOfferManager.SO.currentCollectingBlockNumberForSpecialOffer)
		{
			return this.GetNextPhaseOfEnd ();
		}

		SpecialOfferPump.processing = true;
		SpecialOfferManager.SO.SendSpecialOffer ();

		return this;

	}
	#endregion Implementation of GamePump
}
