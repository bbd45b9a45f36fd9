using Enums;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using DG.Tweening;
using Controller;
using Mover;
using Player;
using SteamControllerEnums;

namespace Controller
{
	public class Game_C : Screen_C
	{
		private static Game_C instance;

		//Referências a objetos da cena
		public Transform playerTransf;
		public PatternSpawner pattern_spawner;

		//Referência aos objetos que devemos ativar ao sair da tela
		public GameObject goLoadingHorizontal;
		public GameObject goLoadingVertical;
		public GameObject goBlinkingLayer;
		public GameObject goWalls;

		//Música da batida
		public AudioSource compAudio;
		public AudioClip song;
		public AudioClip closedSFX;

		//Tempo que a jogadora já está no jogo
		public float timer;
		public float audioTimer;

		//Flag para avisar que já mostramos o botão de desativar áudio visual
		public bool notifiedAboutAudio = false;

		//Variáveis de controle da ação
		public bool hasLost = false;
		public bool hasWon = false;
		public bool hasRotatedCamera = false;

		//Flag para controlar a chegada do ponteiro na área branca
		public bool canCount = false;

		//Variáveis de controle do tempo da música
		public float songPosition;
		public double dspsTimeSong;
		public float offsetTime;
		public float startTime;

		//Ajustar a posição das faixas pretas
		public GameObject goTopRect, goBottomRect;

		//Mensagens para o tutorial
		public GameObject goTopMessage, goBotMessage;

		//Mensagem de conclusão do nível
		public GameObject goLevelCleared;

		//Coroutine de controle do tutorial
		private IEnumerator coroutineEndingTutorial;

		//Controle da rotação do spawn dos padrões
		//0 -> Sem rotação
		//1 -> 90 graus anti-horario
		//2 -> 180 graus anti-horario
		//3 -> 270 graus anti-horario
		public int spawnRotation;

		//Flag para controlar se as paredes já foram rotacionadas
		public bool areWallsRotated;

		//Flag para controlar quando há contagem de combos
		//Essa flag serve para apenas controlar variável, nada mais
		public bool isCountingCombos;
		//Registro de quantas combos a jogador fez
		public int currentStreak;
		public int biggestStreak;
		//Possíveis paredes do jogo
		public Sprite sprCloseLeft, sprCloseTop, sprCloseRight, sprCloseDown, sprAllOpen;

		//Customize button appearence
		public GameObject goDpad;
		public Text loadingYourSongs;

		//Auxiliary to force a Lose Arrow in Level 6 when player is
		//clearly in trouble but yet the wall hasn't closed
		public bool hasJustShotLoseArrow;

		//Creditos
		public GameObject goEndingEffect;
		private Coroutine crtEndingEffect = null;
		public GameObject goWhiteArea;
		public Sprite sprInitialEffect, sprMidEffect, sprLargeEffect, sprFullEffect;
		public Sprite sprWhiteAreaNormal, sprWhiteAreaRotated;
		public GameObject goLeftArrowBorder, goUpArrowBorder;
		public Player.Model compPlayer;

		//Flag para pause a movimentacao/tiro durante creditos,
		//evitando erros por fechar paredes muito rapidamente
		public bool canShoot = true;
		public int numLaps;

		//Câmera em sistema sequencial - Créditos
		public GameObject goAutomaticShooterContainers;
		public bool inCinematic;
		public GameObject goBackgroundWallsEnding;
		public Sprite sprBackgroundEnding2;

		/// <summary>
		/// Each scene load replaces the static instance with the newest Game_C.
		/// </summary>
		void Awake()
		{
			instance = this;
		}

		// Use this for initialization
		void Start()
		{
			if (Overlord.Instance.isCustomLevel)
			{
				if (SteamStatsAchievements.Instance != null)
				{
					SteamStatsAchievements.Instance.ModifyStat(StatID.ST_GLOBAL_INT_CUSTOM_LEVELS_PLAYED, 1);
					SteamStatsAchievements.Instance.AwardAchievement(AchievementID.ACH_PLAYED_CUSTOM_LEVEL);
				}
			}

			if (Overlord.Instance.isDesktop)
			{
				goDpad.SetActive(false);
			}

			Initialize();
		}


		/*	Funcoes referentes aos creditos
		*	ActivateWhiteArea - Ativa a area branca no centro da jogada, com efeito de pulsar
		*	OnWhiteAreaTweenComplete - Funcao para ativar o pulsar do circulo branco, apenas depois da animacao de crescimento
		*	RotateWhiteArea e WhiteAreaToNormal - Funcao de rotacionar a area branca, já que ela nao esta mais agindo em colisao,
		*		apenas para mostrar onde nao deve atirar quando em uma fase que há rotacao de paredes
		*	DeactivateWhiteArea - Desativação da area branca com a opacidade de pulso e efeito
		*	OnWhiteAreaTweenComplete2 - Parte 2 da desativação, apenas depois da animação de efeito acontecer a parte que desativa realmente,
				voltando o score de pulso para valores normais e desativando o objeto
		*	ActivateWhitePlayer - Ativa o efeito do player branco, o jogador com efeito e pulsando
		*	DeactivateWhitePlayer - Desativacao full do player branco
		*/
		public void ActivateWhiteArea()
		{
			goWhiteArea.SetActive(true);
			goWhiteArea.transform.localScale = new Vector3(0.02f, 0.02f, 1f);
			goWhiteArea.transform.DOScale(new Vector3(0.2f, 0.2f, 1f), 0.3f)
			.SetEase(Ease.InOutCubic).OnComplete(OnWhiteAreaTweenComplete);
			goWhiteArea.GetComponent<WhiteAreaPulsing>().isTweening = true;
			if (areWallsRotated)
			{
				goWhiteArea.GetComponent<SpriteRenderer>().sprite = sprWhiteAreaRotated;
			}
			else
			{
				goWhiteArea.GetComponent<SpriteRenderer>().sprite = sprWhiteAreaNormal;
			}
		}

		void OnWhiteAreaTweenComplete()
		{
			goWhiteArea.GetComponent<WhiteAreaPulsing>().isTweening = false;
			goWhiteArea.GetComponent<WhiteAreaPulsing>().ResumePulsing();
		}

		public void RotateWhiteArea()
		{
			if (goWhiteArea.activeInHierarchy)
			{
				goWhiteArea.GetComponent<SpriteRenderer>().sprite = sprWhiteAreaRotated;
			}
		}
		
		public void WhiteAreaToNormal()
		{
			if (goWhiteArea.activeInHierarchy)
			{
				goWhiteArea.GetComponent<SpriteRenderer>().sprite = sprWhiteAreaNormal;
			}
		}

		public void DeactivateWhiteArea()
		{
			goWhiteArea.GetComponent<WhiteAreaPulsing>().StopPulsing();
			goWhiteArea.GetComponent<WhiteAreaPulsing>().StopAllCoroutines();
			goWhiteArea.transform.localScale = new Vector3(0.2f, 0.2f, 1f);
			goWhiteArea.transform.DOScale(new Vector3(0.02f, 0.02f, 1f), 0.3f)
			.SetEase(Ease.InOutCubic).OnComplete(OnWhiteAreaTweenComplete2);
			goWhiteArea.GetComponent<WhiteAreaPulsing>().isTweening = true;
		}

		void OnWhiteAreaTweenComplete2()
		{
			goWhiteArea.SetActive(false);
			goWhiteArea.GetComponent<WhiteAreaPulsing>().isTweening = false;
		}

		public void ActivateWhitePlayer()
		{
			goEndingEffect.SetActive(true);
		}

		public void DeactivateWhitePlayer()
		{
			goEndingEffect.SetActive(false);
		}

		public void Initialize()
		{
			//Podemos mudar a cor do fundo aqui
			//Mas não precisamos porque ele fica 0,0,0(preto) e transparente
			Background_C.Instance.Change_To_Any_Color();

			//Esconde o mouse
			Cursor.visible = false;

			PlayMusic();

			// Phase 1 ends after 51.5 s and phase 2 after 29 s; phase 3 keeps an offset of 0, so
			// its ending coroutine finishes at once. Combos are counted only in phase 3 and
			// outside the tutorial.
			float offsetTutorialPhase1 = 0f;
			float extraTimeBeforeSpawningTutorialPhase2 = 0f;

			spawnRotation = 0;

			currentStreak = 0;
			biggestStreak = 0;
			isCountingCombos = true;

			//Se for o tutorial
			if (Overlord.Instance.currentLevel == 1)
			{
				//Estamos na primeira fase do tutorial?
				if (Overlord.Instance.tutorialPhase == 1)
				{
					offsetTutorialPhase1 = 51.5f;
					isCountingCombos = false;
				}
				//Estamos na segunda fase do tutorial?
				else if (Overlord.Instance.tutorialPhase == 2)
				{
					offsetTutorialPhase1 = 29f;
					extraTimeBeforeSpawningTutorialPhase2 = 1.0f;
					startTime = 22.38f;
					isCountingCombos = false;
				}
				//Estamos na última fase do tutorial??
				else if (Overlord.Instance.tutorialPhase == 3)
				{
					extraTimeBeforeSpawningTutorialPhase2 = 0.2f;
					startTime = 51.05f;
				}

				//Coroutine de quando acabar o tutorial
				coroutineEndingTutorial = WaitForEndingTutorial(offsetTutorialPhase1);
				StartCoroutine(coroutineEndingTutorial);
			}
			//Se não for o tutorial
			else
			{
				Overlord.Instance.inTutorial = false;
				canCount = true;

				goWalls.GetComponent<Animator>().SetInteger("phase", 5);
			}

			//Spawnar o game object com o primeiro padrão
			if (extraTimeBeforeSpawningTutorialPhase2 != 0)
			{
				StartCoroutine(WaitForSpawningPattern(extraTimeBeforeSpawningTutorialPhase2));
			}
			else
			{
				StartSpawning();
			}

			//Desatiar efeito de loading
			goLoadingHorizontal.SetActive(false);
			goLoadingVertical.SetActive(false);

			hasLost = hasWon = hasRotatedCamera = false;

			//Exclusivo coroutine na fase 3 de não ter completado essa fase
			if (Overlord.Instance.currentLevel == 3 && !Overlord.Instance.isCustomLevel)
			{
				if (Overlord.Instance.hasCompletedThirdLevelFirstPhase)
				{
					Instance.StartThirdLevelAsRealLevel();
				}
				else
				{
					goLeftArrowBorder.SetLocalPositionX(-15f);
					goUpArrowBorder.SetLocalPositionY(15f);

					goLeftArrowBorder.GetComponent<SpriteRenderer>().DOFade(1, 0.2f).SetDelay(2.6f);
					goUpArrowBorder.GetComponent<SpriteRenderer>().DOFade(1, 0.2f).SetDelay(2.6f);

					goLeftArrowBorder.GetComponent<SpriteRenderer>().DOFade(0, 0.2f).SetDelay(4.45f);
					goUpArrowBorder.GetComponent<SpriteRenderer>().DOFade(0, 0.2f).SetDelay(4.45f);
					StartCoroutine(ForceShootingLeftUp());
				}
			}
			
		}

		public void SetCoroutinesForEndingTutorial()
		{
			float offsetTutorialPhase1 = 0f;

			if (Overlord.Instance.currentLevel == 1)
			{
				//Estamos na primeira fase do tutorial?
				if (Overlord.Instance.tutorialPhase == 1)
				{
					offsetTutorialPhase1 = 51.5f;
				}
				//Estamos na segunda fase do tutorial?
				else if (Overlord.Instance.tutorialPhase == 2)
				{
					offsetTutorialPhase1 = 29f;
				}

				//Coroutine de quando acabar o tutorial
				coroutineEndingTutorial = WaitForEndingTutorial(offsetTutorialPhase1);
				StartCoroutine(coroutineEndingTutorial);
			}
		}

		/// <summary>
		/// Skips the music to 67.3 s and starts at pattern 3, so the real level follows the
		/// practice part.
		/// </summary>
		public void StartThirdLevelAsRealLevel()
		{
			compAudio.time = 67.3f;
			Overlord.Instance.hasCompletedThirdLevelFirstPhase = true;
			pattern_spawner.pattern_to_spawn = 3;
		}

		//Update is called once per frame
		void Update()
		{
			// Song position comes from the sample counter divided by the clip's sample rate, so it
			// follows the audio clock instead of frame time; e.g. 441000 samples at 44100 Hz gives
			// 10 s.
			if (compAudio.clip != null)
				songPosition = (float)compAudio.timeSamples / compAudio.clip.frequency;

			if (Overlord.Instance.currentLevel == 6 && !Overlord.Instance.isCustomLevel)
			{
				// Level 6 loops: whenever the music stops it restarts the clip and rewinds the
				// pattern spawner, and numLaps counts how many times that happened.
				if (!compAudio.isPlaying)
				{
					pattern_spawner.ResetPatternToSpawn();
					compAudio.Play();
					numLaps++;
				}
			}

			//Contador do tempo
			if (!hasLost && canCount)
			{
				// On level 6 the timer runs without limit, so that level never reaches the 64.1 s
				// win check below.
				if (Overlord.Instance.currentLevel == 6 && !Overlord.Instance.isCustomLevel)
				{
					timer += Time.deltaTime;
				}
				else if (timer <= 64.1f)
				{
					timer += Time.deltaTime;
				}
				else if (!hasWon)
				{
					timer = 64.1f;
					// The first clear of level 3 is registered and saved, then play restarts
					// through ExecuteFalseWinning instead of a win; after that the flag is set and
					// later clears go to DeclareWinning.
					if (Overlord.Instance.currentLevel == 3 && !Overlord.Instance.hasCompletedThirdLevelFirstPhase && !Overlord.Instance.isCustomLevel)
					{
						Overlord.Instance.hasCompletedThirdLevelFirstPhase = true;
						SaveLoad.Instance.RegisterThirdLevelFirstPhaseCompletion();
						//Do the reset
						StartCoroutine(ExecuteFalseWinning());
					}
					else
					{
						DeclareWinning();
					}
					//Metodo pelo jogo ter terminado pelo timer
				}
			}
		}

		//	Corotina usada principalmente pela fase 3, para o giro de paredes.
		//	Ao concluir a fase, e ser fase 3 e primeira vez, então usamos isso para resetar a fase
		//	e não concluirmos ela, no entanto mantermos o jogador rotacionando as paredes
		private IEnumerator ExecuteFalseWinning()
		{
			compPlayer.StopPulsing();
			goWalls.GetComponent<WallPulsing>().StopPulsing();
			//Paramos o timer 
			canCount = false;

			//Iniciamos animação de fade out
			GUI_C.Instance.FadeTimer(0f, 0.7f);
			GUI_C.Instance.FadeComboNumberLabel(0f, 0.7f);

			//Esperamos que o objeto receba play do script
			yield return new WaitForSeconds(2.5f);

			//Resetamos as combos para o independente de quantas ela fez nessa fase, não ter pontos ganhos
			currentStreak = 0;
			biggestStreak = 0;

			//Damos display da informação do reset
			GUI_C.Instance.streakNumberLabel.text = "x" + currentStreak;

			//Fazemos fadeIn no timer novamente
			GUI_C.Instance.FadeTimer(1f, 0.3f);
			GUI_C.Instance.FadeComboNumberLabel(1f, 0.3f);

			//Reativamos a contagem do zero, voltando para o jogo real
			timer = 0;
			canCount = true;

			//Reativamos o pulso do player para continuar o ciclo do jogo
			compPlayer.ResumePulsing();
			goWalls.GetComponent<WallPulsing>().ResumePulsing();
		}

		public void DeclareWinning()
		{
			//Saving last biggest streak
			if (currentStreak > biggestStreak)
			{
				biggestStreak = currentStreak;
			}

			GUI_C.Instance.StopShowingMessage();
			Background_C.Instance.StopSplitBackground();

			// Level 5 keeps the ending effect, shooting and spawning alive after the win; every
			// other level, and any custom level, stops them.
			if (Overlord.Instance.currentLevel != 5 || Overlord.Instance.isCustomLevel)
			{
				goEndingEffect.SetActive(false);
			}

			Instance.DeactivateWhiteArea();

			//Achievements with levels
			if (!Overlord.Instance.isCustomLevel)
			{
				if (SteamStatsAchievements.Instance != null)
				{
					switch (Overlord.Instance.currentLevel)
					{
						case 1:
							SteamStatsAchievements.Instance.AwardAchievement(AchievementID.ACH_COMPLETED_LEVEL_1);
							SteamStatsAchievements.Instance.ModifyStat(StatID.ST_GLOBAL_INT_PLAYERS_LEVEL_1, 1);
							break;
						case 2:
							SteamStatsAchievements.Instance.AwardAchievement(AchievementID.ACH_COMPLETED_LEVEL_2);
							SteamStatsAchievements.Instance.ModifyStat(StatID.ST_GLOBAL_INT_PLAYERS_LEVEL_2, 1);
							break;
						case 3:
							SteamStatsAchievements.Instance.AwardAchievement(AchievementID.ACH_COMPLETED_LEVEL_3);
							SteamStatsAchievements.Instance.ModifyStat(StatID.ST_GLOBAL_INT_PLAYERS_LEVEL_3, 1);
							break;
						case 4:
							SteamStatsAchievements.Instance.AwardAchievement(AchievementID.ACH_COMPLETED_LEVEL_4);
							SteamStatsAchievements.Instance.ModifyStat(StatID.ST_GLOBAL_INT_PLAYERS_LEVEL_4, 1);
							break;
						case 5:
							SteamStatsAchievements.Instance.AwardAchievement(AchievementID.ACH_COMPLETED_LEVEL_5);
							SteamStatsAchievements.Instance.ModifyStat(StatID.ST_GLOBAL_INT_PLAYERS_LEVEL_5, 1);
							break;
					}
				}
			}
			else
			{
				//Achievements by custom levels
				//Only if Steam Achievements are avaliable
				if (SteamStatsAchievements.Instance != null)
				{
					SteamStatsAchievements.Instance.AwardAchievement(AchievementID.ACH_COMPLETED_CUSTOM_LEVEL);
				}
			}

			hasWon = true;
			if (Overlord.Instance.currentLevel != 5 || Overlord.Instance.isCustomLevel)
			{
				canShoot = false;
				pattern_spawner.canSpawn = false;
			}

			int rankObtained = GUI_C.Instance.GetRankObtained(biggestStreak);

			// Custom levels are saved under their own custom index, so the isCustomLevel flag
			// passed below is what separates the two numberings.
			int levelNumber = Overlord.Instance.isCustomLevel ? Overlord.Instance.currentCustomLevel : Overlord.Instance.currentLevel;
			// The saved time encodes the level in its tenths, e.g. level 3 saves 64.3; custom
			// levels always save 64.
			float savedTime = Overlord.Instance.isCustomLevel ? 64f : 64f + Overlord.Instance.currentLevel / 10f;
			Debug.Log("saving time for level " + Overlord.Instance.currentLevel + " as " + savedTime);
			SaveLoad.Instance.SetLevelAsCompleted(levelNumber, savedTime, rankObtained, Overlord.Instance.isCustomLevel);
			SaveLoad.Instance.Save();

			// The all-levels perfect achievement is checked only after Save, so the level just
			// completed is included in the check.
			if (rankObtained == 3 && SaveLoad.Instance.AreOriginalLevelsWithPerfectRank())
			{
				if (SteamStatsAchievements.Instance != null)
				{
					SteamStatsAchievements.Instance.AwardAchievement(AchievementID.ACH_PERFECT_SCORE_ALL_LEVELS);
				}
			}

			//Desativa o pulso do player
			compPlayer.StopPulsing();
			goWalls.GetComponent<WallPulsing>().StopPulsing();

			//Update achievements and stats to server
			if (SteamStatsAchievements.Instance != null)
			{
				SteamStatsAchievements.Instance.SaveStatsToServer();
			}

			StartCoroutine(WaitForEnding());
		}

		/// <summary>
		/// Plays the closing-walls sequence: the wall Animator is disabled first, otherwise it
		/// would overwrite the sprites set here; each wall closes 0.25 s after the last, then the
		/// cleared message shows for about 1 s before rank and streak appear.
		/// </summary>
		private IEnumerator WaitForEnding()
		{
			SFX_C.Instance.SetVolume(1f);
			compPlayer.Fade(0f);
			GUI_C.Instance.HideComboLabel();
			GUI_C.Instance.HideComboNumberLabel();
			GUI_C.Instance.FadeTimer(0f, 0.3f);

			//Desativando o animator para ativar as paredes fechando agora
			goWalls.GetComponent<Animator>().enabled = false;

			//Fechando a esquerda
			yield return new WaitForSeconds(0.25f);
			goWalls.GetComponent<SpriteRenderer>().sprite = sprCloseLeft;
			SFX_C.Instance.Play_Shot_Sound();

			//Fechando a de cima
			yield return new WaitForSeconds(0.25f);
			goWalls.GetComponent<SpriteRenderer>().sprite = sprCloseTop;
			SFX_C.Instance.Play_Shot_Sound();

			//Fechando a direita
			yield return new WaitForSeconds(0.25f);
			goWalls.GetComponent<SpriteRenderer>().sprite = sprCloseRight;
			SFX_C.Instance.Play_Shot_Sound();

			//Fechando a de baixo
			yield return new WaitForSeconds(0.25f);
			goWalls.GetComponent<SpriteRenderer>().sprite = sprCloseDown;
			SFX_C.Instance.Play_Shot_Sound();

			//Fazendo aparecer a mensagem de fase concluida
			yield return new WaitForSeconds(0.25f);
			goLevelCleared.GetComponent<Text>().DOFade(1f, 0.25f).SetEase(Ease.InQuad);

			//Esperar um pouco
			yield return new WaitForSeconds(1.0f);

			//Tirando a mensagem de fase concluida
			goLevelCleared.GetComponent<Text>().DOFade(0f, 0.25f).SetEase(Ease.InQuad);

			//Esperar um pouco
			yield return new WaitForSeconds(0.25f);

			StartCoroutine(GUI_C.Instance.ShowRankAndStreak());
		}

		/// <summary>
		/// Credits cinematic: the camera size is stepped 99, 163, 99, 32 with a shot sound at each
		/// step, then the credits scene loads about 18 s after the start.
		/// </summary>
		public IEnumerator ContinueCinametic()
		{
			goAutomaticShooterContainers.SetActive(true);
			inCinematic = true;
			Background_C.Instance.Change_Color(RRColor.Red);

			//Desativamos o animator para ativar as paredes fechando agora
			goWalls.GetComponent<Animator>().enabled = false;

			//Ativamos o renderer das paredes finais
			GUI_C.Instance.goWallsEnding.SetActive(true);

			//Ativamos o volume dos efeitos de tiro
			SFX_C.Instance.SetVolume(1f);

			yield return new WaitForSeconds(1.0f);

			//Esperamos os passaros aparecer por completo;
			Camera.main.orthographicSize = 99;
			SFX_C.Instance.Play_Shot_Sound();

			yield return new WaitForSeconds(4);
			goBackgroundWallsEnding.GetComponent<SpriteRenderer>().sprite = sprBackgroundEnding2;
			Camera.main.orthographicSize = 163;

			SFX_C.Instance.Play_Shot_Sound();

			yield return new WaitForSeconds(12.5f);

			//Aproximamos a camera para campo fechado
			Camera.main.orthographicSize = 99;
			SFX_C.Instance.Play_Shot_Sound();

			//Esperamos ainda aparece as paredes
			yield return new WaitForSeconds(0.25f);

			//Ativamos o primeiro efeito de explosao, a camera fica menor ainda
			Camera.main.orthographicSize = 32;
			SFX_C.Instance.Play_Shot_Sound();

			//Esperamos a camera ficar com um tamanho minimo
			yield return new WaitForSeconds(0.25f);

			GoToCreditsScene();
		}

		public void ReturnToMenuScreen()
		{
			//Se o jogador sair do menu pela a tela de vitória
			//Salvaremos o XP dele e a situa as conquistas
			if (SteamStatsAchievements.Instance != null)
			{
				SteamStatsAchievements.Instance.SaveStatsToServer();
			}

			GUI_C.Instance.HideTimerInfo();

			//Ativa o efeito de loading
			GUI_C.Instance.ShowLoadingLabel();

			if (Overlord.Instance.isCustomLevel)
			{
				SceneManager.LoadSceneAsync("Custom Levels Screen");
			}
			else
			{
				SceneManager.LoadSceneAsync("Menu Screen");
			}
		}

		public void GoToCreditsScene()
		{
			SceneManager.LoadSceneAsync("Credits");
		}

		//Porra para tentar resolver bug sistemico dos movers nao morrerem
		public void SetAllMoversInactiveExceptFor(GameObject goMover)
		{
			MoverPooler.Instance.SetAllMoversToInactiveExceptFor(goMover.GetComponent<Mover.Model>());
		}

		public void GoToMenu()
		{
			//Update stats to server to save achievements
			if (SteamStatsAchievements.Instance != null)
			{
				SteamStatsAchievements.Instance.SaveStatsToServer();
			}
			SceneManager.LoadSceneAsync("Menu Screen");
		}

		public void RetryLevel()
		{
			goLoadingHorizontal.SetActive(true);

			SFX_C.Instance.SetVolume(0f);
			SceneManager.LoadSceneAsync("Game Screen");
		}

		public void RestartLevel()
		{
			Event_C.Instance.OnGameRestart();
			SFX_C.Instance.SetVolume(0f);
		}

		public void RestartValues()
		{
			//Vai restaurar parte da entrada de dados do jogador
			if (Overlord.Instance.currentLevel != 1 || Overlord.Instance.tutorialPhase == 3)
			{
				canCount = true;
			}

			hasLost = false;
			numLaps = 0;

			pattern_spawner.Initialize();
			pattern_spawner.ResetValues();

			if (Overlord.Instance.currentLevel == 3 && !Overlord.Instance.isCustomLevel)
			{
				if (Overlord.Instance.hasCompletedThirdLevelFirstPhase)
				{
					Instance.StartThirdLevelAsRealLevel();
				}
				else
				{
					goLeftArrowBorder.SetLocalPositionX(-15f);
					goUpArrowBorder.SetLocalPositionY(15f);

					goLeftArrowBorder.GetComponent<SpriteRenderer>().DOFade(1, 0.2f).SetDelay(2.5f);
					goUpArrowBorder.GetComponent<SpriteRenderer>().DOFade(1, 0.2f).SetDelay(2.5f);

					goLeftArrowBorder.GetComponent<SpriteRenderer>().DOFade(0, 0.2f).SetDelay(4.6f);
					goUpArrowBorder.GetComponent<SpriteRenderer>().DOFade(0, 0.2f).SetDelay(4.6f);
					StartCoroutine(ForceShootingLeftUp());
				}
			}
			

			timer = 0;
		}

		//	Caso resolvamos animacao mais lentas ou muito rapidas das paredes da fase 3
		//	Usamos dessa coroutina para forçar o jogador a usar as paredes de cima/esquerda após um observador, para esclarecer símbolos
		private IEnumerator ForceShootingLeftUp()
		{
			//Esperamos que o jogador tenha o quadro 4 das 2 paredes
			yield return new WaitForSeconds(3.2f);

			//Animamos os gameObjects de seta
			goLeftArrowBorder.transform.DOPunchScale(Vector3.one * -0.1f, 0.2f, 1, 0.2f);
			goUpArrowBorder.transform.DOPunchScale(Vector3.one * -0.1f, 0.2f, 1, 0.2f);

			yield return new WaitForSeconds(0.08f);

			compPlayer.Shoot(Direction.LeftUp);
		}

		//Faz o jogo tocar sua musica
		private void PlayMusic()
		{
			if (!Overlord.Instance.isCustomLevel)
			{
				song = UnityEngine.Resources.Load<AudioClip>("Music/Song" + Overlord.Instance.currentLevel);
				compAudio.clip = song;
				dspsTimeSong = AudioSettings.dspTime;
				compAudio.PlayScheduled(dspsTimeSong);
			}
			else
			{
				StartCoroutine(WaitForLoadingCustomMusic());
			}
		}

		/// <summary>
		/// Spawning is held off until the .ogg beside the custom level file has loaded, so patterns
		/// don't start before the music.
		/// </summary>
		private IEnumerator WaitForLoadingCustomMusic()
		{
			pattern_spawner.canSpawn = false;
			loadingYourSongs.enabled = true;
			// The song path is the level path with its extension swapped to ogg.
			string songPath = System.IO.Path.ChangeExtension(Overlord.Instance.customLevelPath, "ogg");
			using (WWW audioLoader = new WWW("file:///" + songPath))
			{
				while (!audioLoader.isDone)
				{
					yield return null;
				}
				compAudio.clip = audioLoader.GetAudioClipCompressed();
			}
			dspsTimeSong = AudioSettings.dspTime;
			compAudio.PlayScheduled(dspsTimeSong);
			pattern_spawner.canSpawn = true;
			loadingYourSongs.enabled = false;
		}

		public void SlowDownMusic()
		{
			// Earlier pitch tweens are killed first so that slowing down and speeding up never
			// fight over the pitch.
			compAudio.DOKill();
			compAudio.DOPitch(0f, 2f).SetEase(Ease.OutSine);
		}

		public void AccelerateMusic()
		{
			compAudio.DOKill();
			compAudio.DOPitch(1f, 0.75f).SetEase(Ease.InQuart);
		}

		public void RestartMusicPosition()
		{
			// This local hides the startTime field. Phase 3 rewinds to 51.5 s here, while
			// Initialize sets the field to 51.05 s.
			float startTime = 0;
			//Se for o tutorial
			if (Overlord.Instance.currentLevel == 1)
			{
				//Estamos na segunda fase do tutorial?
				if (Overlord.Instance.tutorialPhase == 2)
				{
					startTime = 22.38f;
				}
				//Estamos na última fase seguinte ao tutorial?
				else if (Overlord.Instance.tutorialPhase == 3)
				{
					startTime = 51.5f;
				}
			}

			compAudio.time = startTime;
		}

		//Método que vai acabar o tutorial
		private IEnumerator WaitForEndingTutorial(float time)
		{
			yield return new WaitForSeconds(time);

			Overlord.Instance.inTutorial = false;
			GUI_C.Instance.ShowResultLabels();
			GUI_C.Instance.ShowTimer();

			//Canta o jogo para ele começar a contar quantos botões ele atingiu
			canCount = true;
		}

		private IEnumerator WaitForSpawningPattern(float delay)
		{
			yield return new WaitForSeconds(delay);
			StartSpawning();
		}

		private void StartSpawning()
		{
			pattern_spawner.Spawn_New_Pattern();
		}

		/// <summary>
		/// Needs Initialize or SetCoroutinesForEndingTutorial to have run on level 1 first;
		/// otherwise the stored coroutine is null.
		/// </summary>
		public void CancelEndingTutorialCoroutine()
		{
			StopCoroutine(coroutineEndingTutorial);
		}

		/// <summary>
		/// Streak changes are ignored while isCountingCombos is false, which covers tutorial phases
		/// 1 and 2.
		/// </summary>
		public void IncreaseCombosBy1()
		{
			if (isCountingCombos)
			{
				currentStreak++;
			}
		}

		/// <summary>
		/// The running streak is folded into biggestStreak before being cleared, so the best streak
		/// survives a miss.
		/// </summary>
		public void ResetCombos()
		{
			if (isCountingCombos)
			{
				if (currentStreak > biggestStreak)
				{
					biggestStreak = currentStreak;
				}
				currentStreak = 0;
			}
		}

		public void IncreaseBadGuysDestroyed()
		{
			if (SteamStatsAchievements.Instance != null)
			{
				SteamStatsAchievements.Instance.ModifyStat(StatID.ST_GLOBAL_INT_TOTAL_BAD_GUYS, 1);
				SteamStatsAchievements.Instance.ModifyStat(StatID.ST_USER_INT_TOTAL_BAD_GUYS, 1);
			}
		}

		public void IncreaseGoodGuysSaved()
		{
			if (SteamStatsAchievements.Instance != null)
			{
				SteamStatsAchievements.Instance.ModifyStat(StatID.ST_GLOBAL_INT_TOTAL_GOOD_GUYS, 1);
				SteamStatsAchievements.Instance.ModifyStat(StatID.ST_USER_INT_TOTAL_GOOD_GUYS, 1);
			}
		}

		public void SaveBadGuysGoodGuysStatsToServer()
		{
			if (SteamStatsAchievements.Instance != null)
			{
				SteamStatsAchievements.Instance.SaveStatsToServer();
			}
		}

		//Propriedades que devem retornar as váriáveis privadas
		public static Game_C Instance
		{
			get { return instance; }
		}
	}
}
