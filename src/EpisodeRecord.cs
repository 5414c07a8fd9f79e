/*
 * Saves an episode's opened and reward flags as 1 or 0, in that order; any nonzero reads back
 * true.
 */
namespace Data
{
	public class EpisodeRecord : Record
	{
		public bool IsOpened;
		public bool GainedReward;

		public EpisodeRecord(string key) : base(key) {}

		protected override int[] Values
		{
			get { return new int[] { IsOpened ? 1 : 0, GainedReward ? 1 : 0 }; }
			set
			{
				IsOpened = value[0] != 0;
				GainedReward = value[1] != 0;
			}
		}
	}
}
