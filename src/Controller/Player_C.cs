using Enums;
using UnityEngine;
using UnityEngine.UI;

namespace Controller
{
	/// <summary>
	/// Static access to the most recently awakened Player_C.
	/// </summary>
	public class Player_C : MonoBehaviour
	{
		private static Player_C instance;

		void Awake()
		{
			instance = this;
		}

		// Use this for initialization
		void Start()
		{
		}

		// Update is called once per frame
		void Update()
		{
		}

		public static Player_C Instance
		{
			get { return instance; }
		}
	}
}
