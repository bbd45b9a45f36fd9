/*
 * Singleton holding the background's sprite renderer; it tints it by RRColor, blanks it, or hides
 * the split background.
 */
using Enums;
using UnityEngine;

namespace Controller
{
	public class Background_C : MonoBehaviour
	{
		private static Background_C instance;

		public SpriteRenderer compRenderer;
		public GameObject goSplitBackground;

		//Uma cor para cada RRColor, na mesma ordem
		public Color[] colors = { new Color(1f, 0f, 0f, 1f) };

		void Awake()
		{
			instance = this;
		}

		public void Change_Color(RRColor color)
		{
			// The enum value indexes colors, so colors needs one entry per RRColor, in order; Red
			// is 0, and a value past the array's end throws IndexOutOfRangeException.
			compRenderer.color = colors[(int)color];
		}

		//Preto e transparente
		public void Change_To_Any_Color()
		{
			compRenderer.color = new Color(0f, 0f, 0f, 0f);
		}

		public void StopSplitBackground()
		{
			goSplitBackground.SetActive(false);
		}

		public static Background_C Instance
		{
			get { return instance; }
		}
	}
}
