/*
 * Singleton that loads a JSON save in Awake, keeps per-level records in memory and writes them
 * back when Save is called. Awake copies the saved level-3 flag into Overlord, so Overlord must
 * exist first. SetLevelAsCompleted only changes memory, while
 * RegisterThirdLevelFirstPhaseCompletion writes the file at once.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine;

/// <summary>
/// Keeps the completed levels and the level-3 flag in a file under Application.persistentDataPath.
/// </summary>
public class SaveLoad : MonoBehaviour
{
	private static SaveLoad instance;

	public class LevelRecord
	{
		public float time;
		public int rank;
	}

	public class SaveData
	{
		//Chaves "level-N" e "custom-N"
		public Dictionary<string, LevelRecord> levels = new Dictionary<string, LevelRecord>();
		public bool hasCompletedThirdLevelFirstPhase;
	}

	public SaveData data = new SaveData();
	/// <summary>
	/// IncludeFields is needed because both record classes use public fields; without it they would
	/// be written and read as empty objects.
	/// </summary>
	static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

	string FilePath
	{
		get { return Path.Combine(Application.persistentDataPath, "save.json"); }
	}

	void Awake()
	{
		instance = this;
		if (File.Exists(FilePath))
		{
			data = JsonSerializer.Deserialize<SaveData>(File.ReadAllText(FilePath), options);
		}
		Overlord.Instance.hasCompletedThirdLevelFirstPhase = data.hasCompletedThirdLevelFirstPhase;
	}

	public void SetLevelAsCompleted(int level, float time, int rank, bool isCustom)
	{
		// Overwrites any earlier record under the same key, even a better one.
		data.levels[(isCustom ? "custom-" : "level-") + level] = new LevelRecord { time = time, rank = rank };
	}

	public void Save()
	{
		Directory.CreateDirectory(Application.persistentDataPath);
		File.WriteAllText(FilePath, JsonSerializer.Serialize(data, options));
	}

	public void RegisterThirdLevelFirstPhaseCompletion()
	{
		data.hasCompletedThirdLevelFirstPhase = true;
		Save();
	}

	public bool AreOriginalLevelsWithPerfectRank()
	{
		// True only when records level-1 to level-5 all exist with rank 3; a missing record counts
		// as not perfect.
		return Enumerable.Range(1, 5).All(level => data.levels.TryGetValue("level-" + level, out LevelRecord r) && r.rank == 3);
	}

	public static SaveLoad Instance
	{
		get { return instance; }
	}
}
