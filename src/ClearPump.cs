/// <summary>
/// Picks the pump after a clear. A bonus round goes to drop and a finished game goes to idle.
/// Otherwise it sets the final state, starts bonus time and goes to drop.
/// </summary>
public class ClearPump : GamePump
{
	#region Implementation of GamePump
	public override PUMP_STATE State
	{
		get { return PUMP_STATE.CLEAR; }
	}
	
	public override GamePump Next()
	{
		//	보너스 게임을 진행중
		if (GM.State == JMF_GAMESTATE.BONUS)
		{
			//	보너스 게임을 끝낸것이다..
			return GM.dropPump;
		}
		
		//	게임이 완전히 끝남
		if (GM.State == JMF_GAMESTATE.OVER)
		{
			return GM.idlePump;
		}
		else
		{
			GM.State = JMF_GAMESTATE.FINAL;
			
			GM.ExecuteBonusTime();
			return GM.dropPump;
		}
		
	}
	#endregion Implementation of GamePump
}
