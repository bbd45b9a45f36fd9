using UnityEngine;

namespace Controller
{
	/// <summary>
	/// Base of the screens' controllers.
	/// </summary>
	public class Screen_C : MonoBehaviour
	{
	}
}
