using System.Collections.Generic;
using UnityEngine;

namespace Data
{
	/// <summary>
	/// The level data (Root.txt): themes, each with its episodes of levels. Initialize numbers
	/// and links them and loads the saved records.
	/// </summary>
	public class Root
	{
		public Theme[] themes;
		public Theme currentTheme;
		public GameData gameData;

		public void Initialize()
		{
			int baseIndex = 0;
			Level prev = null;
			for (int i = 0; i < themes.Length; i++)
			{
				Theme theme = themes[i];
				theme.Index = i;
				theme.baseIndex = baseIndex;
				theme.Next = i + 1 < themes.Length ? themes[i + 1] : null;
				theme.record = new ThemeRecord("Theme" + theme.id);

				List<Level> levels = new List<Level>();
				for (int e = 0; e < theme.episodes.Length; e++)
				{
					Episode episode = theme.episodes[e];
					episode.record = new EpisodeRecord("Episode" + theme.id + "_" + e);
					foreach (Level level in episode.levels)
					{
						level.Index = levels.Count;
						level.GlobalIndex = baseIndex + level.Index + 1;
						level.Next = null;
						level.Prev = prev;
						if (levels.Count > 0)
							prev.Next = level;
						level.record = new LevelRecord("Level" + level.GlobalIndex);
						levels.Add(level);
						prev = level;
					}
				}
				theme.levels = levels.ToArray();
				baseIndex += levels.Count;
			}
			themes[0].record.IsOpened = true;
			gameData = new GameData();
		}

		public int TotalLevelCount
		{
			get
			{
				int count = 0;
				foreach (Theme theme in themes)
					count += theme.levels.Length;
				return count;
			}
		}

		public int TotalStarCount
		{
			get
			{
				int count = 0;
				foreach (Theme theme in themes)
				{
					foreach (Level level in theme.levels)
						count += level.record.Grade;
				}
				return count;
			}
		}

		public int TotalClearedLevelCount
		{
			get
			{
				int count = 0;
				foreach (Theme theme in themes)
					count += theme.ClearedLevelCount;
				return count;
			}
		}

		public int StraightWinCount
		{
			get { return PlayerPrefs.GetInt("StraightWinCount", 0); }
			set { PlayerPrefs.SetInt("StraightWinCount", value); }
		}

		/// <summary>
		/// The theme holding the level of this GlobalIndex (1-based); null past the last level.
		/// </summary>
		public Theme GetThemeFromIndex(int globalIndex)
		{
			foreach (Theme theme in themes)
			{
				if (globalIndex > theme.baseIndex && globalIndex <= theme.baseIndex + theme.levels.Length)
					return theme;
			}
			return null;
		}

		/// <summary>
		/// The level at this 0-based position over all themes, so index i gives GlobalIndex i + 1.
		/// </summary>
		public Level GetLevelFromIndex(int index)
		{
			Theme theme = GetThemeFromIndex(index + 1);
			return theme != null ? theme.levels[index - theme.baseIndex] : null;
		}

		public Episode GetEpisode(Theme theme, Level level)
		{
			foreach (Episode episode in theme.episodes)
			{
				if (episode.levels.Contains(level))
					return episode;
			}
			return null;
		}
	}
}
