/*
 * Sets up a playable game scene from command-line arguments, steps it frame by frame and prints
 * the game's state at the end. Build empties the engine, fills Overlord as a menu would, then
 * creates every object the game reads. The order matters because each component's Awake runs as
 * soon as it is added. Run advances the engine by a fixed 1/60 s per frame until the time is used
 * up or a scene change is asked for. Main chains the two, then reads Game_C.Instance and counts
 * the active movers.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Controller;
using Enums;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The host's part: sets Overlord as the menu would, builds the Game Screen as its scene would
/// and steps it at 60 frames a second.
/// Usage: &lt;level&gt; [tutorialPhase] [seconds] | --custom &lt;level.json&gt; [seconds]
/// </summary>
public static class Scene
{
	public static void Main(string[] args)
	{
		Run(Build(args));
		Game_C game = Game_C.Instance;
		Console.WriteLine($"song {game.songPosition:0.00} s, timer {game.timer:0.00}, streak {game.currentStreak} (biggest {game.biggestStreak}), won {game.hasWon}, laps {game.numLaps}, movers active {ActiveMovers()}, scene requested {SceneManager.requested ?? "none"}");
	}

	/// <summary>Builds a fresh scene and gives the seconds to run.</summary>
	public static float Build(params string[] args)
	{
		// Clears components, coroutines, tweens, the clock and any requested scene, so a second
		// Build in the same process starts from nothing.
		Engine.Reset();
		// Created before anything else because Awake runs inside AddComponent: SaveLoad's Awake
		// writes to Overlord.Instance, and PatternSpawner's Awake reads it to pick the patterns.
		Overlord overlord = new GameObject("Overlord").AddComponent<Overlord>();
		overlord.isDesktop = true;
		// With no arguments at all, args[0] throws IndexOutOfRangeException.
		if (args[0] == "--custom")
		{
			overlord.isCustomLevel = true;
			// A relative path is resolved against the current directory at the moment the scene is
			// built.
			overlord.customLevelPath = Path.GetFullPath(args[1]);
			overlord.currentCustomLevel = 1;
		}
		else
		{
			overlord.currentLevel = int.Parse(args[0]);
			overlord.inTutorial = overlord.currentLevel == 1;
			// args[1] is the phase only when a third argument follows it; with two arguments it is
			// the seconds. Example: "1 2" gives phase 1 for 2 s, and "1 2 30" gives phase 2 for 30
			// s.
			overlord.tutorialPhase = args.Length > 2 ? int.Parse(args[1]) : 1;
		}

		new GameObject("Main Camera").AddComponent<Camera>();
		new GameObject("Steam").AddComponent<SteamStatsAchievements>();
		new GameObject("SaveLoad").AddComponent<SaveLoad>();

		GameObject goMovers = new GameObject("Movers");
		// Two movers are placed as children of Movers.
		for (int i = 0; i < 2; i++)
		{
			new GameObject("Mover").AddComponent<Mover.Model>().transform.parent = goMovers.transform;
		}
		// The prefab has no parent, so it is not among the children of Movers.
		GameObject pfbMover = new GameObject("Mover Prefab");
		pfbMover.AddComponent<Mover.Model>();
		goMovers.AddComponent<MoverPooler>().pfbMover = pfbMover;

		// GUI_C's empty label and object fields get objects through Fill; rankThresholds is an int
		// array, which Fill skips.
		Fill(new GameObject("GUI").AddComponent<GUI_C>());

		SFX_C sfx = new GameObject("SFX").AddComponent<SFX_C>();
		// Fill is not used for SFX_C, so its source and clip are set by hand; Resources.Load gives
		// null when the clip file is absent.
		sfx.compAudio = sfx.gameObject.AddComponent<AudioSource>();
		sfx.shotClip = Resources.Load<AudioClip>("SFX/Shot");

		Background_C background = new GameObject("Background").AddComponent<Background_C>();
		background.compRenderer = background.gameObject.AddComponent<SpriteRenderer>();
		background.goSplitBackground = new GameObject("Split Background");

		new GameObject("Events").AddComponent<Event_C>();

		GameObject goGame = new GameObject("Game");
		AudioSource music = goGame.AddComponent<AudioSource>();
		Game_C game = goGame.AddComponent<Game_C>();
		// Any Awake of Game_C already ran inside AddComponent above, so it sees these fields still
		// empty.
		Fill(game);
		// The music source is set after Fill because Fill handles only Sprite, GameObject and Text
		// fields.
		game.compAudio = music;
		//Depois de Game_C, para ler a posição da música já atualizada no quadro
		game.pattern_spawner = new GameObject("Pattern Spawner").AddComponent<PatternSpawner>();
		game.compPlayer = new GameObject("Player").AddComponent<Player.Model>();
		game.compPlayer.gameObject.AddComponent<SpriteRenderer>();
		game.compPlayer.gameObject.AddComponent<Player_C>();
		game.playerTransf = game.compPlayer.transform;
		// goWalls, goWhiteArea, goEndingEffect, goLevelCleared and goAutomaticShooterContainers
		// are expected to come from Fill(game) above, which gave each one a SpriteRenderer.
		game.goWalls.AddComponent<Animator>();
		game.goWalls.AddComponent<WallPulsing>();
		game.goWhiteArea.AddComponent<WhiteAreaPulsing>();
		// Switched off before the first Step, so the engine neither starts nor updates its pulsing
		// until the object is activated.
		game.goWhiteArea.SetActive(false);
		game.goEndingEffect.SetActive(false);
		game.goLevelCleared.AddComponent<Text>();
		// While the container is off, the four shooters placed under it are inactive in the
		// hierarchy and are neither started nor updated.
		game.goAutomaticShooterContainers.SetActive(false);
		for (int id = 1; id <= 4; id++)
		{
			GameObject goShooter = new GameObject("Automatic Shooter " + id);
			goShooter.transform.parent = game.goAutomaticShooterContainers.transform;
			goShooter.AddComponent<Player.Model>();
			goShooter.AddComponent<AutomaticShooter>().shooterID = id;
		}
		// The seconds are the last argument when there is more than one argument and it parses as
		// a float; otherwise they are 75. Example: "3 40" gives 40, while "--custom level.json"
		// gives 75 because "level.json" does not parse.
		return args.Length > 1 && float.TryParse(args[args.Length - 1], out float seconds) ? seconds : 75f;
	}

	public static void Run(float seconds)
	{
		// Each second of game time is 60 frames, so 75 s gives 4500 steps; the loop also ends once
		// LoadSceneAsync has set requested.
		for (int frame = 0; frame < seconds * 60 && SceneManager.requested == null; frame++)
		{
			Engine.Step(1f / 60f);
		}
	}

	public static int ActiveMovers()
	{
		// Counts the children of the pool's transform whose Mover.Model is Active.
		return MoverPooler.Instance.transform.Cast<Transform>().Count(t => t.GetComponent<Mover.Model>().state == MoverState.Active);
	}

	/// <summary>What the scene would hold in each sprite, object and label field left empty.</summary>
	static void Fill(object owner)
	{
		// GetFields returns public fields only; value-type fields are never null, and fields that
		// already hold a value are left alone.
		foreach (FieldInfo field in owner.GetType().GetFields().Where(f => f.GetValue(owner) == null))
		{
			if (field.FieldType == typeof(Sprite))
			{
				// Each Sprite is named after its field, so the sprites can be told apart.
				field.SetValue(owner, new Sprite { name = field.Name });
			}
			else if (field.FieldType == typeof(GameObject))
			{
				GameObject go = new GameObject(field.Name);
				// Gets a SpriteRenderer so that code asking these objects for a renderer finds
				// one.
				go.AddComponent<SpriteRenderer>();
				field.SetValue(owner, go);
			}
			else if (field.FieldType == typeof(Text))
			{
				field.SetValue(owner, new GameObject(field.Name).AddComponent<Text>());
			}
		}
	}
}
