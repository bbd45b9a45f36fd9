/*
 * Tests drive the game through a Scene helper that builds a level from string arguments and
 * advances play by a given number of seconds. They then check the Game_C singleton, the GUI, save
 * data and the recorded Steam stats. Each test instance sets GAME_DATA_PATH to a new temporary
 * folder in its constructor, so tests start with separate save data. Parallel runs are turned off
 * because that variable is process-wide and every test reads the same static Instance singletons.
 */
using System;
using System.IO;
using System.Linq;
using Controller;
using Enums;
using Steamworks;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test runs on a fresh scene built by the example, with a save folder of its own.
/// </summary>
public class GameScreenTests
{
	/// <summary>
	/// xUnit makes a new class instance for each test, so each test gets a new GUID and a folder of
	/// its own.
	/// </summary>
	readonly string saveFolder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());

	public GameScreenTests()
	{
		// This is set in the constructor, so it is already in place before any Scene.Build call in
		// the test.
		Environment.SetEnvironmentVariable("GAME_DATA_PATH", saveFolder);
	}

	/// <summary>
	/// This is an expression-bodied property, so it reads Instance again on every use and follows
	/// the scene built most recently.
	/// </summary>
	static Game_C Game => Game_C.Instance;

	[Fact]
	public void OriginalLevelPlaysToTheWin()
	{
		Scene.Build("2");
		Scene.Run(2.5f);
		Assert.True(Game.compAudio.isPlaying);
		Assert.Equal(1, Scene.ActiveMovers());
		// At 2.5 + 61.5 = 64.0 seconds the level has not been won yet, and by 64.2 it has, which
		// matches the time saved in the record.
		Scene.Run(61.5f);
		Assert.False(Game.hasWon);
		Scene.Run(0.2f);
		Assert.True(Game.hasWon);
		Assert.Contains("ACH_COMPLETED_LEVEL_2", SteamUserStats.storedAchievements);
		SaveLoad.LevelRecord record = SaveLoad.Instance.data.levels["level-2"];
		Assert.Equal((64.2f, 0), (record.time, record.rank));
		// Four seconds after the win, the walls show the closing sprite and the rank label shows
		// the saved rank.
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
		// The first mover is marked Active so that the next request has to return a different one.
		first.GetComponent<Mover.Model>().state = MoverState.Active;
		GameObject second = pool.GetInactiveMover();
		Assert.NotSame(first, second);
		second.GetComponent<Mover.Model>().state = MoverState.Active;

		// Both movers are now active, so this third request makes the pool grow, and the new mover
		// is parented under the pool.
		Mover.Model grown = pool.GetInactiveMover().GetComponent<Mover.Model>();
		Assert.Same(pool.transform, grown.transform.parent);
		Assert.Equal(3, pool.transform.Cast<Transform>().Count());
		grown.state = MoverState.Active;
		// isDead is set here so the reset below can be seen clearing it.
		grown.isDead = true;

		pool.SetAllMoversToInactiveExceptFor(second.GetComponent<Mover.Model>());
		Assert.Equal(MoverState.Inactive, first.GetComponent<Mover.Model>().state);
		Assert.False(grown.isDead);
		Assert.Equal(MoverState.Active, second.GetComponent<Mover.Model>().state);
	}

	/// <summary>
	/// Each row gives the tutorial phase, the time at which counting starts, and the streak
	/// expected after one combo.
	/// </summary>
	[Theory]
	[InlineData(1, 51.5f, 0)]
	[InlineData(2, 29f, 0)]
	[InlineData(3, 0f, 1)]
	public void TutorialPhases(int phase, float end, int combos)
	{
		Scene.Build("1", phase.ToString(), "0");
		GUI_C.Instance.timerLabel.enabled = false;
		Scene.Run(end - 0.1f);
		Assert.False(Game.canCount);
		Scene.Run(0.2f);
		Assert.True(Game.canCount);
		Assert.False(Overlord.Instance.inTutorial);
		Assert.True(GUI_C.Instance.timerLabel.enabled);
		// In phases 1 and 2 a combo leaves the streak at 0, and only phase 3 raises it to 1.
		Game.IncreaseCombosBy1();
		Assert.Equal(combos, Game.currentStreak);
	}

	[Fact]
	public void ThirdLevelFalseWinThenRealLevel()
	{
		Scene.Build("3");
		Scene.Run(3.5f);
		Assert.Equal(1, Game.currentStreak);
		Assert.Equal(0, Scene.ActiveMovers());
		// At 3.5 + 61 = 64.5 seconds there is no win and counting is paused, and by 67.5 counting
		// resumes with biggestStreak reset and the timer restarted.
		Scene.Run(61f);
		Assert.False(Game.hasWon);
		Assert.False(Game.canCount);
		Scene.Run(3f);
		Assert.True(Game.canCount);
		Assert.Equal(0, Game.biggestStreak);
		Assert.InRange(Game.timer, 0f, 1f);

		// Building level 3 again in the same test starts about 67.4 seconds into the song with
		// pattern 3, not from the beginning.
		Scene.Build("3");
		Scene.Run(0.1f);
		Assert.InRange(Game.songPosition, 67.3f, 67.5f);
		Assert.Equal(3, Game.pattern_spawner.pattern_to_spawn);
	}

	[Fact]
	public void SixthLevelLoops()
	{
		Scene.Build("6");
		Scene.Run(130f);
		Assert.Equal(3, Game.pattern_spawner.pattern_to_spawn);
		// At 130 + 12 = 142 seconds the level has looped once and spawning is back at pattern 1,
		// and the music keeps playing without a win.
		Scene.Run(12f);
		Assert.Equal(1, Game.numLaps);
		Assert.Equal(1, Game.pattern_spawner.pattern_to_spawn);
		Assert.True(Game.compAudio.isPlaying);
		Assert.False(Game.hasWon);
	}

	[Fact]
	public void CustomLevel()
	{
		string level = Path.Combine(saveFolder, "Mine.json");
		Directory.CreateDirectory(saveFolder);
		// The custom level has two entries, at 1 and 1.5 seconds, each with a kind and a
		// direction.
		File.WriteAllText(level, "{\"1\": [[1, \"enemy\", \"up\"], [1.5, \"friend\", \"down\"]]}");
		// The song is placed beside the level file with the same base name and an ogg extension.
		File.Copy(Path.Combine(AppContext.BaseDirectory, "Resources/Music/Song1.ogg"), Path.ChangeExtension(level, "ogg"));
		Scene.Build("--custom", level);
		Scene.Run(65f);
		Assert.True(Game.hasWon);
		Assert.Equal(2, Scene.ActiveMovers());
		Assert.Equal(64f, SaveLoad.Instance.data.levels["custom-1"].time);
		Assert.True(SteamUserStats.storedStats["ST_GLOBAL_INT_CUSTOM_LEVELS_PLAYED"] > 0);
		Assert.Contains("ACH_COMPLETED_CUSTOM_LEVEL", SteamUserStats.storedAchievements);
		Game.ReturnToMenuScreen();
		Assert.Equal("Custom Levels Screen", SceneManager.requested);
	}

	[Fact]
	public void ShootingAndStreaks()
	{
		Scene.Build("2");
		Scene.Run(5.1f);
		// With canShoot false, the shot leaves all three movers in place.
		Game.canShoot = false;
		Game.compPlayer.Shoot(Direction.Up);
		Assert.Equal(3, Scene.ActiveMovers());
		Game.canShoot = true;
		// A combined Up | Right direction counts as one hit, and together with Left it brings the
		// streak to 2.
		Game.compPlayer.Shoot(Direction.Up | Direction.Right);
		Game.compPlayer.Shoot(Direction.Left);
		Assert.Equal(2, Game.currentStreak);
		// The Down shot resets the current streak to 0, biggestStreak keeps 2, and no movers
		// remain active.
		Game.compPlayer.Shoot(Direction.Down);
		Assert.Equal((0, 2), (Game.currentStreak, Game.biggestStreak));
		Assert.Equal(0, Scene.ActiveMovers());
	}

	[Fact]
	public void RestartLevel()
	{
		Scene.Build("2");
		Scene.Run(30f);
		// After a restart the timer and the song are both back near zero, and the sound effects
		// are muted.
		Game.RestartLevel();
		Scene.Run(0.1f);
		Assert.InRange(Game.timer, 0f, 0.2f);
		Assert.InRange(Game.songPosition, 0f, 0.2f);
		Assert.Equal(0, Scene.ActiveMovers());
		Assert.Equal(0f, SFX_C.Instance.compAudio.volume);
		Scene.Run(2f);
		Assert.Equal(1, Scene.ActiveMovers());
	}

	[Fact]
	public void Leaving()
	{
		Scene.Build("2");
		Game.RetryLevel();
		Assert.Equal("Game Screen", SceneManager.requested);
		Assert.True(Game.goLoadingHorizontal.activeSelf);
		// GoToMenu is followed at once by GoToCredits, so the last requested scene is Credits.
		Game.GoToMenu();
		Game.GoToCreditsScene();
		Assert.Equal("Credits", SceneManager.requested);
		Game.ReturnToMenuScreen();
		Assert.Equal("Menu Screen", SceneManager.requested);
		Assert.True(GUI_C.Instance.loadingLabel.enabled);
	}

	[Fact]
	public void CreditsWithAutomaticShooters()
	{
		Scene.Build("5");
		// By 68 seconds the cinematic is over and more than four movers are active, and by 100
		// seconds the credits are requested.
		Scene.Run(68f);
		Assert.False(Game.inCinematic);
		Assert.True(Scene.ActiveMovers() > 4);
		Scene.Run(32f);
		Assert.Equal("Credits", SceneManager.requested);
		Assert.Equal(32f, Camera.main.orthographicSize);
		Assert.Equal(0, Scene.ActiveMovers());
	}

	[Fact]
	public void WhiteAreaAndWhitePlayer()
	{
		Scene.Build("2");
		Game.areWallsRotated = true;
		Game.ActivateWhiteArea();
		Assert.Same(Game.sprWhiteAreaRotated, Game.goWhiteArea.GetComponent<SpriteRenderer>().sprite);
		// After 0.4 seconds the white area has reached a scale of 0.2 and its pulsing tween has
		// stopped.
		Scene.Run(0.4f);
		Assert.Equal(0.2f, Game.goWhiteArea.transform.localScale.x);
		Assert.False(Game.goWhiteArea.GetComponent<WhiteAreaPulsing>().isTweening);
		Game.WhiteAreaToNormal();
		Assert.Same(Game.sprWhiteAreaNormal, Game.goWhiteArea.GetComponent<SpriteRenderer>().sprite);
		Game.DeactivateWhiteArea();
		Scene.Run(0.4f);
		Assert.False(Game.goWhiteArea.activeSelf);
		Game.ActivateWhitePlayer();
		Assert.True(Game.goEndingEffect.activeSelf);
		Game.DeactivateWhitePlayer();
		Assert.False(Game.goEndingEffect.activeSelf);
	}

	[Fact]
	public void SlowDownAndAccelerateMusic()
	{
		Scene.Build("2");
		Game.SlowDownMusic();
		// After 2.1 seconds the song position stops moving, and the second SlowDownMusic followed
		// by AccelerateMusic brings the pitch back to 1.
		Scene.Run(2.1f);
		float stopped = Game.songPosition;
		Scene.Run(1f);
		Assert.Equal(stopped, Game.songPosition);
		Game.SlowDownMusic();
		Scene.Run(1f);
		Game.AccelerateMusic();
		Scene.Run(1.5f);
		Assert.Equal(1f, Game.compAudio.pitch);
	}

	[Fact]
	public void SteamStatsAndAchievements()
	{
		Scene.Build("2");
		SteamUserStats.GetStat("ST_USER_INT_TOTAL_BAD_GUYS", out int before);
		Game.IncreaseBadGuysDestroyed();
		// The stat goes up by exactly 1 only once the counts are saved, and `before` is read first
		// for the comparison.
		Game.SaveBadGuysGoodGuysStatsToServer();
		Assert.Equal(before + 1, SteamUserStats.storedStats["ST_USER_INT_TOTAL_BAD_GUYS"]);
		// Levels 1, 3, 4 and 5 are stored with rank 3 and the thresholds are set to zero, so
		// winning level 2 at 64.2 seconds unlocks the all-levels achievement.
		foreach (int level in new[] { 1, 3, 4, 5 })
		{
			SaveLoad.Instance.SetLevelAsCompleted(level, 64f, 3, false);
		}
		GUI_C.Instance.rankThresholds = new[] { 0, 0, 0 };
		Scene.Run(64.2f);
		Assert.Contains("ACH_PERFECT_SCORE_ALL_LEVELS", SteamUserStats.storedAchievements);
	}

	[Fact]
	public void SaveKeptAcrossStarts()
	{
		Scene.Build("2");
		SaveLoad.Instance.SetLevelAsCompleted(4, 64.4f, 2, false);
		SaveLoad.Instance.RegisterThirdLevelFirstPhaseCompletion();
		// Building the scene again reads back the save folder that was written a moment earlier.
		Scene.Build("2");
		Assert.Equal(2, SaveLoad.Instance.data.levels["level-4"].rank);
		Assert.True(Overlord.Instance.hasCompletedThirdLevelFirstPhase);
	}

	[Fact]
	public void DirectionTurnsCounterClockwise()
	{
		// The angle turns the direction counterclockwise, so Up plus 90 gives Left, LeftUp plus
		// 180 gives Down | Right, and 360 returns the same direction.
		Assert.Equal(Direction.Left, Helper.AddRotationToDirection(Direction.Up, 90));
		Assert.Equal(Direction.Up, Helper.AddRotationToDirection(Direction.Right, 90));
		Assert.Equal(Direction.Down | Direction.Right, Helper.AddRotationToDirection(Direction.LeftUp, 180));
		Assert.Equal(Direction.Down, Helper.AddRotationToDirection(Direction.Down, 360));
	}

	[Fact]
	public void SpawnerFollowsPatternsAndRotation()
	{
		Scene.Build("2");
		Scene.Run(1f);
		// With spawnRotation set to 1 after the first second, a Left shot at 2.1 seconds clears
		// the spawned mover and counts toward the streak.
		Game.spawnRotation = 1;
		Scene.Run(1.1f);
		Assert.Equal(1, Scene.ActiveMovers());
		Game.compPlayer.Shoot(Direction.Left);
		Assert.Equal(1, Game.currentStreak);
		Scene.Run(3f);
		Assert.Equal(2, Game.pattern_spawner.pattern_to_spawn);
	}

	[Fact]
	public void RankThresholds()
	{
		// The GUI_C is added to a bare GameObject, so its own default thresholds apply: 4 maps to
		// rank 0, 5 to 1, 14 to 2 and 15 to 3.
		GUI_C gui = new GameObject().AddComponent<GUI_C>();
		Assert.Equal(new[] { 0, 1, 2, 3 }, new[] { 4, 5, 14, 15 }.Select(gui.GetRankObtained));
	}
}
