// Stand-in for the Steam stats server (Steamworks.SteamUserStats): values kept in memory.
using System.Collections.Generic;

namespace Steamworks
{
	public static class SteamUserStats
	{
		private static readonly Dictionary<string, int> stats = new Dictionary<string, int>();
		private static readonly HashSet<string> achievements = new HashSet<string>();
		/// <summary>What the server holds: what was set, as of the last StoreStats.</summary>
		public static Dictionary<string, int> storedStats = new Dictionary<string, int>();
		public static HashSet<string> storedAchievements = new HashSet<string>();

		public static bool GetStat(string name, out int data)
		{
			return stats.TryGetValue(name, out data);
		}

		public static bool SetStat(string name, int data)
		{
			stats[name] = data;
			return true;
		}

		public static bool SetAchievement(string name)
		{
			return achievements.Add(name);
		}

		public static bool StoreStats()
		{
			storedStats = new Dictionary<string, int>(stats);
			storedAchievements = new HashSet<string>(achievements);
			return true;
		}
	}
}
