/*
 * Singleton that sets the volume of its AudioSource and plays the shot clip, rewinding it to 0
 * before each play.
 */
using UnityEngine;

namespace Controller
{
	public class SFX_C : MonoBehaviour
	{
		private static SFX_C instance;

		public AudioSource compAudio;
		public AudioClip shotClip;

		void Awake()
		{
			instance = this;
		}

		public void SetVolume(float volume)
		{
			compAudio.volume = volume;
		}

		public void Play_Shot_Sound()
		{
			compAudio.clip = shotClip;
			compAudio.time = 0f;
			compAudio.Play();
		}

		public static SFX_C Instance
		{
			get { return instance; }
		}
	}
}
