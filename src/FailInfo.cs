// What PlaySceneHandler hands the FailPopup.
public class FailInfo
{
	public Data.Level level;
	public int score;
}
