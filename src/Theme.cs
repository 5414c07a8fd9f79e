/*
 * Holds a theme's episodes as loaded; Root.Initialize must run before levels, counts or
 * SaveContext are used.
 */
namespace Data
{
	public class Theme
	{
		public string id;
		public string name;
		public Episode[] episodes;

		// Set by Root.Initialize.
		public int Index;
		/// <summary>
		/// The number of levels before this theme; its first level's GlobalIndex is baseIndex + 1.
		/// </summary>
		public int baseIndex;
		public Level[] levels;
		public Theme Next;
		public ThemeRecord record;

		public int LevelCount { get { return levels.Length; } }

		public int ClearedLevelCount
		{
			get
			{
				int count = 0;
				foreach (Level level in levels)
				{
					if (level.record.Cleared)
						count++;
				}
				return count;
			}
		}

		public void SaveContext()
		{
			record.SaveContext();
		}
	}
}
