using UnityEngine;

namespace Controller
{
	public class Event_C : MonoBehaviour
	{
		private static Event_C instance;

		void Awake()
		{
			instance = this;
		}

		/// <summary>
		/// Restarts the level in place. The music is rewound before RestartValues, which may skip
		/// level 3 ahead to its real part.
		/// </summary>
		public void OnGameRestart()
		{
			Game_C game = Game_C.Instance;
			game.RestartMusicPosition();
			game.RestartValues();
			if (Overlord.Instance.currentLevel == 1)
			{
				game.CancelEndingTutorialCoroutine();
				game.SetCoroutinesForEndingTutorial();
			}
			MoverPooler.Instance.SetAllMoversToInactiveExceptFor(null);
		}

		public static Event_C Instance
		{
			get { return instance; }
		}
	}
}
