/*
 * Singleton that passes stat changes and achievements to SteamUserStats under the enum members'
 * names; nothing reaches the server until SaveStatsToServer.
 */
using SteamControllerEnums;
using Steamworks;
using UnityEngine;

namespace SteamControllerEnums
{
	/// <summary>
	/// The member names are the stat names sent to Steam through ToString, so renaming a member
	/// changes which stat is used.
	/// </summary>
	public enum StatID
	{
		ST_GLOBAL_INT_CUSTOM_LEVELS_PLAYED,
		ST_GLOBAL_INT_PLAYERS_LEVEL_1,
		ST_GLOBAL_INT_PLAYERS_LEVEL_2,
		ST_GLOBAL_INT_PLAYERS_LEVEL_3,
		ST_GLOBAL_INT_PLAYERS_LEVEL_4,
		ST_GLOBAL_INT_PLAYERS_LEVEL_5,
		ST_GLOBAL_INT_TOTAL_BAD_GUYS,
		ST_USER_INT_TOTAL_BAD_GUYS,
		ST_GLOBAL_INT_TOTAL_GOOD_GUYS,
		ST_USER_INT_TOTAL_GOOD_GUYS
	}

	public enum AchievementID
	{
		ACH_PLAYED_CUSTOM_LEVEL,
		ACH_COMPLETED_LEVEL_1,
		ACH_COMPLETED_LEVEL_2,
		ACH_COMPLETED_LEVEL_3,
		ACH_COMPLETED_LEVEL_4,
		ACH_COMPLETED_LEVEL_5,
		ACH_COMPLETED_CUSTOM_LEVEL,
		ACH_PERFECT_SCORE_ALL_LEVELS
	}
}

public class SteamStatsAchievements : MonoBehaviour
{
	private static SteamStatsAchievements instance;

	void Awake()
	{
		instance = this;
	}

	public void ModifyStat(StatID stat, int amount)
	{
		// Reads the stat, adds amount and writes it back, so a stat at 4 with amount 3 becomes 7.
		SteamUserStats.GetStat(stat.ToString(), out int value);
		SteamUserStats.SetStat(stat.ToString(), value + amount);
	}

	public void AwardAchievement(AchievementID achievement)
	{
		SteamUserStats.SetAchievement(achievement.ToString());
	}

	public void SaveStatsToServer()
	{
		SteamUserStats.StoreStats();
	}

	public static SteamStatsAchievements Instance
	{
		get { return instance; }
	}
}
