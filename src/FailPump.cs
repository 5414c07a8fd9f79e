/// <summary>
/// The first call sets the final state and runs the fail routine. Later calls return this pump
/// until the game is over, then pass to idle.
/// </summary>
public class FailPump : GamePump
{
	#region Implementation of GamePump
	public override PUMP_STATE State
	{
		get { return PUMP_STATE.FAIL; }
	}
	
	public override GamePump Next()
	{
		if (GM.State == JMF_GAMESTATE.FINAL)
		{
			return this;
		}
		
		if (GM.State == JMF_GAMESTATE.OVER)
		{
			return GM.idlePump;
		}
		
		GM.State = JMF_GAMESTATE.FINAL;
		GM.ExecuteFail();
		
		return this;
	}
	#endregion Implementation of GamePump
}
