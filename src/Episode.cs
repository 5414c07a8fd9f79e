/*
 * An episode: stars needed to open it, its levels, its saved record.
 */
using System.Collections.Generic;

namespace Data
{
	public class Episode
	{
		public int requireStarCount;
		public List<Level> levels = new List<Level>();

		public EpisodeRecord record;
	}
}
