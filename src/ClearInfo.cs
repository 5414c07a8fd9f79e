// What PlaySceneHandler hands the ClearPopup.
public class ClearInfo
{
	public Data.Level level;
	public int prevGrade;
	public int currGrade;
	public int score;
}
