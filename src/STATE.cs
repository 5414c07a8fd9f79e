namespace PriveLio.Quest
{
	/// <summary>A quest's progress; it only moves forward, one step at a time.</summary>
	public enum STATE
	{
		TRACKING,
		ACHIEVED,
		REWARDED
	}
}
