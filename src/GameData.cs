/*
 * Wraps the player's overall record, which is saved under the key GameData, and saves it when
 * asked.
 */
namespace Data
{
	public class GameData
	{
		public GameDataRecord record = new GameDataRecord("GameData");

		public void SaveContext()
		{
			record.SaveContext();
		}
	}
}
