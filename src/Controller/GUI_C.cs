/*
 * Singleton for the game screen's labels. While the level is not won, Update copies Game_C's timer
 * and current streak into them every frame, and the other methods show, hide or fade single
 * labels. At the end, ShowRankAndStreak writes the rank and the biggest streak instead. These stay
 * on screen because Update stops writing once hasWon is set.
 */
using System.Collections;
using System.Linq;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace Controller
{
	public class GUI_C : MonoBehaviour
	{
		private static GUI_C instance;

		public Text timerLabel, comboLabel, streakNumberLabel, rankLabel, loadingLabel;
		public GameObject goWallsEnding;

		//Combos mínimas de cada rank; alcançar as três é o rank perfeito
		public int[] rankThresholds = { 5, 10, 15 };

		void Awake()
		{
			instance = this;
		}

		void Update()
		{
			if (!Game_C.Instance.hasWon)
			{
				// Format "0.0" keeps one decimal, so a timer of 12.34 shows as 12.3.
				timerLabel.text = Game_C.Instance.timer.ToString("0.0");
				streakNumberLabel.text = "x" + Game_C.Instance.currentStreak;
			}
		}

		public void FadeTimer(float alpha, float duration)
		{
			timerLabel.DOFade(alpha, duration);
		}

		public void FadeComboNumberLabel(float alpha, float duration)
		{
			streakNumberLabel.DOFade(alpha, duration);
		}

		public void ShowTimer()
		{
			timerLabel.enabled = true;
		}

		public void HideTimerInfo()
		{
			timerLabel.enabled = false;
		}

		public void ShowResultLabels()
		{
			comboLabel.enabled = true;
			streakNumberLabel.enabled = true;
		}

		public void HideComboLabel()
		{
			comboLabel.enabled = false;
		}

		public void HideComboNumberLabel()
		{
			streakNumberLabel.enabled = false;
		}

		public void ShowLoadingLabel()
		{
			loadingLabel.enabled = true;
		}

		public void StopShowingMessage()
		{
			Game_C.Instance.goTopMessage.SetActive(false);
			Game_C.Instance.goBotMessage.SetActive(false);
		}

		public int GetRankObtained(int streak)
		{
			// Counts the thresholds reached. With 5, 10 and 15, a streak of 12 gives 2, a streak
			// below 5 gives 0, and a streak of 15 or more gives 3.
			return rankThresholds.Count(threshold => streak >= threshold);
		}

		/// <summary>
		/// Shows the rank and the biggest streak; on level 5 the credits cinematic follows.
		/// </summary>
		public IEnumerator ShowRankAndStreak()
		{
			Game_C game = Game_C.Instance;
			// Uses the biggest streak of the run, not the current one, so a streak broken late
			// still earns its rank.
			rankLabel.text = GetRankObtained(game.biggestStreak).ToString();
			streakNumberLabel.text = "x" + game.biggestStreak;
			rankLabel.enabled = true;
			streakNumberLabel.enabled = true;
			rankLabel.DOFade(1f, 0.3f);
			streakNumberLabel.DOFade(1f, 0.3f);

			// Custom levels skip this step, whatever level number is set.
			if (Overlord.Instance.currentLevel == 5 && !Overlord.Instance.isCustomLevel)
			{
				yield return new WaitForSeconds(2f);
				game.StartCoroutine(game.ContinueCinametic());
			}
		}

		public static GUI_C Instance
		{
			get { return instance; }
		}
	}
}
