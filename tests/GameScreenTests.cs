using System;
using System.IO;
using System.Linq;
using Controller;
using Enums;
using Steamworks;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test runs on a fresh scene built by the example, with a save folder of its own.
/// </summary>
public class GameScreenTests
{
	readonly string saveFolder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

	public GameScreenTests()
	{
		Environment.SetEnvironmentVariable("GAME_DATA_PATH", saveFolder);
	}

	static Game_C Game => Game_C.Instance;

	static int ActiveMovers()
	{
		return MoverPooler.Instance.transform.Cast<Transform>().Count(t => t.GetComponent<Mover.Model>().state == MoverState.Active);
	}

	[Fact]
	public void OriginalLevelPlaysToTheWin()
	{
		Scene.Build("2");
		Scene.Run(2.5f);
		Assert.True(Game.compAudio.isPlaying);
		Assert.Equal(1, ActiveMovers());
		Scene.Run(61.5f);
		Assert.False(Game.hasWon);
		Scene.Run(0.2f);
		Assert.True(Game.hasWon);
		Assert.Contains("ACH_COMPLETED_LEVEL_2", SteamUserStats.storedAchievements);
		SaveLoad.LevelRecord record = SaveLoad.Instance.data.levels["level-2"];
		Assert.Equal((64.2f, 0), (record.time, record.rank));
		Scene.Run(4f);
		Assert.Same(Game.sprCloseDown, Game.goWalls.GetComponent<SpriteRenderer>().sprite);
		Assert.True(GUI_C.Instance.rankLabel.enabled);
		Assert.Equal("0", GUI_C.Instance.rankLabel.text);
	}

	[Fact]
	public void MoverPool()
	{
		Scene.Build("2");
		MoverPooler pool = MoverPooler.Instance;
		GameObject first = pool.GetInactiveMover();
		first.GetComponent<Mover.Model>().state = MoverState.Active;
		GameObject second = pool.GetInactiveMover();
		Assert.NotSame(first, second);
		second.GetComponent<Mover.Model>().state = MoverState.Active;

		Mover.Model grown = pool.GetInactiveMover().GetComponent<Mover.Model>();
		Assert.Same(pool.transform, grown.transform.parent);
		Assert.Equal(3, pool.transform.Cast<Transform>().Count());
		grown.state = MoverState.Active;
		grown.isDead = true;

		pool.SetAllMoversToInactiveExceptFor(second.GetComponent<Mover.Model>());
		Assert.Equal(MoverState.Inactive, first.GetComponent<Mover.Model>().state);
		Assert.False(grown.isDead);
		Assert.Equal(MoverState.Active, second.GetComponent<Mover.Model>().state);
	}
}
