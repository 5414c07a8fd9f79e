/*
 * Saves IsOpened as one value, 1 or 0; any nonzero value loads as opened.
 */
namespace Data
{
	public class ThemeRecord : Record
	{
		public bool IsOpened;

		public ThemeRecord(string key) : base(key) {}

		protected override int[] Values
		{
			get { return new int[] { IsOpened ? 1 : 0 }; }
			set { IsOpened = value[0] != 0; }
		}
	}
}
