using System.IO;
using Controller;
using Enums;
using SimpleJSON;
using UnityEngine;

/// <summary>
/// Turns the level's patterns into movers as the song reaches each entry's time:
/// {"1": [[time, "enemy"|"friend", "up"], ...], "2": ...}, entries sorted by time.
/// </summary>
public class PatternSpawner : MonoBehaviour
{
	public int pattern_to_spawn;
	public bool canSpawn = true;

	JSONNode jsonData;
	int spawnIndex;
	bool isSpawning;

	const int _TIME = 0;
	const int _TYPE = 1;
	const int _DIR = 2;

	void Awake()
	{
		Initialize();
	}

	void Update()
	{
		if (!isSpawning || !canSpawn)
		{
			return;
		}
		JSONNode pattern = jsonData[pattern_to_spawn.ToString()];
		while (spawnIndex < pattern.Count && Game_C.Instance.songPosition >= pattern[spawnIndex][_TIME].AsFloat)
		{
			SpawnMover(pattern[spawnIndex]);
			spawnIndex++;
		}
		//Padrão concluído, segue para o próximo
		if (spawnIndex == pattern.Count)
		{
			pattern_to_spawn++;
			spawnIndex = 0;
		}
	}

	void SpawnMover(JSONNode entry)
	{
		Mover.Model mover = MoverPooler.Instance.GetInactiveMover().GetComponent<Mover.Model>();
		mover.state = MoverState.Active;
		mover.isEnemy = entry[_TYPE].Value == "enemy";
		Direction dir = Helper.String_To_Direction(entry[_DIR].Value);
		mover.direction = Helper.AddRotationToDirection(dir, Game_C.Instance.spawnRotation * 90);
	}

	public void Spawn_New_Pattern()
	{
		isSpawning = true;
	}

	/// <summary>
	/// Loads the level's patterns, or the custom level's file, and goes back to pattern 1.
	/// </summary>
	public void Initialize()
	{
		string json = Overlord.Instance.isCustomLevel
			? File.ReadAllText(Overlord.Instance.customLevelPath)
			: Resources.Load<TextAsset>("Levels/patterns-" + Overlord.Instance.currentLevel).text;
		jsonData = JSON.Parse(json);
		ResetPatternToSpawn();
	}

	public void ResetValues()
	{
		spawnIndex = 0;
		canSpawn = true;
	}

	public void ResetPatternToSpawn()
	{
		pattern_to_spawn = 1;
		spawnIndex = 0;
	}
}
