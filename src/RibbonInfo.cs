// What PlaySceneHandler hands the RibbonPopup.
public class RibbonInfo
{
	public RIBBON_TYPE type;
	public Data.Level level;
}
